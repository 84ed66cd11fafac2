namespace LANRAREL
{
	/// <summary>
	/// Ids of the account-invite protocols (the ProtocolType numbers).
	/// </summary>
	public enum _WEB_ProtocolType
	{
		PROTOCOL_INVITEACCOUNTFRIEND_RE = ProtocolType.PROTOCOL_INVITEACCOUNTFRIEND_RE,
		PROTOCOL_GETACCOUNTINVITEINFO_RE = ProtocolType.PROTOCOL_GETACCOUNTINVITEINFO_RE,
	}
}
