/*
 * Attaches a UI effect to a child transform of an open dialog as one step of a link-operation
 * chain. Init reads the dialog name, child path and effect path from XML, and Begin finds the
 * target. The step finishes when the effect-added callback fires, or at once when the dialog isn't
 * showing or the child is missing.
 */
using System;
using System.Xml;
using UnityEngine;

public class OperateAddEffect : OperateBase
{
    private string dlgName;
    private string path;
    private string effectPath;

    public override void Init(XmlElement element, string replaceParam)
    {
        base.Init(element, replaceParam);
        dlgName = UEXmlTools.GetStr(element, "dlgName", true);
        path = UEXmlTools.GetStr(element, "path", true);
        effectPath = UEXmlTools.GetStr(element, "effect", true);
    }

    public override void Begin()
    {
        base.Begin();
        DlgPanel dlg = UEGlobal.GetUIMan().GetDialog(dlgName);
        if (dlg == null || !dlg.IsShow())
        {
            End();
        }
        else
        {
            Transform target = dlg.transform.Find(path);
            if (target != null)
            {
                // Slashes in the effect path become '&' before the load call. The field itself is
                // rewritten, so a second Begin sees the already converted path.
                effectPath = effectPath.Replace("/", "&");
                UEGlobal.AddUIEffect(effectPath, target, new DelegateAddEffect(OnEffectAdded), null);
            }
            else
            {
                End();
            }
        }
    }

    private void OnEffectAdded(UIEffect effect)
    {
        End();
    }
}
