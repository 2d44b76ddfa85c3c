using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds the scene's objects as the scene file would, wires their fields, wakes
/// them in an order where each Awake finds the Instances it uses, and runs frames. The program and
/// the tests start the game through it.
/// </summary>
public static class Scene
{
    public const float FrameTime = 1 / 60f;
    // The check-in's day items, named "1" to "7", that the day buttons hand to QianDaoItemClick.
    public static Transform[] days;

    public static void Build()
    {
        Engine.Load();
        Application.platform = RuntimePlatform.Android;
        Application.identifier = "com.example.game";

        Create<SoundControl>("SoundControl");
        Create<CarGameController>("CarGameController");

        MainPanel mainPanel = Create<MainPanel>("MainPanel", false);
        mainPanel.qiandaoUnlockTip = Object("qiandaoUnlockTip", false);
        mainPanel.coinTxt = Create<Text>("coinTxt");
        UIManager uiManager = Create<UIManager>("UIManager", false);
        uiManager.panels = new MonoBehaviour[] { mainPanel };
        uiManager.gameObject.SetActive(true);
        mainPanel.gameObject.SetActive(true);

        CurrencyEffect currencyEffect = Create<CurrencyEffect>("CurrencyEffect", false);
        currencyEffect.coinEffect = Create<ParticleSystem>("coinParticles");
        currencyEffect.diamondEffect = Create<ParticleSystem>("diamondParticles");
        currencyEffect.gameObject.SetActive(true);

        MrQianDao qianDao = Create<MrQianDao>("MrQianDao", false);
        qianDao.qiandaoPanel = Object("qiandaoPanel", false).transform;
        qianDao.qiandaoBg = Object("qiandaoBg", true).transform;
        qianDao.qiandaoDoubleBtn = Object("qiandaoDoubleBtn", false);
        qianDao.qiandaoHadItems = new GameObject[7];
        qianDao.qiandaoCoinItems = new GameObject[7];
        qianDao.qiandaoUsableObjs = new GameObject[7];
        days = new Transform[7];
        for (int i = 0; i < 7; i++)
        {
            days[i] = Object((i + 1).ToString(), true).transform;
            qianDao.qiandaoHadItems[i] = Object("had" + (i + 1), false);
            qianDao.qiandaoCoinItems[i] = Object("coin" + (i + 1), true);
            qianDao.qiandaoUsableObjs[i] = Object("usable" + (i + 1), false);
        }

        MrAdManager adManager = Create<MrAdManager>("MrAdManager", false);
        adManager.tipsTxt = Create<Text>("tipsTxt", false);
        adManager.commitPanel = Create<RectTransform>("commitPanel", false);
        adManager.commitBg = Create<RectTransform>("commitBg");
        adManager.redeemPanel = Create<RectTransform>("redeemPanel", false);
        adManager.redeemBg = Create<RectTransform>("redeemBg");
        adManager.redeemInput = Create<InputField>("redeemInput");
        adManager.hutuiImg = Create<Image>("hutuiImg", false);
        adManager.coinEffect = Create<ParticleSystem>("coinEffect");
        adManager.qiandaoScript = qianDao;
        adManager.isOpenAd = true;
        adManager.gameObject.SetActive(true);

        qianDao.gameObject.SetActive(true);
    }

    // Runs the frames of the given number of seconds.
    public static void Wait(float seconds)
    {
        int frames = (int)Math.Round(seconds / FrameTime);
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(FrameTime);
        }
    }

    static GameObject Object(string name, bool active)
    {
        GameObject obj = new GameObject(name);
        obj.SetActive(active);
        return obj;
    }

    // A behaviour created inactive is wired first and woken by SetActive(true).
    static T Create<T>(string name, bool active = true) where T : Component, new()
    {
        return Object(name, active).AddComponent<T>();
    }
}
