/// <summary>
/// Temporary-friend list cell; all of its behaviour comes from DlgChatRoleCellBase.
/// </summary>
public class DlgChatTempFriendCell : DlgChatRoleCellBase {
	
}
