
/// <summary>
/// Emotion link whose Name setter keeps the raw emotion id in emotion and stores a localized
/// "[label]" as the display name. GetText emits a "*#img=id#*" marker instead of url markup.
/// ReplaceEmotionMark turns such markers inside a string back into display labels by way of
/// ChangeShowFomat.
/// </summary>
public class UEEmotionItem : UEEditItemBase
{
    private const string CHAT_INPUT_EMOTION_FORMAT = "[{0}]";
    private const string CHAT_EMOTION_START = "*#img=";
    private const string CHAT_EMOTION_END = "#*";

    private string mIndexStr;
    public string emotion;


    public UEEmotionItem() : base(UEEditItemType.Emotion)
    {
    }

    public override string Name 
    {
        get
        {
            return name;
        }
        set
        {
            // A null or empty value leaves the display name unchanged, but emotion is still
            // overwritten.
            if (!string.IsNullOrEmpty(value))
            {
                name = ChangeShowFomat(value);
            }
            emotion = value;
        }
    }

    public override string GetText()
    {
        return CHAT_EMOTION_START + emotion + CHAT_EMOTION_END;
    }

    public override void DoLink()
    {
        throw new System.Exception("The method or operation is not implemented.");
    }

    /// <summary>
    /// Only the part before the first '_' is used; it is upper-cased and looked up under a
    /// "CHAT_EMOTION_" key. For example, "smile_01" looks up "CHAT_EMOTION_SMILE", and the
    /// localized text comes back wrapped in brackets.
    /// </summary>
    public static string ChangeShowFomat(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return str;
        }

        string[] idStr = str.Split('_');
        if (idStr != null && idStr.Length > 0)
        {
            return string.Format(CHAT_INPUT_EMOTION_FORMAT, UEGlobal.GetString("CHAT_EMOTION_" + idStr[0].ToUpper())); ;
        }

        return string.Format(CHAT_INPUT_EMOTION_FORMAT, str);
    }

    /// <summary>
    /// Repeatedly finds a start marker from quaryIndex and the next end marker after it, then
    /// replaces the whole marker with its label. Replace swaps every identical marker in one pass.
    /// For example, "hi*#img=smile_01#*" becomes "hi" followed by the bracketed label. The loop
    /// stops when either marker is missing.
    /// </summary>
    public static string ReplaceEmotionMark(string str)
    {
        string res = str;
        string startStr = CHAT_EMOTION_START;
        string endStr = CHAT_EMOTION_END;

        int quaryIndex = 0;
        int start = -1;
        int end = -1;
        do
        {
            start = res.IndexOf(startStr, quaryIndex);
            if (start >= 0)
            {
                end = res.IndexOf(endStr, start);
            }
            
            if (start >= 0 && end > start)
            {
                string emotionStr = res.Substring(start, end - start + endStr.Length);
                string changeEmotion = null;
                if (!string.IsNullOrEmpty(emotionStr))
                {
                    int len = CHAT_EMOTION_START.Length;
                    // Strips the start and end markers so that only the id is left, for example
                    // "smile_01".
                    changeEmotion = emotionStr.Substring(CHAT_EMOTION_START.Length, emotionStr.Length - CHAT_EMOTION_START.Length - CHAT_EMOTION_END.Length);
                    changeEmotion = ChangeShowFomat(changeEmotion);
                }
                if (!string.IsNullOrEmpty(changeEmotion))
                {
                    res = res.Replace(emotionStr, changeEmotion);
                    // Resumes the scan just after the inserted label, so the label itself is not
                    // rescanned.
                    quaryIndex = start + changeEmotion.Length;
                }
                else
                {
                    quaryIndex = start + emotionStr.Length;
                }
            }
            else
            {
                start = -1;
            }
        } while (start >= 0);

        return res;
    }
}
