/*
 * Player-name link carrying an id, a chat channel and a name, serialized as "<id|channel|name>"
 * after the base groups; DoLink does nothing.
 */
using System.Collections.Generic;

public class UELinkPlayerName : UEEditItemBase
{
    public long playerID;
    public UENetDef.ChatChannel channel;

    public UELinkPlayerName()
        : base(UEEditItemType.PlayerName)
    {

    }

    /// <summary>
    /// Writes the name field directly, bypassing the Name property.
    /// </summary>
    public void SetPlayerInfo(long playerID, UENetDef.ChatChannel channel, string playerName)
    {
        this.playerID = playerID;
        this.channel = channel;
        this.name = playerName;
    }

    public override string Serialize()
    {
        return base.Serialize() + string.Format("<{0}|{1}|{2}>", playerID, (int)channel, name);
    }

    /// <summary>
    /// Needs exactly three parts, so a name containing '|' makes the parse skip everything. The
    /// parsed name replaces the bracketed name set by the base. An id that fails to parse becomes
    /// -1, and an unparsable channel keeps its old value.
    /// </summary>
    public override void UnserializeContent(string content)
    {
        base.UnserializeContent(content);
        List<string> list = SplitContent(content);
        if (list.Count >= 4)
        {
            string[] idStr = list[3].Split('|');
            if (idStr != null && idStr.Length == 3)
            {
                this.playerID = -1;
                long idLong = -1;
                if (long.TryParse(idStr[0], out idLong))
                {
                    this.playerID = idLong;
                }
                int channelInt = -1;
                if (int.TryParse(idStr[1], out channelInt))
                {
                    this.channel = (UENetDef.ChatChannel)channelInt;
                }
                this.name = idStr[2];
            }
        }
    }

    public override void DoLink()
    {

    }
}
