/*
 * Runs one MonoBehaviour instance, reachable through the static Instance, that handles the
 * store-review prompt, a one-use redeem code panel, ad calls through the TJ SDK, a slide-in image,
 * analytics events and a floating tip text. Review and redeem state live in PlayerPrefs.
 * CommentTime holds the last prompt day as "year,month,day", TodayIsComment and GameHasComment are
 * 0/1 flags, and REDEEM holds one "n" or "y" character per code prefix. Awake must run before
 * other scripts use Instance or call RedeemCode, because it sets the static and splits REDEEM into
 * redeemType. Panels open by scaling their background up from 0 with DOTween, and close by scaling
 * it back before they are deactivated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TJ.DevKit;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class MrAdManager : MonoBehaviour
{
    public MrQianDao qiandaoScript;
    public HuaWeiPay huaweiPay;
    public Text tipsTxt;
    

    /// <summary>
    /// Set in Awake to the instance that woke last; other scripts, such as the check-in panel, call
    /// ShowTips and ShowIncent through it.
    /// </summary>
    public static MrAdManager Instance;
    //弹窗广告打开
    public bool isOpenComment = true;
    //评论打开
    public RectTransform commitPanel;
    /// <summary>
    /// The panel opens and closes by tweening the scale of this background, so it starts at 0
    /// before each opening tween.
    /// </summary>
    public RectTransform commitBg;
    //专区开关
    public bool isOpenAd;

    //兑换码打开
    public RectTransform redeemPanel;
    public RectTransform redeemBg;
    public InputField redeemInput;

    //兑换码文件
    String redeemFile = "";
    /// <summary>
    /// Holds one entry per character of REDEEM; RedeemCode reads slots 0, 1 and 2 for its three
    /// prefixes.
    /// </summary>
    string[] redeemType;
    /// <summary>
    /// A successful RedeemCode sets this to 1 for coins or 2 for diamonds, and RedeemBtnClick reads
    /// it right after to choose the effect.
    /// </summary>
    int redeemRewardType = 0;

    //评论时间
    private string commentTime = "-";

    //插屏间隔
    private int gameTimes = 0;
    private int insertGameTimes = 0;

	//呼退动画
	public Image hutuiImg;

    public ParticleSystem coinEffect;

    private Coroutine bannerCoroutine;
   
    private void Awake()
    {
        Instance = this;

        // With no saved value, the default "nnn" marks all three codes as unused.
        if (PlayerPrefs.HasKey("REDEEM"))
        {
            redeemFile = PlayerPrefs.GetString("REDEEM");
        }
        else
        {
            redeemFile = "nnn";
        }

        // Splitting into one-character strings lets RedeemCode compare and flip each flag, then
        // rebuild REDEEM by joining slots 0 to 2.
        redeemType = new string[redeemFile.Length];
        for (int i = 0; i < redeemType.Length; i++)
        {
            redeemType[i] = redeemFile.Substring(i, 1);
        }

        // A missing CommentTime defaults to today, in the same unpadded "year,month,day" form that
        // IsCanComment splits and parses.
        commentTime = PlayerPrefs.GetString("CommentTime", DateTime.Now.Year.ToString() + "," + DateTime.Now.Month.ToString() + "," + DateTime.Now.Day.ToString());
    }

    // Start is called before the first frame update
    void Start()
    {
       

    }

    // Update is called once per frame
    void Update()
    {

    }
    //主公弹窗
    public void EnableCommentPanel()
    {
        Debug.Log("屏蔽状态：" + TJCfg.adOpen);
        // The panel opens when IsCanComment allows it. IsCanComment also writes TodayIsComment and
        // CommentTime on its first pass.
        if (IsCanComment())
        {
            CommitMainBtnClick();
        }
    }
    //评论按钮
    void CommitMainBtnClick()
    {
        // Starting from scale 0 lets the OutBack tween grow the dialog with a slight overshoot
        // over 0.3 seconds.
        commitBg.localScale = Vector3.zero;
        commitPanel.gameObject.SetActive(true);

        commitBg.DOScale(1, 0.3f).SetEase(Ease.OutBack).OnComplete(() => { });
    }    
    //评论按钮
    public void CommitBtnClick()
    {
        SoundControl.Instance.PlaySoundUI("umenucl01",1);
        // Goes straight to the store page; CommentToChannel hides the panel at once, with no
        // closing tween.
        CommentToChannel();
    }
    //关闭按钮
    public void CommitPanelCloseClick()
    {
        SoundControl.Instance.PlaySoundUI("umenucl01", 1);

        // The panel is deactivated only after the shrink finishes, but the comment time is
        // recorded at once, so IsCanComment returns false for the rest of the day.
        commitBg.DOScale(0, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
        {
            commitPanel.gameObject.SetActive(false);
        });
        RecordCommentTime();
    }    
    //调起筹码评论
    public void CommentToChannel()
    {
        // Opens the app's store page through a market scheme URL built from
        // Application.identifier.
        Application.OpenURL("market://details?id=" + Application.identifier);
        // Once HasCommit is set, IsCanComment returns false on every later call, so the prompt
        // does not come back.
        HasCommit = true;
        commitPanel.gameObject.SetActive(false);
    }

    //记录评论时间
    public void RecordCommentTime()
    {
        // Stores today as "year,month,day" and sets TodayIsComment to 1, so later checks compare
        // against this day instead of taking the first-pass branch.
        commentTime = DateTime.Now.Year.ToString() + "," + DateTime.Now.Month.ToString() + "," + DateTime.Now.Day.ToString();
        PlayerPrefs.SetString("CommentTime", commentTime);
        PlayerPrefs.SetInt("TodayIsComment", 1);
    }

    //评论状态
    bool HasCommit
    {
        get
        {
            return PlayerPrefs.GetInt("GameHasComment", 0) == 1;
        }
        set
        {
            // The assigned value is ignored and 1 is always stored; the getter reads 1 as true.
            PlayerPrefs.SetInt("GameHasComment", 1);
        }
    }
    //是否能评论
    bool IsCanComment()
    {
        if (HasCommit)
            return false;

        // A 0 flag means no prompt day has been set yet, so no prompt is shown now and the
        // earliest one comes on a later day.
        if (PlayerPrefs.GetInt("TodayIsComment", 0) == 0) {
            Debug.Log("TodayIsComment");
            RecordCommentTime();
            return false;        
        }

        Debug.Log("---commentTime---:" + commentTime);
        if (commentTime == "-")
            return false;

        // Year, month and day are compared in turn, and any current part greater than the stored
        // part returns true. For example, with stored day 10, today's year and month not greater,
        // and today's day 11, the day check returns true.
        string[] ss = commentTime.Split(new char[] { ',' });
        int year = int.Parse(ss[0]);
        int month = int.Parse(ss[1]);
        int day = int.Parse(ss[2]);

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
        Debug.Log("今天已弹出过评论");
        return false;
    }

    //设置评论状态
    void SetHadActiveComment()
    {
        // Rebuilds TodayIsComment from the saved CommentTime with the same comparisons as
        // IsCanComment: 0 when nothing is saved or a current date part is greater, and 1 when the
        // saved day is today. It also resets the commentTime field to "-" when the key is missing.
        if (PlayerPrefs.HasKey("CommentTime"))
        {
            commentTime = PlayerPrefs.GetString("CommentTime");
        }
        else
        {
            commentTime = "-";
        }       

        if (commentTime == "-")
        {
            PlayerPrefs.SetInt("TodayIsComment", 0);
            return;
        }

        string[] ss = commentTime.Split(new char[] { ',' });
        int year = int.Parse(ss[0]);
        int month = int.Parse(ss[1]);
        int day = int.Parse(ss[2]);

        if (DateTime.Now.Year > year)
        {
            PlayerPrefs.SetInt("TodayIsComment", 0);
            return;
        }
        if (DateTime.Now.Month > month)
        {
            PlayerPrefs.SetInt("TodayIsComment", 0);
            return;
        }
        if (DateTime.Now.Day > day)
        {
            PlayerPrefs.SetInt("TodayIsComment", 0);
            return;
        }
        PlayerPrefs.SetInt("TodayIsComment", 1);
    }

    //使用专区兑换码
    public bool RedeemCode(string codeStr)
    {
        //兑换码需要固定11位

        //需用前5位兑换奖励
        if (codeStr == "")
        {
            ShowTips("兑换码不能为空");
            return false;
        }
        // A code is five prefix characters followed by six characters that must parse as an int.
        // For example, a known prefix with the tail "000123" parses to 123 and passes the 1 to
        // 999999 check.
        if (codeStr.Length != 11)
        {
            ShowTips("无效的兑换码");
            return false;
        }

        string subStr1 = codeStr.Substring(0, 5);
        string subStr2 = codeStr.Substring(5, 6);

        int subStr2Int = 0;
        if (!int.TryParse(subStr2, out subStr2Int))
        {
            ShowTips("无效的兑换码");
            return false;
        }

        // Each prefix owns one slot of redeemType. A slot at "n" grants its reward once, flips to
        // "y" and rewrites REDEEM, so the same prefix with any other tail is refused afterwards.
        if(subStr1 == "AQMPY")
        {
            // A tail outside 1..999999, such as "000000", skips this block and ends at the final
            // invalid-code tip.
            if (subStr2Int >= 1 && subStr2Int <= 999999) {
                if (redeemType[0] == "n")
                {
                    redeemRewardType = 1;
                    ShowTips("恭喜获得10K金币");
                    GameData.Instance.coinNum += 10000;
                    redeemType[0] = "y";
                    PlayerPrefs.SetString("REDEEM", redeemType[0] + redeemType[1] + redeemType[2]);
                    return true;
                }
                else {
                    ShowTips("该兑换码已失效");
                    return false;
                }
            }
        }
        else if (subStr1 == "BQMPY")
        {
            if (subStr2Int >= 1 && subStr2Int <= 999999)
            {
                if(redeemType[1] == "n")
                {
                    redeemRewardType = 2;
                    ShowTips("恭喜获得10钻石");
                    GameData.Instance.diamondsNum += 10;
                    redeemType[1] = "y";
                    PlayerPrefs.SetString("REDEEM", redeemType[0] + redeemType[1] + redeemType[2]);
                    return true;
                }
                else
                {
                    ShowTips("该兑换码已失效");
                    return false;
                }
            }
        }
        else if (subStr1 == "CQMPY")
        {
            if (subStr2Int >= 1 && subStr2Int <= 999999)
            {
                if (redeemType[2] == "n")
                {
                    // Both diamond prefixes use type 2, so RedeemBtnClick plays the diamond effect
                    // for either of them.
                    redeemRewardType = 2;
                    ShowTips("恭喜获得20钻石");
                    GameData.Instance.diamondsNum += 20;
                    redeemType[2] = "y";
                    PlayerPrefs.SetString("REDEEM", redeemType[0] + redeemType[1] + redeemType[2]);
                    return true;
                }
                else
                {
                    ShowTips("该兑换码已失效");
                    return false;
                }
            }
        }
        else
        {
            ShowTips("无效的兑换码");
            return false;
        }
        // Reached when a known prefix has a tail that parsed but fell outside the allowed range.
        ShowTips("无效的兑换码");
        return false;
    }



    //专区面板
    //专区打开按钮
    public void RedeemOpenBtnClick()
    {
        SoundControl.Instance.PlaySoundUI("umenucl01",1);
        // Clearing the field on each opening means every visit starts with an empty code.
        redeemInput.text = "";
        redeemBg.localScale = Vector3.zero;
        redeemPanel.gameObject.SetActive(true);

        redeemBg.DOScale(1, 0.2f).SetEase(Ease.OutBack).OnComplete(() => { });
    }
    //专区兑换按钮
    public void RedeemBtnClick()
    {
        SoundControl.Instance.PlaySoundUI("umenucl01",1);
        // RedeemCode must run first because it sets redeemRewardType, which chooses between the
        // coin and diamond effect; a failed code shows only its tip.
        if(RedeemCode(redeemInput.text)== true)
        {
            if(redeemRewardType == 1)
            {
                CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin, 100, redeemBg.position);
            }
            else
            {
                CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 100, redeemBg.position);
            }
        }
    }
    //专区关闭按钮
    public void RedeemPanelCloseClick()
    {
        SoundControl.Instance.PlaySoundUI("umenucl01",1);
        redeemBg.DOScale(0, 0.2f).SetEase(Ease.InBack).OnComplete(() => {
            redeemPanel.gameObject.SetActive(false);
        });
    }
    //-----------------------以上为专区功能-------------------

    //插屏广告
    public void ShowInsert()
    {
        // Interstitials show only when isOpenAd is true and the channel equals one specific name;
        // every other case does nothing.
        if (isOpenAd)
        {
            if (TJApp.channel == "meizu")
            {
                Debug.Log("打开插屏");
                TJAds.ShowNormal(new TJAds.Param());
            }
        }
    }
    //激励视频
    public void ShowIncent(Action act = null, Action actfail = null,bool forceExtra = true)
    {
        if (isOpenAd)
        {
            TJAds.Param param = new TJAds.Param();
            // extraAd is false when forceExtra is false; otherwise it is true only for two named
            // channels. When isOpenAd is false, neither callback ever runs.
            if (!forceExtra)
            {
                param.extraAd = false;
            }
            else {
                string target = TJApp.channel;
                if (target == "meizu")
                {
                    param.extraAd = true;
                }
                else if (target == "vivo")
                {
                    param.extraAd = true;
                }
                else
                {
                    param.extraAd = false;
                }
            }

            Debug.Log("--------插屏状态："+TJApp.channel+"----"+param.extraAd + "ForceExtra:" + forceExtra);
            // On reward, the caller's action runs first, and then event_updatemission is
            // dispatched with 2.
            param.cbi.Add(TJ.DevKit.EventType.发放奖励, delegate ()
            {
                if(act != null)
                    act();
                CarGameController.EventDispatcher.DispatchEvent<int>("event_updatemission", 2);
            });
            // actfail runs only when no ad is available, and a null actfail is skipped.
            param.cbi.Add(TJ.DevKit.EventType.没有广告, delegate ()
            {
                
                if (actfail != null)
                {
                    actfail();
                }
                Debug.Log("没有广告");
            });
            param.cbi.Add(TJ.DevKit.EventType.关闭, delegate ()
            {
                // Closing the ad resets Time.timeScale to 1 whether or not a reward was given.
                Time.timeScale = 1;
            });
            TJAds.ShowReward(param);
        }
    }
    //banner
    public void ShowBanner()
    {
        // Removing any existing banner first keeps a single bottom-centered banner across repeated
        // calls.
        CloseBanner();

        ShowDownBanner();
        Debug.Log("打开横幅");
    }

    public void CloseBanner()
    {
        Debug.Log("关闭横幅");
        TJAds.RemoveBanner();
    }

    void ShowDownBanner()
    {
        TJAds.ShowBanner(new TJAds.Param()
        {
            place = TJAds.Place.BOTTOM|TJAds.Place.CENTER
        });
    }

    /// <summary>
    /// 激活呼退，游戏开始3秒后开启
    /// </summary>
    public void WaitTimeToActiveHuTui()
    {
        // The image is activated 3 seconds after the call; because this runs as a coroutine,
        // deactivating this object before then cancels it.
        StartCoroutine(HuTuiWaitTime());
    }

    IEnumerator HuTuiWaitTime()
    {
        yield return new WaitForSeconds(3);

        ActiveHuTui();
    }

    //激活呼退
	public void ActiveHuTui()
    {
        hutuiImg.gameObject.SetActive(true);
    }

    /// <summary>
    /// 呼出
    /// </summary>
    public void ShowHuTui()
    {
        // Scales the image up to full size with an overshoot; CloseHuTui scales it back to 0 but
        // leaves the object active.
        hutuiImg.transform.DOScale(1, 0.2f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// 收起
    /// </summary>
    public void CloseHuTui()
    {
        hutuiImg.transform.DOScale(0, 0.2f).SetEase(Ease.InBack);
    }

    //----------------------------------------------
    //---------------数据统计-----------------------
    //----------------------------------------------
    public static void LevelStart(string level_id)
    {
        TJGsa.LevelStart(new TJGsa.Param() { id = level_id });
    }
    public static void LevelFinish(string level_id)
    {
        TJGsa.LevelFinish(new TJGsa.Param() { id = level_id });
    }
    public static void LevelFail(string level_id)
    {
        TJGsa.LevelFail(new TJGsa.Param() { id = level_id });
    }
    public static void Event(string id, string dic = "", string value = "")
    {
        TJGsa.Param param = new TJGsa.Param();
        param.id = id;
        // With an empty dic, the event is sent with no entry; otherwise dic is the key and value
        // is its entry.
        if (dic != "")
        {
            param.dic[dic] = value;
        }
        TJGsa.Event(param);
    }

    //---------------------------
    Sequence tipsSequence;
    public void ShowTips(string content)
    {
        // While the sequence is playing, new tips are dropped rather than queued.
        if (tipsSequence != null && tipsSequence.IsPlaying())
        {
            return;
        }

        tipsTxt.text = content;
        tipsTxt.gameObject.SetActive(true);
        // Alpha has to be reset because the previous fade left the text fully transparent.
        tipsTxt.color = new Color32(255, 255, 255, 255);

        // The sequence is built once and kept alive by SetAutoKill(false), so Restart can replay
        // it: 1 second visible, a 1 second fade, then the text is hidden.
        if (tipsSequence == null)
        {
            tipsSequence = DOTween.Sequence();
            tipsSequence.SetAutoKill(false);
            tipsSequence.AppendInterval(1);
            tipsSequence.Append(tipsTxt.DOFade(0, 1).OnComplete(() => {
                tipsTxt.gameObject.SetActive(false);
            }));
        }
        tipsSequence.Restart();
    }

    //播放金币爆裂特效
    public void PlayerCoinEffect()
    {
        SoundControl.Instance.PlaySoundUI("umenucl01", 1);
        // Plays the click sound together with the particle burst.
        coinEffect.Play();
    }
}
