using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The dialog layer: buttons and check boxes driven by NGUI's click message, a message box opened
/// from its view and tapped, and the stage rule of UIManager.OpenDialog.
/// </summary>
public class DialogTests
{
    [Fact]
    public void ButtonClickMessageRunsClickCallbackAndLockedButtonRunsLockCallback()
    {
        var go = new GameObject("Btn");
        var btn = go.AddComponent<DlgButton>();
        int clicks = 0;
        int lockClicks = 0;
        object lockData = null;
        btn.SetOnClickCallback(() => clicks++);
        btn.SetOnClickLockCallback(data => { lockClicks++; lockData = data; }, "locked");

        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Assert.Equal(1, clicks);
        Assert.Equal(0, lockClicks);

        btn.LockClick(false, DlgButton.LockType.Normal);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Assert.Equal(1, clicks);
        Assert.Equal(1, lockClicks);
        Assert.Equal("locked", lockData);

        btn.UnlockClick(false);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Assert.Equal(2, clicks);
        Assert.Equal(1, lockClicks);
    }

    [Fact]
    public void CheckBoxClickFlipsStateAndNotifiesOnceWithNewState()
    {
        var go = new GameObject("Check");
        var box = go.AddComponent<DlgCheckBox>();
        var notified = new List<bool>();
        box.SetOnCheckCallback(isChecked => notified.Add(isChecked));

        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Assert.True(box.IsChecked());
        Assert.Equal(new[] { true }, notified);

        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Assert.False(box.IsChecked());
        Assert.Equal(new[] { true, false }, notified);

        // Setting the state it already has notifies nobody.
        box.SetChecked(false, true);
        Assert.Equal(2, notified.Count);
    }

    [Fact]
    public void TapOnMessageBoxButtonRunsItsCallbackAndClosesTheBox()
    {
        // The message boxes' views come from the app package's bundles, as GAMEINIT loads them;
        // the two dialogs are registered as UIConfig.Register does (once a process: it throws on a repeat).
        HostScope.LoadResources();
        if (DlgPanelMapping.GetTypeByName("DlgMsgBox") == null)
        {
            UIStage.InitUIStage();
            UIManager.Register<DlgMsgBox>(UIStage.UIStageType.Special);
            UIManager.Register<DlgMsgBoxManager>(UIStage.UIStageType.Special);
        }
        // No stage is pending (a test before may have left one; the stage rule has its own test).
        UIManager.Instance.ChangeStage(UIStage.UIStageType.None);
        try
        {
            var pressed = new List<DlgMsgBox.MB_BUTTON>();
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, "Delete the role?", "Role",
                (button, info1, info2, info3) => { pressed.Add(button); Assert.Equal(7L, info1); }, 7L);
            // Each game tick opens one queued box (another test may have queued some before).
            for (int i = 0; i < 5; i++)
                UEMsgBoxMan.Instance.Tick(0f);
            DlgMsgBox box = System.Array.Find(Object.FindObjectsOfType<DlgMsgBox>(), b => b._text.text == "Delete the role?");
            Assert.NotNull(box);
            Assert.True(box._btnCancel.gameObject.activeInHierarchy);
            Assert.False(box._btnOKCenter.gameObject.activeInHierarchy);

            // A tap as NGUI's UICamera sends it to the button's object.
            GameObject cancel = box._btnCancel.gameObject;
            UICamera.hoveredObject = cancel;
            cancel.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            cancel.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            cancel.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);

            Assert.Equal(new[] { DlgMsgBox.MB_BUTTON.CANCLE }, pressed);
            Assert.True(box.IsClosed());
        }
        finally
        {
            BelraVex.BelraVexRoot.Reset();
        }
    }

    [Fact]
    public void ShownDialogLeavesThe2DCameraOnAndSwitchesEachOtherCameraByItsLayer()
    {
        // A message box (a 2D dialog) opened from its view as in the test above; its show runs
        // DlgRoot.SetShowCamera, which switches each UI camera by whether an open dialog uses its layer.
        HostScope.LoadResources();
        if (DlgPanelMapping.GetTypeByName("DlgMsgBox") == null)
        {
            UIStage.InitUIStage();
            UIManager.Register<DlgMsgBox>(UIStage.UIStageType.Special);
            UIManager.Register<DlgMsgBoxManager>(UIStage.UIStageType.Special);
        }
        UIManager.Instance.ChangeStage(UIStage.UIStageType.None);
        try
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, "Camera check", "Camera", null);
            for (int i = 0; i < 5; i++)
                UEMsgBoxMan.Instance.Tick(0f);
            DlgMsgBox box = System.Array.Find(Object.FindObjectsOfType<DlgMsgBox>(), b => b._text.text == "Camera check");
            Assert.NotNull(box);

            DlgRoot root = DlgRoot.Instance;
            Assert.True(root.Camera2D.gameObject.activeSelf);
            Assert.Equal(UIManager.Instance.ContainsLayerBut(DlgCamLayer.UI_3D), root.Camera3D.gameObject.activeSelf);
            Assert.Equal(UIManager.Instance.ContainsLayerBut(DlgCamLayer.UI_3D_Viewport), root.Camera3DViewport.gameObject.activeSelf);
            Assert.Equal(UIManager.Instance.ContainsLayerBut(DlgCamLayer.UI_2D_Top), root.Camera2DTop.gameObject.activeSelf);
            Assert.Equal(UIManager.Instance.ContainsLayerBut(DlgCamLayer.UI_3D_Top), root.Camera3DTop.gameObject.activeSelf);
            box.Close();
        }
        finally
        {
            BelraVex.BelraVexRoot.Reset();
        }
    }

    [Fact]
    public void BindViewsButtonsTappedBeforeTheInvitersInfoCameDoNothing()
    {
        using (HostScope host = new HostScope())
        {
            host.Game.GameRun.HostPlayer = new UEHostPlayer(null);
            HostScope.Register<DlgGeneralizeBind>();
            DlgGeneralizeBind bind = UIManager.Instance.OpenDialog<DlgGeneralizeBind>(false);
            try
            {
                // An inviter's code bound: the bound view shows at once, before the spread info comes
                // (or with the info of a failed bind), and its buttons have no inviter to act on.
                bind.CodeInput.value = "20004";
                bind.GetAwardBtn.SimulateClick();
                Assert.True(bind.GotAwardRoot.activeSelf);
                bind.ViewBtn.SimulateClick();
                bind.ChatBtn.SimulateClick();
                bind.FriendBtn.SimulateClick();
                bind.TeamBtn.SimulateClick();
            }
            finally
            {
                bind.Close();
            }
        }
    }

    [Fact]
    public void OpenDialogRefusesDialogOfAnotherStage()
    {
        // The stage table alone, as UIConfig.Register fills it for these two dialogs.
        UIStage.InitUIStage();
        UIStage.Register(UIStage.UIStageType.Game, "DlgMain");
        UIStage.Register(UIStage.UIStageType.Login, "DlgLogin");

        UIManager.Instance.ChangeStage(UIStage.UIStageType.Login);

        // A Game dialog is refused while the Login stage is pending: nothing is created or kept.
        Assert.Null(UIManager.Instance.OpenDialog("DlgMain"));
        Assert.DoesNotContain("DlgMain", UIManager.Instance.GetAllExistDialogNames(false));

        // A Login dialog gets past the rule and is looked up (it has no prefab here, so none
        // opens, but the manager records the attempt).
        UIManager.Instance.OpenDialog("DlgLogin");
        Assert.Contains("DlgLogin", UIManager.Instance.GetAllExistDialogNames(false));
    }
}
