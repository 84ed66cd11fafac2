/*
 * Opens a named dialog as a chain step; if it opened and is showing, hands it an optional call
 * string and finishes. dlgName and param both come from optional XML attributes.
 */
using System;
using System.Xml;

public class OperateDlgPanel : OperateBase
{
    private string dlgName;
    private DlgPanel panel;
    private string callParam = string.Empty;

    public override void Init(XmlElement element, string replaceParam)
    {
        base.Init(element, replaceParam);
        if (element.HasAttribute("dlgName"))
        {
            dlgName = UEXmlTools.GetStr(element, "dlgName", true);
        }
        if (element.HasAttribute("param"))
        {
            callParam = UEXmlTools.GetStr(element, "param", true);
        }
    }

    public override void Begin()
    {
        base.Begin();
        panel = UEGlobal.GetUIMan().OpenDialog(dlgName, false);
        if (panel != null && panel.IsShow())
        {
            if (!string.IsNullOrEmpty(callParam))
            {
                string call = callParam;
                if (!string.IsNullOrEmpty(replaceParam))
                {
                    // Example: param 'tab={0}' with replaceParam '3' passes 'tab=3'. With an empty
                    // replaceParam the string goes through unchanged.
                    call = callParam.Replace("{0}", replaceParam);
                }
                panel.OperateCall(call);
            }
            End();
        }
    }

    public override void Tick(float deltime)
    {
    }
}
