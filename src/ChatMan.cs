/// <summary>
/// Limits of the chat input.
/// </summary>
public class ChatMan
{
    public enum CHAT_LEN_INFO
    {
        /// <summary>
        /// The emotion count at which the emotion picker closes: the input takes no more
        /// (DlgChatInput.MAX_EMOTION_COUNT).
        /// </summary>
        MAX_MSG_LEN = DlgChatInput.MAX_EMOTION_COUNT,
    }
}
