// Stand-in for the publisher's GMGSDK (analytics, ads, store page and billing), which is not rebuilt here:
// each call prints one line saying what it did; ads count as watched to the end and payments answer unpaid.
using System;
using UnityEngine;

public static class GMGSDK
{
    public class User
    {
        private const string Key = "GMGSDK_uid";
        private static readonly System.Random random = new System.Random();

        public string getUid()
        {
            string uid = PlayerPrefs.GetString(Key, "");
            if (uid == "")
            {
                uid = random.Next(10000000, 100000000).ToString();
                PlayerPrefs.SetString(Key, uid);
            }
            Console.WriteLine("GMGSDK getUid " + uid);
            return uid;
        }
    }

    private static readonly Func<int, bool> Unpaid = itemId => false;

    public static User user = new User();

    public static bool isVIP;

    public static Func<int, bool> payAnswer = Unpaid;

    public static void SendPageLog(bool isFirst, string from, string to, string action)
    {
        Console.WriteLine("GMGSDK SendPageLog " + from + " -> " + to + " (" + action + ")");
    }

    public static void SendConsumeLog(bool isGet, int currency, int amount, int itemId, int source)
    {
        Console.WriteLine("GMGSDK SendConsumeLog " + isGet + " " + currency + " " + amount + " " + itemId + " " + source);
    }

    public static void SendGameOverLog(bool isWin, int level, int score, int time, int kills, int reward)
    {
        Console.WriteLine("GMGSDK SendGameOverLog " + isWin + " " + level + " " + score + " " + time + " " + kills + " " + reward);
    }

    public static void SetIsVIP(bool vip)
    {
        isVIP = vip;
        Console.WriteLine("GMGSDK SetIsVIP " + vip);
    }

    public static void jumpToGP()
    {
        Console.WriteLine("GMGSDK jumpToGP (store page)");
    }

    public static void showComplaintDialog()
    {
        Console.WriteLine("GMGSDK showComplaintDialog");
    }

    public static void ExitGame()
    {
        Console.WriteLine("GMGSDK ExitGame");
        Application.Quit();
    }

    public static void ShowAdAndVideo(int slot, Action<bool, int, int, int> callback)
    {
        Console.WriteLine("GMGSDK ShowAdAndVideo slot " + slot + " (watched)");
        if (callback != null) callback(true, slot, 0, 0);
    }

    public static void Pay(int itemId, Action<bool> callback)
    {
        bool paid = payAnswer != null && payAnswer(itemId);
        Console.WriteLine("GMGSDK Pay item " + itemId + " -> " + (paid ? "paid" : "unpaid"));
        if (callback != null) callback(paid);
    }

    internal static void Clear()
    {
        payAnswer = Unpaid;
        isVIP = false;
    }
}
