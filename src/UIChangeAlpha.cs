/*
 * Applies an alpha value to the target's UIWidget, adding one if it is missing. The widget is
 * fetched once and reused, and a warning is logged when none is available.
 */
using UnityEngine;

using BelraVex;

public class UIChangeAlpha : UIChangeBase
{
  private UIWidget mWidget = null;

  public override void ChangeTarget(float alpha)
  {
    if (target != null)
    {
      if (mWidget == null)
      {
        mWidget = UEMonoTools.GetOrAddComponent<UIWidget>(target.gameObject);
      }
      if (mWidget == null)
      {
        UELogMan.LogWarning("no widget !!!", LoggerFile.LF_DEFAULT);
        return;
      }
      
      mWidget.alpha = alpha;
    }
  }
}
