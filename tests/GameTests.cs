/*
 * Checks the game's features through the scene that Program builds, reading saved PlayerPrefs,
 * active objects, tip text and printed output. xUnit makes a new instance per test, so the
 * constructor wipes prefs and rebuilds the scene each time. Within a test, a restart or the next
 * day is simulated by backdating a saved date and calling Scene.Build again, which resets the
 * engine but keeps PlayerPrefs. Output captures what the ad, analytics and particle code prints.
 */
using System;
using System.IO;
using TJ.DevKit;
using UnityEngine;
using Xunit;

// The game's features, through the scene that the example builds, then the error paths they rest on.
public class GameTests
{
    /// <summary>
    /// Computed once when the class loads, in the form that Date builds.
    /// </summary>
    static readonly string Today = Date(DateTime.Now);
    static readonly string Yesterday = Date(DateTime.Now.AddDays(-1));

    MrAdManager Ad { get { return MrAdManager.Instance; } }
    MrQianDao QianDao { get { return MrAdManager.Instance.qiandaoScript; } }
    MainPanel Main { get { return (MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel); } }
    bool CheckInOpen { get { return QianDao.qiandaoPanel.gameObject.activeSelf; } }
    string Record { get { return string.Join(",", QianDao.qiandaodata); } }

    /// <summary>
    /// Wipes the in-memory prefs, picks the meizu channel and an available ad, then builds the
    /// scene, which also resets the platform to Android and clears the engine's behaviours,
    /// coroutines, tweens and time scale.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        TJApp.channel = "meizu";
        TJAds.hasAd = true;
        Scene.Build();
    }

    static string Date(DateTime date)
    {
        // No zero padding: saved QianDaoTime and CommentTime are compared against exactly this
        // form.
        return date.Year + "," + date.Month + "," + date.Day;
    }

    static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            // Restored in finally, so a throwing action does not leave later output captured.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    // Waits until the last tip has gone, then gives the tip that the action shows.
    string Tip(Action action)
    {
        // 2.5 seconds outlasts a tip's one-second show and its fade, traced in the last tip test,
        // so the action's tip is not dropped for arriving while another shows.
        Scene.Wait(2.5f);
        action();
        return Ad.tipsTxt.text;
    }

    [Fact]
    public void CheckInPanelOpensAtLaunchOnItsButtonAndWhenTheGuideEnds()
    {
        Scene.Wait(0.5f);
        Assert.True(CheckInOpen);
        Assert.True(QianDao.qiandaoUsableObjs[0].activeSelf);
        QianDao.QianDaoCloseClick();
        Assert.False(CheckInOpen);
        QianDao.QiandaoBtnClick();
        Assert.True(CheckInOpen);
        QianDao.QianDaoCloseClick();

        GameData.Instance.waterParkMessage.Guide = "1";
        CarGameController.Instance.isGuide = 2;
        QianDao.GuideActiveQianDao();
        Assert.True(CheckInOpen);
        Assert.True(Main.qiandaoUnlockTip.activeSelf);
    }

    [Fact]
    public void AfterTheGuideTheCheckInOpensOneSecondAfterLaunchOnlyWhileTodayIsUnclaimed()
    {
        GameData.Instance.waterParkMessage.Guide = "1";
        // Rebuilding lets CarGameController's Awake read the flag and set step 2; the panel must
        // stay shut at 0.9 s and be open by 1.1 s.
        Scene.Build();
        Scene.Wait(0.9f);
        Assert.False(CheckInOpen);
        Scene.Wait(0.2f);
        Assert.True(CheckInOpen);
        Assert.True(Main.qiandaoUnlockTip.activeSelf);

        QianDao.QianDaoSingleBtnClick();
        // After today's claim, a restart must not reopen it.
        Scene.Build();
        Scene.Wait(1.5f);
        Assert.False(CheckInOpen);
    }

    [Fact]
    public void ClaimingPaysTheDaysDiamondsAndSavesTheDayUntilTomorrow()
    {
        QianDao.QianDaoSingleBtnClick();
        Assert.Equal(20, GameData.Instance.diamondsNum);
        Assert.Equal("1,0,0,0,0,0,0", PlayerPrefs.GetString("QianDao"));
        Assert.True(QianDao.qiandaoHadItems[0].activeSelf);
        Assert.False(CheckInOpen);

        // Backdating the last claim and rebuilding simulates the next day; day two adds 30 to
        // reach 50.
        PlayerPrefs.SetString("QianDaoTime", Yesterday);
        Scene.Build();
        QianDao.QianDaoSingleBtnClick();
        Assert.Equal(50, GameData.Instance.diamondsNum);
        Assert.Equal("1,1,0,0,0,0,0", PlayerPrefs.GetString("QianDao"));
        Assert.Equal(Today, PlayerPrefs.GetString("QianDaoTime"));
    }

    [Fact]
    public void ASecondClaimTodayIsRefusedAndAFullWeekStartsAgain()
    {
        QianDao.QianDaoSingleBtnClick();
        Assert.Equal("今天已签到", Tip(QianDao.QianDaoSingleBtnClick));
        Assert.Equal("今天已签到", Tip(QianDao.QianDaoDoubleBtnClick));
        Assert.Equal(20, GameData.Instance.diamondsNum);

        // A full week reads back as all zeros, yet today is still refused because QianDaoTime is
        // today; only once backdated does day one pay 20 again, 40 in all.
        PlayerPrefs.SetString("QianDao", "1,1,1,1,1,1,1");
        Scene.Build();
        Assert.Equal("0,0,0,0,0,0,0", Record);
        Assert.Equal("今天已签到", Tip(QianDao.QianDaoSingleBtnClick));
        Assert.Equal(20, GameData.Instance.diamondsNum);

        PlayerPrefs.SetString("QianDaoTime", Yesterday);
        Scene.Build();
        QianDao.QianDaoSingleBtnClick();
        Assert.Equal(40, GameData.Instance.diamondsNum);
    }

    [Fact]
    public void DoubleClaimOnAndroidPaysTwiceThroughTheRewardedAd()
    {
        Assert.Contains("[ads] rewarded video", Output(QianDao.QianDaoDoubleBtnClick));
        // 40 is day one's 20 paid twice, after TJAds printed the rewarded video.
        Assert.Equal(40, GameData.Instance.diamondsNum);
        Assert.Equal("1,0,0,0,0,0,0", PlayerPrefs.GetString("QianDao"));
        Assert.False(CheckInOpen);
    }

    [Fact]
    public void DoubleClaimOnIPhoneGivesNothingAndInTheEditorPaysCoinsAtOnce()
    {
        // On iPhone the double claim only closes the panel; in the editor it pays 40 coins instead
        // and the coin text follows.
        Application.platform = RuntimePlatform.IPhonePlayer;
        QianDao.QianDaoDoubleBtnClick();
        Assert.Equal("0,0,0,0,0,0,0", Record);
        Assert.False(CheckInOpen);

        Application.platform = RuntimePlatform.WindowsEditor;
        QianDao.QianDaoDoubleBtnClick();
        Assert.Equal(40, GameData.Instance.coinNum);
        Assert.Equal("40", Main.coinTxt.text);
        Assert.Equal("1,0,0,0,0,0,0", Record);
    }

    [Fact]
    public void ADayIsMarkedByItsItemOnlyAfterTheDayBefore()
    {
        // Day three before day one marks nothing; day one through its item marks the day but pays
        // no diamonds.
        QianDao.QianDaoItemClick(Scene.days[2]);
        Assert.Equal("0,0,0,0,0,0,0", Record);
        QianDao.QianDaoItemClick(Scene.days[0]);
        Assert.Equal("1,0,0,0,0,0,0", Record);
        Assert.True(QianDao.qiandaoHadItems[0].activeSelf);
        Assert.Equal(0, GameData.Instance.diamondsNum);
        Assert.Equal("今天已签到", Tip(() => QianDao.QianDaoItemClick(Scene.days[1])));

        PlayerPrefs.SetString("QianDaoTime", Yesterday);
        Scene.Build();
        QianDao.QianDaoItemClick(Scene.days[1]);
        Assert.Equal("1,1,0,0,0,0,0", Record);
    }

    [Fact]
    public void EachPromoCodePaysItsRewardOnce()
    {
        Ad.RedeemOpenBtnClick();
        Assert.True(Ad.redeemPanel.gameObject.activeSelf);
        Ad.redeemInput.text = "AQMPY000123";
        // Codes starting with A, B and C pay 10000 coins, 10 diamonds and 20 diamonds here; the
        // coin tip shows 10000 as 10K.
        Assert.Contains("[particles] coinParticles emit 100", Output(Ad.RedeemBtnClick));
        Assert.Equal(10000, GameData.Instance.coinNum);
        Assert.Equal("恭喜获得10K金币", Ad.tipsTxt.text);
        Assert.Equal("恭喜获得10钻石", Tip(() => Ad.RedeemCode("BQMPY999999")));
        Assert.Equal("恭喜获得20钻石", Tip(() => Ad.RedeemCode("CQMPY000001")));
        Assert.Equal(30, GameData.Instance.diamondsNum);
        // After these three codes, REDEEM is expected to read yyy.
        Assert.Equal("yyy", PlayerPrefs.GetString("REDEEM"));

        Ad.RedeemPanelCloseClick();
        Scene.Wait(0.3f);
        Assert.False(Ad.redeemPanel.gameObject.activeSelf);
    }

    [Fact]
    public void PromoCodesAreRejectedWhenEmptyMisshapenOutOfRangeOrUsed()
    {
        Assert.Equal("兑换码不能为空", Tip(() => Ad.RedeemCode("")));
        // Rejected shapes: ten characters, a trailing non-digit, a D prefix and an all-zero
        // number; none of them pays coins.
        Assert.Equal("无效的兑换码", Tip(() => Ad.RedeemCode("AQMPY12345")));
        Assert.Equal("无效的兑换码", Tip(() => Ad.RedeemCode("AQMPY12345x")));
        Assert.Equal("无效的兑换码", Tip(() => Ad.RedeemCode("DQMPY000001")));
        Assert.Equal("无效的兑换码", Tip(() => Ad.RedeemCode("AQMPY000000")));
        Assert.Equal(0, GameData.Instance.coinNum);

        Ad.RedeemCode("AQMPY000001");
        Scene.Build();
        // After one A code and a restart, an A code with another number is refused and pays
        // nothing.
        Assert.Equal("该兑换码已失效", Tip(() => Ad.RedeemCode("AQMPY000002")));
        Assert.Equal(10000, GameData.Instance.coinNum);
    }

    [Fact]
    public void TheReviewPromptOpensOnALaterDayAndClosingRecordsToday()
    {
        Ad.EnableCommentPanel();
        Scene.Wait(0.5f);
        Assert.False(Ad.commitPanel.gameObject.activeSelf);

        PlayerPrefs.SetString("CommentTime", Yesterday);
        Scene.Build();
        Ad.EnableCommentPanel();
        Assert.True(Ad.commitPanel.gameObject.activeSelf);
        Ad.CommitPanelCloseClick();
        Scene.Wait(0.4f);
        Assert.False(Ad.commitPanel.gameObject.activeSelf);
        // Closing saves today as CommentTime, so a rebuild on the same day keeps the prompt shut.
        Assert.Equal(Today, PlayerPrefs.GetString("CommentTime"));

        Scene.Build();
        Ad.EnableCommentPanel();
        Assert.False(Ad.commitPanel.gameObject.activeSelf);
    }

    [Fact]
    public void AReviewOpensTheStorePageAndStopsThePrompt()
    {
        PlayerPrefs.SetInt("TodayIsComment", 1);
        PlayerPrefs.SetString("CommentTime", Yesterday);
        Scene.Build();
        Ad.EnableCommentPanel();
        // The expected store link ends with the identifier that Scene sets; after a review the
        // prompt does not reopen.
        Assert.Contains("[OpenURL] market://details?id=com.example.game", Output(Ad.CommitBtnClick));
        Assert.False(Ad.commitPanel.gameObject.activeSelf);
        Ad.EnableCommentPanel();
        Assert.False(Ad.commitPanel.gameObject.activeSelf);
    }

    [Fact]
    public void InterstitialsShowOnlyOnMeizu()
    {
        Assert.Contains("[ads] interstitial", Output(Ad.ShowInsert));
        TJApp.channel = "vivo";
        // With the vivo channel no ad line is printed at all.
        Assert.DoesNotContain("[ads]", Output(Ad.ShowInsert));
    }

    [Fact]
    public void ARewardedVideoRunsTheRewardAndResumesTime()
    {
        bool rewarded = false;
        Time.timeScale = 0;
        // Time is paused first to check that the rewarded video leaves timeScale at 1; on meizu
        // extraAd is True.
        Assert.Contains("extraAd True", Output(() => Ad.ShowIncent(() => rewarded = true)));
        Assert.True(rewarded);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void WithNoAdTheRewardedVideoCallsItsFailureOnly()
    {
        TJAds.hasAd = false;
        TJApp.channel = "oppo";
        bool rewarded = false, failed = false;
        // With no ad on oppo only the failure callback runs, and extraAd is False.
        Assert.Contains("extraAd False", Output(() => Ad.ShowIncent(() => rewarded = true, () => failed = true)));
        Assert.False(rewarded);
        Assert.True(failed);
    }

    [Fact]
    public void TheBannerReplacesTheLastOneAtTheBottomAndCloses()
    {
        // The old banner is removed before the new one shows; the Flags enum prints both places as
        // "BOTTOM, CENTER".
        Assert.Matches(@"banner removed\s+\[ads\] banner BOTTOM, CENTER", Output(Ad.ShowBanner));
        Assert.Contains("[ads] banner removed", Output(Ad.CloseBanner));
    }

    [Fact]
    public void TheCrossPromotionButtonShowsAfterThreeSecondsAndFolds()
    {
        Ad.WaitTimeToActiveHuTui();
        // The button must be hidden at 2.9 s and shown by 3.1 s; closing scales it to 0 and
        // showing scales it back to 1, each within 0.3 s.
        Scene.Wait(2.9f);
        Assert.False(Ad.hutuiImg.gameObject.activeSelf);
        Scene.Wait(0.2f);
        Assert.True(Ad.hutuiImg.gameObject.activeSelf);

        Ad.CloseHuTui();
        Scene.Wait(0.3f);
        Assert.Equal(0, Ad.hutuiImg.transform.localScale.x);
        Ad.ShowHuTui();
        Scene.Wait(0.3f);
        Assert.Equal(1, Ad.hutuiImg.transform.localScale.x);
    }

    [Fact]
    public void AnalyticsSendLevelsAndEvents()
    {
        string output = Output(() =>
        {
            MrAdManager.LevelStart("3");
            MrAdManager.LevelFinish("3");
            MrAdManager.LevelFail("4");
            // Two values send one pair, printed as [item, car]; with an empty second value none is
            // added and the third is ignored, so the line ends right after the id.
            MrAdManager.Event("shop", "item", "car");
            MrAdManager.Event("open", "", "ignored");
        });
        Assert.Contains("[gsa] LevelStart 3", output);
        Assert.Contains("[gsa] LevelFinish 3", output);
        Assert.Contains("[gsa] LevelFail 4", output);
        Assert.Contains("[gsa] Event shop [item, car]", output);
        Assert.Contains("[gsa] Event open" + Environment.NewLine, output);
    }

    [Fact]
    public void ATipShowsOneSecondThenFadesAndOneArrivingMeanwhileIsDropped()
    {
        Ad.ShowTips("a");
        // At 1.5 s tip a is midway through its fade, alpha 0.4 to 0.6, and b is dropped rather
        // than queued; by 2.1 s the tip is hidden.
        Scene.Wait(1.5f);
        Ad.ShowTips("b");
        Assert.Equal("a", Ad.tipsTxt.text);
        Assert.InRange(Ad.tipsTxt.color.a, 0.4f, 0.6f);
        Scene.Wait(0.6f);
        Assert.False(Ad.tipsTxt.gameObject.activeSelf);

        // A tip after the fade shows at once, at full alpha.
        Ad.ShowTips("c");
        Assert.True(Ad.tipsTxt.gameObject.activeSelf);
        Assert.Equal("c", Ad.tipsTxt.text);
        Assert.Equal(1, Ad.tipsTxt.color.a);
    }

    [Fact]
    public void TheCoinBurstPlays()
    {
        // The burst plays the manager's own coinEffect, not CurrencyEffect's coinParticles.
        Assert.Contains("[particles] coinEffect play", Output(Ad.PlayerCoinEffect));
    }
}
