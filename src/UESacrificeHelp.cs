/*
 * Sacrifice-help link with role, sacrifice, token and altar ids. DoLink asks to help another
 * player's sacrifice, unless the function is limited, in which case it shows the limit notice
 * instead.
 */
using System.Collections.Generic;
public class UESacrificeHelp:UEEditItemBase
{
    public long RoleId;
    public int AltarId;
    public int SacrificeId;
    public int AltarToken;

    public UESacrificeHelp()
        :base(UEEditItemType.Sacrifice)
    {

    }

    /// <summary>
    /// The field order here (RoleId, SacrificeId, AltarToken, AltarId) must match the order
    /// UnserializeContent reads.
    /// </summary>
    public override string Serialize()
    {
        return base.Serialize() + string.Format("<{0}|{1}|{2}|{3}>", RoleId, SacrificeId, AltarToken, AltarId);
    }

    /// <summary>
    /// Does nothing for the host's own role. Only RoleId and AltarToken are sent.
    /// </summary>
    public override void DoLink()
    {
        if (RoleId != UEGlobal.GetHostPlayerID())
        {
            if (UEGlobal.IsLimited((int)ELimitedFuncType.SacrificeHelp))
            {
                UEGlobal.ShowNotify(UEGlobal.GetLimitedErrorTip((int)ELimitedFuncType.SacrificeHelp), DlgTipMan.MessageType.ERROR, false);
            }
            else
            {
                UEC2SDlv.HelpSacrifice(RoleId, AltarToken, true);
            }
        }
    }

    /// <summary>
    /// Needs exactly four parts. Each value that fails to parse becomes 0.
    /// </summary>
    public override void UnserializeContent(string content)
    {
        base.UnserializeContent(content);


        List<string> list = SplitContent(content);
        if (list.Count >= 4)
        {
            string[] strInt = list[3].Split('|');
            if (strInt != null && strInt.Length == 4)
            {
                long.TryParse(strInt[0],out RoleId);
                int.TryParse(strInt[1], out SacrificeId);
                int.TryParse(strInt[2], out AltarToken);
                int.TryParse(strInt[3], out AltarId);
            }
        }
    }
}
