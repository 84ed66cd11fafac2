/// <summary>
/// Statistics reports of the community plug-in: a new user, and a payment of a user.
/// GLinkStatisticsAndroid and GLinkStatisticsiOS implement it per platform.
/// </summary>
public interface IGLinkStatistics
{
    void sendNewUser(string gameUserId, string market);

    void sendPayUser(string gameUserId, double pay, string productCode, string currency, string market);
}
