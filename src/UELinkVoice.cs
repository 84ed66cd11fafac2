/*
 * Voice link storing a file path and a duration as "<path|duration>" after the base groups; DoLink
 * does nothing.
 */
using System.Collections.Generic;

public class UELinkVoice : UEEditItemBase
{
    public string filePath;
    public uint duration;

    public UELinkVoice()
        : base(UEEditItemType.Voice)
    {

    }

    public override string Serialize()
    {
        return base.Serialize() + string.Format("<{0}|{1}>", filePath, duration);
    }

    public override void DoLink()
    {
    }

    /// <summary>
    /// Needs exactly two parts, so a path containing '|' skips the parse. A duration that is not a
    /// valid uint leaves the old value.
    /// </summary>
    public override void UnserializeContent(string content)
    {
        base.UnserializeContent(content);
        List<string> list = SplitContent(content);
        if (list.Count >= 4)
        {
            string[] idStr = list[3].Split('|');
            if (idStr != null && idStr.Length == 2)
            {
                this.filePath = idStr[0];

                uint durationInt = 0;
                if (uint.TryParse(idStr[1], out durationInt))
                {
                    this.duration = durationInt;
                }
            }
        }
    }
}
