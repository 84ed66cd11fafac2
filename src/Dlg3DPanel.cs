/*
 * Puts UI that shows models on the 3D camera layers. Dlg3DPanel moves its whole panel to UI_3D.
 * Dlg3DViewPort finds two corner transforms under ViewPort and passes them to DlgRoot, which sizes
 * the 3D camera viewport from them. DlgPanel.SetLayer calls ResetLayer on each Dlg3DViewPort child
 * when the panel's layer changes.
 */
using UnityEngine;

// 有模型的UI类
public class Dlg3DPanel : DlgPanel
{
    public override void ResetLayer()
    {
        SetLayer(DlgCamLayer.UI_3D);
    }
}

public class Dlg3DViewPort : DlgChild
{
    public Transform _viewPortTopLeft = null;
    public Transform _viewPortBottomRight = null;
    public Transform _modelRoot = null;

    public override void OnInit()
    {
        base.OnInit();
        InitViewPort();

        _modelRoot = transform.FindChild("ModelRoot");
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // This runs again on every enable, so the viewport is re-sent whenever the child becomes
        // active. The corner lookups below run only while the cached fields are still null.
        InitViewPort();
    }

    public void InitViewPort()
    {
        if (_viewPortTopLeft == null)
        {
            _viewPortTopLeft = transform.FindChild("ViewPort/TopLeft");
        }

        if (_viewPortBottomRight == null)
        {
            _viewPortBottomRight = transform.FindChild("ViewPort/BottomRight");
        }

        DlgRoot.Instance.Set3DCameraViewPort(_viewPortTopLeft, _viewPortBottomRight);
    }

    public override void ResetLayer()
    {
        SetLayer(DlgCamLayer.UI_3D_Viewport);
    }
}
