using UnityEngine;

/// <summary>
/// The player's saved data. Each value is read from and written to PlayerPrefs on every use, so it
/// survives a restart.
/// </summary>
public class GameData
{
    public static GameData Instance = new GameData();

    public WaterParkMessage waterParkMessage = new WaterParkMessage();

    //金币
    public double coinNum
    {
        get
        {
            return double.Parse(PlayerPrefs.GetString("CoinNum", "0"));
        }
        set
        {
            PlayerPrefs.SetString("CoinNum", value.ToString());
        }
    }
    //钻石
    public int diamondsNum
    {
        get
        {
            return PlayerPrefs.GetInt("DiamondsNum", 0);
        }
        set
        {
            PlayerPrefs.SetInt("DiamondsNum", value);
        }
    }
}

public class WaterParkMessage
{
    // "0" until the guide is done, "1" after.
    public string Guide
    {
        get
        {
            return PlayerPrefs.GetString("Guide", "0");
        }
        set
        {
            PlayerPrefs.SetString("Guide", value);
        }
    }
}
