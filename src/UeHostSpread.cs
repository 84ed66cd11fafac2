using LANRAREL.Common;
using LANRAREL.Rpcdata;

/// <summary>
/// The host's referral (spread) group: the leader who invited the host and the followers the host
/// invited, as last sent by the server, and the ids of the members online at that time.
/// </summary>
public class UeHostSpread
{
    /// <summary>
    /// Null until the first GetSpreadInfo reply arrives.
    /// </summary>
    public Spread mInfo = null;

    private LongVector mOnlineMembers = new LongVector();

    public UeHostSpread()
    {
    }

    /// <summary>
    /// Asks the server for the spread group; the reply comes back through UpdateInfo.
    /// </summary>
    public void RequestInfo()
    {
        UEC2SDlv.GetSpreadInfo();
    }

    public void UpdateInfo(Spread info, LongVector onlineMembers)
    {
        mInfo = info;
        mOnlineMembers = onlineMembers != null ? onlineMembers : new LongVector();
    }

    /// <summary>
    /// The code is the inviter's role id as typed; each character goes to the server as one byte.
    /// </summary>
    public void BindSpreadCode(string code)
    {
        if (string.IsNullOrEmpty(code))
        {
            return;
        }

        char[] codeArray = code.ToCharArray();
        byte[] codeByteArray = new byte[codeArray.Length];
        for (int i = 0; i < codeByteArray.Length; ++i)
        {
            codeByteArray[i] = (byte)codeArray[i];
        }
        UEC2SCmd.BindSpreadCode(codeByteArray);
    }

    public LongVector GetOnlineMember()
    {
        return mOnlineMembers;
    }

    /// <summary>
    /// Null until the spread info has arrived.
    /// </summary>
    public RpcDataVector<SpreadMember> GetFollowers()
    {
        return mInfo != null ? mInfo.followers : null;
    }
}
