/*
 * Runs a seven-day check-in stored in PlayerPrefs under two keys: QianDao, a comma list of seven
 * 0/1 flags, and QianDaoTime, the last claim day as "year,month,day" or "-" when nothing has been
 * claimed. Awake loads this state with QianDaoInit, which also works out qiandaoIndex as the next
 * slot to claim, and then ActiveQianDaoPanel decides whether to open the panel. A claim sets one
 * flag, saves with today's date through SaveQiandaoData and advances qiandaoIndex. After that,
 * IsCanQianDao refuses more claims until a later day. Tips and ad-backed double rewards go through
 * MrAdManager.Instance.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class MrQianDao : MonoBehaviour
{
    public Transform qiandaoPanel;//签到面板
    [HideInInspector]
    public string qiandaodataStr;//签到数据
    /// <summary>
    /// Entry i is 1 once day i+1 has been claimed; QianDaoInit fills it and SaveQiandaoData writes
    /// it back.
    /// </summary>
    public int[] qiandaodata = new int[7];//签到数据
    string qiandaoTimeStr;
    /// <summary>
    /// Reaches 7 after the last slot is claimed in this session, which is why the reward paths
    /// check qiandaoIndex &lt;= 6 before indexing the arrays.
    /// </summary>
    private int qiandaoIndex;//今日签到下标
    /// <summary>
    /// qiandaoHadItems, qiandaoCoinItems and qiandaoUsableObjs use the same 0..6 slot index as
    /// qiandaodata.
    /// </summary>
    public GameObject[] qiandaoHadItems;
    public GameObject[] qiandaoCoinItems;
    public GameObject[] qiandaoUsableObjs;//今日签到按钮

    public Transform qiandaoBg;
    public GameObject qiandaoDoubleBtn;

    private int tempMinute;
    private int tempSecond;
    // Start is called before the first frame update
    private void Awake()
    {
        
        // QianDaoInit must run first, because ActiveQianDaoPanel and the click handlers rely on
        // the qiandaodata, qiandaoIndex and qiandaoTimeStr it sets.
        QianDaoInit();
        ActiveQianDaoPanel();
    }

    void Start()
    {
    }


    /// <summary>
    /// 点击签到按钮，弹出签到面板
    /// </summary>
    public void QiandaoBtnClick()
    {
        SoundControl.Instance.PlaySoundUI("umenucl01",1);
        Debug.Log("屏蔽状态：" + TJCfg.adOpen);
        CarGameController.Instance.AdObjActive(qiandaoDoubleBtn);
        Debug.Log("签到按钮");
       
        qiandaoBg.localScale = Vector3.zero;
        qiandaoPanel.gameObject.SetActive(true);

        // Usable markers are set only after the opening tween finishes, and only when a claim is
        // still allowed today; the markers of all other slots are hidden.
        qiandaoBg.DOScale(1, 0.2f).SetEase(Ease.OutBack).OnComplete(() => {
            if (qiandaoIndex <= 6)            {

                if (IsCanQianDao())
                {
                    for (int i = 0; i < qiandaoUsableObjs.Length; i++)
                    {
                        if(i == qiandaoIndex)
                        {
                            qiandaoUsableObjs[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            qiandaoUsableObjs[i].gameObject.SetActive(false);
                        }
                    }
                    qiandaoUsableObjs[qiandaoIndex].gameObject.SetActive(true);
                }
            }
        });
    }


    DG.Tweening.Sequence activeSequence;
    public void ActiveQianDaoPanel()
    {
        Debug.Log("检测今天是否签到");

        // An empty one-second sequence gives the delay before the check in OnComplete.
        activeSequence = DOTween.Sequence();
        activeSequence.AppendInterval(1);

        Debug.Log(GameData.Instance);

        //10月19日最新要求签到直接开启
        if (GameData.Instance.waterParkMessage.Guide == "0")
        {
            // When the guide value is "0", the panel opens at once, skipping the one-second delay
            // and the isGuide check, and the main panel tip is not updated.
            QiandaoBtnClick();
            return;
        }

        activeSequence.OnComplete(() =>
        {
            // After the delay, the panel opens only when a claim is allowed and isGuide is at
            // least 2; the main panel unlock tip is set to match either way.
            if (IsCanQianDao() && CarGameController.Instance.isGuide >= 2)
            {
                QiandaoBtnClick();
                ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).UpdateQianDaoUnlockTip(true);
            }
            else
            {
                ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).UpdateQianDaoUnlockTip(false);
            }
        });
    }

    /// <summary>
    /// 引导进入签到
    /// </summary>
    public void GuideActiveQianDao()
    {
        // Uses the same opening rule as the delayed check but also requires the guide value "1";
        // otherwise it does nothing.
        if (IsCanQianDao() && CarGameController.Instance.isGuide >= 2 && GameData.Instance.waterParkMessage.Guide == "1")
        {
            QiandaoBtnClick();
            ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).UpdateQianDaoUnlockTip(true);
        }
    }

    IEnumerator OldActiveQianDaoPanel()
    {
        yield return new WaitForSeconds(1);

    }

    /// <summary>
    /// 点击签到关闭按钮
    /// </summary>
    public void QianDaoCloseClick()
    {
        Debug.Log("关闭签到");
        qiandaoPanel.gameObject.SetActive(false);
        

       
    }
    /// <summary>
    /// 点击签到按钮
    /// </summary>
    public void QianDaoSingleBtnClick()
    {
        // When today is already claimed, this only shows the tip and closes the panel.
        if (IsCanQianDao() == false)
        {
            MrAdManager.Instance.ShowTips("今天已签到");
            Debug.Log("今天已签到");
            QianDaoCloseClick();
            return;
        }
        // With qiandaoIndex at 7, the week stays full until QianDaoInit resets it on a later
        // launch, so nothing is granted and the panel just closes.
        if (qiandaoIndex <= 6)
        {
            // For example, qiandaoIndex 2 grants GetCoin(2) = 40 diamonds.
            GameData.Instance.diamondsNum += GetCoin(qiandaoIndex);

            CarGameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 20, qiandaoHadItems[qiandaoIndex].transform.position);
            SoundControl.Instance.PlaySound("GetAward", 1);
            qiandaoUsableObjs[qiandaoIndex].gameObject.SetActive(false);
            qiandaodata[qiandaoIndex] = 1;
            qiandaoHadItems[qiandaoIndex].SetActive(true);
            // Saving stamps today's date, which makes IsCanQianDao false until a later day; the
            // index moves on only after the flag, marker and effect position have used it.
            SaveQiandaoData();
            qiandaoIndex++;
            ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).UpdateQianDaoUnlockTip(false);

            MrAdManager.Event("sign","","");
        }

        QianDaoCloseClick();
    }
    /// <summary>
    /// 点击签到双倍按钮
    /// </summary>

    public void QianDaoDoubleBtnClick()
    {
        if (IsCanQianDao() == false)
        {
            MrAdManager.Instance.ShowTips("今天已签到");
            Debug.Log("今天已签到");
            QianDaoCloseClick();
            return;
        }
        Debug.Log("看广告获取");
        if (qiandaoIndex <= 6)
        {
            // iPhone grants nothing here, Android grants through a rewarded ad, and every other
            // platform grants at once without an ad.
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    {
                        break;
                    }
                case RuntimePlatform.Android:
                    {
                        // The callback reads qiandaoIndex when the ad pays out, by which time the
                        // panel has already closed below. For example, slot index 6 grants 2 × 80
                        // = 160 diamonds.
                        MrAdManager.Instance.ShowIncent(() =>
                        {
                            Debug.Log("双倍签到奖励");
                            GameData.Instance.diamondsNum += 2 * GetCoin(qiandaoIndex);

                            CarGameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
                            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 20, qiandaoHadItems[qiandaoIndex].transform.position);
                            SoundControl.Instance.PlaySound("GetAward", 1);
                            qiandaoUsableObjs[qiandaoIndex].gameObject.SetActive(false);
                            qiandaodata[qiandaoIndex] = 1;
                            qiandaoHadItems[qiandaoIndex].SetActive(true);
                            SaveQiandaoData();
                            qiandaoIndex++;

                            ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).UpdateQianDaoUnlockTip(false);

                            MrAdManager.Event("adsign","","");
                        });
                        break;
                    }
                default:
                    {
                        Debug.Log("编辑器双倍签到奖励");
                        // This path doubles GetCoin into coinNum and plays no currency effect or
                        // sound.
                        GameData.Instance.coinNum += 2 * GetCoin(qiandaoIndex);
                        CarGameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
                        qiandaoUsableObjs[qiandaoIndex].gameObject.SetActive(false);
                        qiandaodata[qiandaoIndex] = 1;
                        qiandaoHadItems[qiandaoIndex].SetActive(true);
                        SaveQiandaoData();
                        qiandaoIndex++;
                        ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).UpdateQianDaoUnlockTip(false);
                        break;
                    }
            }
        }
        // The panel closes as soon as ShowIncent returns, without waiting for the ad result.
        QianDaoCloseClick();
        return;
    }

    /// <summary>
    /// 点击签到项
    /// </summary>
    /// <param name="btn"></param>
    public void QianDaoItemClick(Transform btn)
    {
        if (IsCanQianDao() == false)
        {
            MrAdManager.Instance.ShowTips("今天已签到");
            Debug.Log("今天已签到");
            return;
        }
        // Button names are the 1-based day number, so a name of "3" maps to slot 2.
        int btnIndex = int.Parse(btn.name) - 1;
        if (qiandaodata[btnIndex] == 0)
        {
            // A slot can be marked only when it is the first slot or the one before it is already
            // marked. It is then saved, which stamps today's date, but no reward is given and
            // qiandaoIndex stays the same.
            bool isQian = false;
            if (btnIndex > 0)
            {
                if (qiandaodata[btnIndex - 1] == 0)
                {
                    //前一个未签到
                }
                else
                {
                    isQian = true;
                }
            }
            else
            {
                isQian = true;
            }

            if (isQian)
            {
                qiandaoUsableObjs[btnIndex].gameObject.SetActive(false);
                qiandaodata[btnIndex] = 1;
                qiandaoHadItems[btnIndex].SetActive(true);
                SaveQiandaoData();
            }
        }
    }


    /// <summary>
    /// Rewards for slot indexes 0..6 are 20, 30, 40, 50, 60, 60 and 80; any other index returns 0.
    /// </summary>
    int GetCoin(int id)
    {
        switch (id)
        {
            case 0:
                return 20;
            case 1:
                return 30;
            case 2:
                return 40;
            case 3:
                return 50;
            case 4:
                return 60;
            case 5:
                return 60;
            case 6:
                return 80;
            default:
                return 0;
        }
    }

    /// <summary>
    /// 能否签到
    /// </summary>
    /// <returns></returns>
    bool IsCanQianDao()
    {
        // The "-" state, with nothing claimed, always allows a claim. Otherwise year, month and
        // day are compared in turn, and any current part greater than the saved part allows it.
        if (qiandaoTimeStr == "-")
        {
            return true;
        }

        string[] timeStrs = qiandaoTimeStr.Split(new char[] { ',' });
        int year = int.Parse(timeStrs[0]);
        int month = int.Parse(timeStrs[1]);
        int day = int.Parse(timeStrs[2]);

        if (DateTime.Now.Year > year)
        {
            return true;
        }
        if (DateTime.Now.Month > month)
        {
            return true;
        }
        if (DateTime.Now.Day > day)
        {
            return true;
        }

        return false;
    }

    void SaveQiandaoData()
    {
        // Joins the flags with commas and no trailing comma; for example, {1,1,0,0,0,0,0} becomes
        // "1,1,0,0,0,0,0".
        qiandaodataStr = "";
        for (int i = 0; i < qiandaodata.Length; i++)
        {
            if (i != qiandaodata.Length - 1)
            {
                qiandaodataStr += qiandaodata[i] + ",";
            }
            else
            {
                qiandaodataStr += qiandaodata[i];
            }
        }

        // Every save records today as the claim day, and that is what blocks a second claim on the
        // same day.
        qiandaoTimeStr = DateTime.Now.Year.ToString() + "," + DateTime.Now.Month.ToString() + "," + DateTime.Now.Day.ToString();
        PlayerPrefs.SetString("QianDao", qiandaodataStr);
        PlayerPrefs.SetString("QianDaoTime", qiandaoTimeStr);
        // PlayerPrefs.Save writes both keys to disk now instead of waiting for the application to
        // quit.
        PlayerPrefs.Save();
    }

    void QianDaoInit()
    {
        if (PlayerPrefs.HasKey("QianDao"))
        {
            qiandaodataStr = PlayerPrefs.GetString("QianDao");
            qiandaoTimeStr = PlayerPrefs.GetString("QianDaoTime");
        }
        else
        {
            // The default state has no slots claimed and "-" as the time, which IsCanQianDao
            // treats as claimable.
            qiandaodataStr = "0,0,0,0,0,0,0";
            qiandaoTimeStr = "-";
        }
        // A fully claimed week is reset to all zeros and keeps its date, so the new cycle starts
        // on the next day.
        if(qiandaodataStr == "1,1,1,1,1,1,1")
        {
            qiandaodataStr = "0,0,0,0,0,0,0";
        }
        // qiandaoIndex becomes one past the last 1 in the list, or 0 when there is none; for
        // "1,1,0,0,0,0,0" the last 1 is at index 1, so the next claim is slot 2.
        qiandaoIndex = -1;
        string[] strs = qiandaodataStr.Split(new char[] { ',' });
        for (int i = 0; i < qiandaodata.Length; i++)
        {
            // The saved list must hold at least seven comma-separated integers, or int.Parse or
            // the array access throws.
            qiandaodata[i] = int.Parse(strs[i]);
            if (qiandaodata[i] == 0)
            {
                qiandaoHadItems[i].SetActive(false);
            }
            else
            {
                qiandaoIndex = i;
                qiandaoHadItems[i].SetActive(true);
            }
        }
        if (qiandaoIndex == -1)
        {
            qiandaoIndex = 0;
        }
        else
        {
            qiandaoIndex++;
        }
    }



}
