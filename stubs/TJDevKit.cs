// Stand-in for the ad and analytics SDK (namespace TJ.DevKit), with only the members that the game's
// scripts call. No ad network or analytics server is reached: ads and events are printed. A rewarded
// ad grants its reward, then closes; a test may set TJAds.hasAd to false to have it answer that there
// is no ad.
using System;
using System.Collections.Generic;

namespace TJ.DevKit
{
    public static class TJCfg
    {
        public static bool adOpen = true;
    }

    // channel is set by the host.
    public static class TJApp
    {
        public static string channel = "";
    }

    public enum EventType
    {
        发放奖励,
        没有广告,
        关闭
    }

    public static class TJAds
    {
        [Flags]
        public enum Place
        {
            BOTTOM = 1,
            CENTER = 2
        }

        public class Param
        {
            public bool extraAd;
            public Place place;
            public Dictionary<EventType, Action> cbi = new Dictionary<EventType, Action>();
        }

        public static bool hasAd = true;

        public static void ShowNormal(Param param) { Console.WriteLine("[ads] interstitial"); }

        public static void ShowReward(Param param)
        {
            Console.WriteLine("[ads] rewarded video, extraAd " + param.extraAd);
            if (hasAd)
            {
                Answer(param, EventType.发放奖励);
                Answer(param, EventType.关闭);
            }
            else
            {
                Answer(param, EventType.没有广告);
            }
        }

        static void Answer(Param param, EventType type)
        {
            Action callback;
            if (param.cbi.TryGetValue(type, out callback)) callback();
        }

        public static void ShowBanner(Param param) { Console.WriteLine("[ads] banner " + param.place); }

        public static void RemoveBanner() { Console.WriteLine("[ads] banner removed"); }
    }

    public static class TJGsa
    {
        public class Param
        {
            public string id;
            public Dictionary<string, string> dic = new Dictionary<string, string>();
        }

        public static void LevelStart(Param param) { Send("LevelStart", param); }
        public static void LevelFinish(Param param) { Send("LevelFinish", param); }
        public static void LevelFail(Param param) { Send("LevelFail", param); }
        public static void Event(Param param) { Send("Event", param); }

        static void Send(string name, Param param)
        {
            Console.WriteLine("[gsa] " + name + " " + param.id + (param.dic.Count == 0 ? "" : " " + string.Join(" ", param.dic)));
        }
    }
}
