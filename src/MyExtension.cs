/*
 * Holds static helpers: a dictionary lookup that returns the default for a missing key, Euler
 * angle and direction conversions for Vector3, short number and distance text for display, and
 * random picks without repeats from a list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 一些有用的扩展方法
/// </summary>
public static class MyExtension
{
    /// <summary>
    /// 泛型的通用字典方法扩展
    /// </summary>
    public static Tvalue TryGetValue<Tkey, Tvalue>(this Dictionary<Tkey, Tvalue> dic, Tkey key)
    {
        Tvalue value;
        // A missing key leaves value at default(Tvalue), such as null or 0, so the caller cannot
        // tell it apart from a stored default.
        dic.TryGetValue(key, out value);
        return value;
    }
    /// <summary>
    /// 处理角度越界的问题   大于180和小于-180两种情况
    /// </summary>
    public static Vector3 ClampAngle180(this Vector3 angle)
    {
        // Each component above 180 is shifted by -360, so 270 becomes -90; values at or below 180
        // stay as they are.
        if (angle.x > 180) angle.x -= 360;
        if (angle.z > 180) angle.z -= 360;//应该
        if (angle.y > 180) angle.y -= 360;//应该
        return angle;
    }
    //把方向改变为角度，之前是只用y的值。
    public static Vector3 ForwardToAngle(this Vector3 angle)
    {
        // A zero direction is returned unchanged rather than passed to LookRotation; any other
        // direction gives Euler angles in the 0..360 range.
        if (angle == Vector3.zero) return angle;
        return Quaternion.LookRotation(angle).eulerAngles;   
    }

    /// <summary>
    /// 格式化
    /// </summary>
    public static string FormatNum(decimal coin, int fixNum)
    {
        string str = string.Empty;
        string fixstr = "f" + (fixNum);
        // The first threshold the value reaches picks the divisor and suffix; for example, 1234567
        // with fixNum 2 is divided by 1000000 and formatted with "f2", giving "1.23m".
        if (coin >= 1000000000000000000000000000m)
        {
            str = (coin / 1000000000000000000000000000m).ToString(fixstr) + "ae";
        }
        else if (coin >= 1000000000000000000000000m)
        {
            str = (coin / 1000000000000000000000000m).ToString(fixstr) + "ad";
        }
        else if (coin >= 1000000000000000000000m)
        {
            str = (coin / 1000000000000000000000m).ToString(fixstr) + "ac";
        }
        else if (coin >= 1000000000000000000m)
        {
            str = (coin / 1000000000000000000m).ToString(fixstr) + "ab";
        }
        else if (coin >= 1000000000000000m)
        {
            str = (coin / 1000000000000000m).ToString(fixstr) + "aa";
        }
        else if (coin >= 1000000000000m)
        {
            str = (coin / 1000000000000m).ToString(fixstr) + "t";
        }
        else if (coin >= 1000000 * 1000)
        {
            str = (coin / (1000000 * 1000)).ToString(fixstr) + "b";
        }
        else if (coin >= 1000000)
        {
            str = (coin / 1000000).ToString(fixstr) + "m";
        }
        else if (coin >= 1000)
        {
            str = (coin / 1000).ToString(fixstr) + "k";
        }
        else
        {           
            // Values below 1000 are rounded to a whole number with no suffix.
            str = coin.ToString("0");
        }
        return str;
    }

    public static string DistanceToString(float roadlength)
    {
        string str = "";
        // For example, 250.4 gives "250m" and 1500 gives "1.50km".
        if (roadlength < 1000)
        {
            str = roadlength.ToString("f0") + "m";
        }
        else
        {
            str = (roadlength / 1000f).ToString("f2") + "km";
        }
        return str;
    }

    public static List<T> GetRandomList<T>(List<T> source, int num)
    {
        // Working on a copy and removing each pick keeps indexes from repeating and leaves source
        // unchanged. num must not exceed source.Count, or the indexer throws once the copy is
        // empty.
        List<T> tempList = new List<T>(source);
        List<T> resultList = new List<T>();
        for (int i = 0; i < num; i++)
        {
            int index = UnityEngine.Random.Range(0, tempList.Count);
            UnityEngine.Debug.Log("+++++++++++++"+ tempList.Count + "++++" + source.Count + "suoyin:" + index);
            resultList.Add(tempList[index]);
            tempList.RemoveAt(index);
        }
        return resultList;
    }
}
