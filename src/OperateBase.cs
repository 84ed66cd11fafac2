/*
 * Base for one step of a link-operation chain. Init stores the substitution parameter and, through
 * UELinkOperateMan.CreateOperate, builds a follow-up step for each child XML element. The owner
 * then runs Begin, calls Tick each frame, and reads isFinish, which End sets, to know when to
 * start the follow-ups.
 */
using System.Collections.Generic;
using System.Xml;

public abstract class OperateBase
{
    public bool isFinish;
    protected string replaceParam = string.Empty;
    public List<OperateBase> nextOperateList = new List<OperateBase>();

    public virtual void Init(XmlElement element, string replaceParam)
    {
        this.replaceParam = replaceParam;
        nextOperateList.Clear();
        OperateBase operate = null;
        foreach (XmlNode node in element)
        {
            XmlElement child = node as XmlElement;
            // Text, comment and whitespace nodes are skipped, and children whose type
            // CreateOperate does not know give null and are left out.
            if (child == null)
            {
                continue;
            }
            operate = UELinkOperateMan.CreateOperate(child, replaceParam);
            if (operate != null)
            {
                nextOperateList.Add(operate);
            }
        }
    }

    public virtual void Begin()
    {
    }

    public virtual void Tick(float deltime)
    {
    }

    public virtual void End()
    {
        isFinish = true;
    }
}
