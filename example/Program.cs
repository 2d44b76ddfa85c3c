/*
 * Drives the game from a console. It builds the scene, then reads commands from standard input
 * until input ends, turning each into a button click or game call through Run and printing the
 * game's state through Status. After each known command it runs half a second of frames, so
 * coroutines and tweens move on before the status line is printed. The wait command runs a chosen
 * number of seconds instead. PlayerPrefs reach disk only when input ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TJ.DevKit;
using UnityEngine;

/// <summary>
/// Starts the game: `dotnet run --project example -- CHANNEL`, then one command a line on standard
/// input (see README.md). Each command is a click, or a call that the rest of the game makes,
/// followed by half a second of frames and a status line.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // The first argument, if given, becomes the ad channel; the tests show that interstitials
        // depend on it.
        TJApp.channel = args.Length > 0 ? args[0] : "";
        Scene.Build();
        // These first frames run each behaviour's Start and early coroutines; on a fresh save the
        // tests expect the check-in panel to be open by then.
        Scene.Wait(0.5f);
        Status();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splitting at the first space only keeps the rest as one argument, so "type AB CD"
            // puts "AB CD" into the input field, while "event shop item car" reaches Run with arg
            // "shop item car".
            string[] words = line.Trim().Split(' ', 2);
            string arg = words.Length > 1 ? words[1] : "";
            if (words[0] == "wait")
            {
                Scene.Wait(float.Parse(arg));
            }
            else if (Run(words[0], arg))
            {
                Scene.Wait(0.5f);
            }
            else
            {
                Console.WriteLine("unknown command: " + line);
                // Unknown commands skip both the frames and the status line.
                continue;
            }
            Status();
        }
        // As the engine does on quit.
        PlayerPrefs.Save();
    }

    static bool Run(string command, string arg)
    {
        MrAdManager ad = MrAdManager.Instance;
        MrQianDao qianDao = ad.qiandaoScript;
        // Only the event command uses these words: "shop item car" becomes Event("shop", "item",
        // "car"), and any missing word becomes an empty string.
        string[] words = arg.Split(' ');
        switch (command)
        {
            case "qiandao": qianDao.QiandaoBtnClick(); break;
            case "sign": qianDao.QianDaoSingleBtnClick(); break;
            case "double": qianDao.QianDaoDoubleBtnClick(); break;
            // Days are numbered from 1, so "day 3" hands over days[2], the item named "3"; a
            // number outside 1 to 7 throws.
            case "day": qianDao.QianDaoItemClick(Scene.days[int.Parse(arg) - 1]); break;
            case "qiandao-close": qianDao.QianDaoCloseClick(); break;
            // Sets the saved flag and the controller's step together, as the tests do; the
            // controller reads the flag only in its Awake, so the flag alone would not move the
            // running game to step 2.
            case "guide":
                GameData.Instance.waterParkMessage.Guide = "1";
                CarGameController.Instance.isGuide = 2;
                qianDao.GuideActiveQianDao();
                break;
            case "redeem": ad.RedeemOpenBtnClick(); break;
            // Only fills the field; redeem-ok then submits it.
            case "type": ad.redeemInput.text = arg; break;
            case "redeem-ok": ad.RedeemBtnClick(); break;
            case "redeem-close": ad.RedeemPanelCloseClick(); break;
            case "comment": ad.EnableCommentPanel(); break;
            case "review": ad.CommitBtnClick(); break;
            case "comment-close": ad.CommitPanelCloseClick(); break;
            case "insert": ad.ShowInsert(); break;
            case "reward": ad.ShowIncent(() => Console.WriteLine("reward granted"), () => Console.WriteLine("no ad")); break;
            case "banner": ad.ShowBanner(); break;
            case "banner-close": ad.CloseBanner(); break;
            case "hutui": ad.WaitTimeToActiveHuTui(); break;
            case "hutui-show": ad.ShowHuTui(); break;
            case "hutui-close": ad.CloseHuTui(); break;
            case "level-start": MrAdManager.LevelStart(arg); break;
            case "level-finish": MrAdManager.LevelFinish(arg); break;
            case "level-fail": MrAdManager.LevelFail(arg); break;
            case "event": MrAdManager.Event(words[0], words.Length > 1 ? words[1] : "", words.Length > 2 ? words[2] : ""); break;
            case "tip": ad.ShowTips(arg); break;
            case "coins": ad.PlayerCoinEffect(); break;
            // False makes Main report the whole line as unknown.
            default: return false;
        }
        return true;
    }

    // Coins, diamonds, the check-in record, the panels and objects that are active (with their scale
    // where it is not 1), and the tip that shows.
    static void Status()
    {
        MrAdManager ad = MrAdManager.Instance;
        MrQianDao qianDao = ad.qiandaoScript;
        // The cast holds because Scene wires MainPanel at index 0, the value of
        // PanelType.MainPanel.
        MainPanel mainPanel = (MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel);
        List<GameObject> objects = new List<GameObject> { qianDao.qiandaoPanel.gameObject, mainPanel.qiandaoUnlockTip, ad.commitPanel.gameObject, ad.redeemPanel.gameObject, ad.hutuiImg.gameObject };
        if (qianDao.qiandaoPanel.gameObject.activeSelf)
        {
            // The seven usable day objects are listed only while the check-in panel itself is
            // active.
            objects.AddRange(qianDao.qiandaoUsableObjs);
        }
        // A scale other than 1, as during a scale tween, is appended, e.g. "hutuiImg(scale 0.5)".
        IEnumerable<string> active = objects.Where(obj => obj.activeSelf).Select(obj => obj.name + (obj.transform.localScale.x == 1 ? "" : "(scale " + obj.transform.localScale.x + ")"));
        // The check-in record prints as its joined array, e.g. "1,0,0,0,0,0,0" after the first
        // claim; the tip text is printed only while its object is active.
        Console.WriteLine("> coins " + GameData.Instance.coinNum + " | diamonds " + GameData.Instance.diamondsNum + " | check-in " + string.Join(",", qianDao.qiandaodata)
            + " | active: " + string.Join(" ", active) + " | tip: " + (ad.tipsTxt.gameObject.activeSelf ? ad.tipsTxt.text : ""));
    }
}
