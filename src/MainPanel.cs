using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main screen: the coin count and the red dot on the check-in button.
/// </summary>
public class MainPanel : MonoBehaviour
{
    public GameObject qiandaoUnlockTip;//签到红点
    public Text coinTxt;

    private void Awake()
    {
        CarGameController.EventDispatcher.AddEventListener<double>("event_updatecoin", UpdateCoin);
        UpdateCoin(GameData.Instance.coinNum);
    }

    void UpdateCoin(double coin)
    {
        coinTxt.text = MyExtension.FormatNum((decimal)coin, 2);
    }

    public void UpdateQianDaoUnlockTip(bool isShow)
    {
        qiandaoUnlockTip.SetActive(isShow);
    }
}
