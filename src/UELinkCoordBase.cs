/*
 * Coordinate link holding an instance id, a position and a line. The Name setter builds display
 * text from the given name plus the truncated x and z values, and also the line when it is
 * positive. Serialize appends "<instanceId|line|x|y|z>". DoLink navigates the host player there
 * and queues a line change when line is above 0. CreateLinkItem shows the required order:
 * SetLinkInfo, then Name, then CreateContent.
 */
using UnityEngine;
using System.Collections.Generic;

public class UELinkCoordBase : UEEditItemBase
{
    public int instanceId;
    public Vector3 pos;
    public int line;
    public UELinkCoordBase(UEEditItemType type) :base(type)
    {
        pos = new Vector3();
    }
    public override string Name
    {
        get
        {
            return name;
        }
        set
        {
            if (line > 0)
            {
                name = string.Format(UEGlobal.GetString("CHAT_COORD_FORMAT_WITH_LINE"), value, (int)pos.x, (int)pos.z, line);
            }
            else
            {
                name = string.Format(UEGlobal.GetString("CHAT_COORD_FORMAT"), value, (int)pos.x, (int)pos.z);
            }
        }
    }

    /// <summary>
    /// The default line of -1 means the current line from the server list manager. If that manager
    /// is null, line keeps its previous value, which is 0 on a new item. Any other value is stored
    /// as given.
    /// </summary>
    public void SetLinkInfo(int instanceId, Vector3 pos, int line = -1)
    {
        this.instanceId = instanceId;
        this.pos = pos;
        if (line == -1)
        {
            if (UEGlobal.GetServerListMan() != null)
            {
                this.line = UEGlobal.GetServerListMan().CurLineID;
            }
        }
        else
        {
            this.line = line;
        }
    }

    public override string Serialize()
    {
        // Coordinates are truncated to int here, so a parsed link loses the fractional part of its
        // position.
        return base.Serialize() + string.Format("<{0}|{1}|{2}|{3}|{4}>", instanceId, line, (int)pos.x, (int)pos.y, (int)pos.z);
    }

    /// <summary>
    /// Needs exactly five '|' parts. A failed int parse sets instanceId or line to 0, while a
    /// failed float parse leaves that position component unchanged. The base call sets the name
    /// field directly, so the stored display text is kept as it is and not reformatted.
    /// </summary>
    public override void UnserializeContent(string content)
    {
        base.UnserializeContent(content);
        List<string> list = SplitContent(content);
        if (list.Count >= 4)
        {
            string[] idStr = list[3].Split('|');
            if (idStr != null && idStr.Length == 5)
            {
                int.TryParse(idStr[0], out this.instanceId);
                int.TryParse(idStr[1], out this.line);

                float posInt = 0;
                if (float.TryParse(idStr[2], out posInt))
                {
                    pos.x = posInt;
                }
                if (float.TryParse(idStr[3], out posInt))
                {
                    pos.y = posInt;
                }
                if (float.TryParse(idStr[4], out posInt))
                {
                    pos.z = posInt;
                }
            }
        }
    }

    /// <summary>
    /// Does nothing without a host player. When line is 0 or less, no line-change instruction is
    /// passed.
    /// </summary>
    public override void DoLink()
    {
        if (UEGlobal.GetHostPlayer() != null)
        {
            UEHostInstr switchLineInstr = null;
            if (line > 0)
            {
                switchLineInstr = new UEHostInstr(UEHostInstr.INSTR_TYPE.INSTR_CHANGE_LINE, UEHostInstr.WAIT_TYPE.WAIT_TIME, 0);
                switchLineInstr.lineID = line;
            }

            UEGlobal.GetHostPlayer().NavToPos(pos, instanceId, switchLineInstr, true, true, false);
        }
    }

    /// <summary>
    /// Name is set only when the instance config and its entry are found; otherwise it stays null.
    /// CreateContent runs last so that the payload includes the values set before it.
    /// </summary>
    public static UELinkCoordBase CreateLinkItem(UEEditItemType type, Vector3 moveDest, int instantId, int line = -1)
    {
        UELinkCoordBase link = UEEditItemBase.CreateItem(type) as UELinkCoordBase;
        if (link != null)
        {
            link.SetLinkInfo(instantId, moveDest, line);
            UEInstance inst = UEGlobal.GetInsanceConf();
            if (inst != null)
            {
                InstanceInfo info = inst.GetInstanceInfo(instantId);
                if (info != null)
                {
                    link.Name = info.Name;
                }
            }

            link.CreateContent();
        }
        return link;
    }
}
