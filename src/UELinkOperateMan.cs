/*
 * Runs configured link operations, where an id maps to an XML element whose children become chain
 * steps. CheckOperate gates a run on the host's level and a required task. LinkOperate replaces
 * the active list with the top-level steps and begins each one. Tick, called every frame, ticks
 * unfinished steps and swaps each finished one for its follow-up steps. CreateOperate builds the
 * steps, and their Init calls back into CreateOperate for nested children, so the whole tree is
 * built before anything begins.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public class UELinkOperateMan
{
    public enum LinkID
    {
        Decompose = 9,
        Charge = 104,
    }

    List<OperateBase> mCurOperateList = new List<OperateBase>();

    public bool LinkOperate(LinkID id)
    {
        return LinkOperate((int)id);
    }

    public bool CheckOperate(int id)
    {
        UELinkOperateConfig linkConfig = UEGlobal.GetXmlConfigMan().GetConfig<UELinkOperateConfig>(UEXmlConfigMan.ConfigType.LinkOperate);
        XmlElement linkElement = linkConfig.GetLinkInfoById(id);
        if (linkElement == null)
        {
            return false;
        }
        int needLv = UEXmlTools.GetInt(linkElement, "NeedLV", true);
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null || hostPlayer.Level < needLv)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("OPERATE_NEED_LV"), needLv), DlgTipMan.MessageType.ERROR);
            return false;
        }
        // A NeedTask of 0 means no task requirement. The task check is also skipped when there is
        // no host task manager.
        int questId = UEXmlTools.GetInt(linkElement, "NeedTask", true);
        if (questId != 0 && UEGlobal.GetHostTaskMan() != null && !UEGlobal.GetHostTaskMan().IsTaskComplete((UInt32)questId, 1))
        {
            UETaskDef.UETask task = UEGlobal.GetTaskMan().GetTaskTempByID((UInt32)questId);
            if (task != null)
            {
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("OPERATE_NEED_TASK"),UEGlobal.GetTaskMan().GetTaskNameStringByID(task.taskName,task.taskId)), DlgTipMan.MessageType.ERROR);
            }

            // The run is refused even when no task template is found; only the notice is skipped.
            return false;
        }
        return true;
    }

    public bool LinkOperate(int id,string replaceParam = "")
    {
        if (CheckOperate(id))
        {
            // Any chain still running is dropped here, but only after the checks pass.
            mCurOperateList.Clear();
            UELinkOperateConfig config = UEGlobal.GetXmlConfigMan().GetConfig<UELinkOperateConfig>(UEXmlConfigMan.ConfigType.LinkOperate);
            XmlElement element = config.GetLinkInfoById(id);
            if (element == null)
            {

                return false;
            }
            OperateBase operate = null;
            foreach (XmlElement child in element)
            {
                operate = CreateOperate(child, replaceParam);
                if (operate != null)
                {
                    mCurOperateList.Add(operate);
                    // Begin runs in list order as each step is added. A step that ends inside
                    // Begin stays in the list until the next Tick sweeps it.
                    operate.Begin();
                }

            }
            return true;
        }
        return false;
    }

    public void Tick(float deltime)
    {
        for (int i = 0; i < mCurOperateList.Count; i++)
        {
            if (mCurOperateList[i].isFinish)
            {
                OperateComplete(mCurOperateList[i]);
            }
            else
            {
                mCurOperateList[i].Tick(deltime);
            }
        }
    }

    private enum OPERATE_TYPE
    {
        OPEN_DLG = 1,
        ADD_UIEFFECT = 2,
        NAVIGATE = 3,
    }

    /// <summary>
    /// Example: a type 1 element with a type 3 child gives a dialog step holding a navigation step.
    /// Once the dialog step finishes, the navigation step joins the active list and begins.
    /// </summary>
    private void OperateComplete(OperateBase operate)
    {
        mCurOperateList.Remove(operate);
        for (int i = 0; i < operate.nextOperateList.Count; i++)
        {
            mCurOperateList.Add(operate.nextOperateList[i]);
            operate.nextOperateList[i].Begin();
        }
    }

    public static OperateBase CreateOperate(XmlElement element,string replaceParam)
    {
        OperateBase operate = null;
        // Types 1 to 3 map to dialog, UI effect and navigation steps. Any other value returns
        // null, and the element and its children are ignored.
        int type = UEXmlTools.GetInt(element, "type", true);
        switch ((OPERATE_TYPE)type) 
        {
            case OPERATE_TYPE.OPEN_DLG:
            {
                operate = new OperateDlgPanel();
            }
            break;
            case OPERATE_TYPE.ADD_UIEFFECT:
            {
                operate = new OperateAddEffect();
            }
            break;
            case OPERATE_TYPE.NAVIGATE:
            {
                operate = new OperateNavigation();
            }
            break;
        }
        if (operate != null)
            operate.Init(element,replaceParam);
        return operate;
    }
}
