/// <summary>
/// How a chat message's words were checked, given as the flag of the message when the host's own
/// voice clip is added to the chat. CHECK_TYPE_ANON (0) is an unchecked clip, which carries no
/// display flag and so shows in every chat.
/// </summary>
public enum UEMaskTypeWord
{
    CHECK_TYPE_ANON = 0,
}
