/*
 * Reports new-user and payment statistics through the IGLinkStatistics interface. sharedInstance
 * creates one GLinkStatisticsAndroid on first use and returns that same object on every later
 * call. The Android class forwards each report to a static method of a Java statistics class
 * through AndroidJavaClass. The iOS class's methods have empty bodies. The string constants are
 * values for the currency and market arguments.
 */
using UnityEngine;

public class GLinkStatistics
{
    public const string kCurrencyNone = "NONE";
    public const string kCurrencyWon = "WON";
    public const string kCurrencyDollar = "DOLLAR";

    public const string kMarketNone = "NONE";
    public const string kMarketOne = "ONE";
    public const string kMarketGoogle = "GOOGLE";
    public const string kMarketApple = "APPLE";

    /// <summary>
    /// Cached result of sharedInstance; stays null until the first call creates it.
    /// </summary>
    private static IGLinkStatistics glinkStatistics = null;
    public static IGLinkStatistics sharedInstance()
    {
        if (glinkStatistics == null)
        {
            glinkStatistics = new GLinkStatisticsAndroid();
        }

        return glinkStatistics;
    }
}

//glink 统计IOS版
public class GLinkStatisticsiOS : IGLinkStatistics
{
    public GLinkStatisticsiOS()
    {
    }

    public void sendNewUser(string gameUserId, string market)
    {
    }

    public void sendPayUser(string gameUserId, double pay, string productCode, string currency, string market)
    {
    }
}

//glink 统计android版
public class GLinkStatisticsAndroid : IGLinkStatistics
{
    public GLinkStatisticsAndroid()
    {
    }

    public void sendNewUser(string gameUserId, string market)
    {
        // A new AndroidJavaClass handle is built on every call rather than being cached.
        AndroidJavaClass _pluginClass = new AndroidJavaClass("com.naver.glink.android.sdk.Statistics");
        _pluginClass.CallStatic("sendNewUser", gameUserId, market);
    }

    public void sendPayUser(string gameUserId, double pay, string productCode, string currency, string market)
    {
        AndroidJavaClass _pluginClass = new AndroidJavaClass("com.naver.glink.android.sdk.Statistics");
        // The arguments are passed to the Java method in the same order they arrive here.
        _pluginClass.CallStatic("sendPayUser", gameUserId, pay, productCode, currency, market);
    }
}
