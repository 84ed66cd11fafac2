/*
 * Confirmation panel for leaving the game: OK exits through UEGlobal.ExitGame and Cancel just
 * closes the panel, and OnInit wires each button only if it is assigned.
 */
using UnityEngine;

/// <summary>
/// 退出确认界面
/// </summary>
public class DlgQuitGame : DlgPanel 
{
    public DlgButton BtnOK;
    public DlgButton BtnCancel;

    public override void OnInit()
    {
        base.OnInit();
        if (BtnOK != null)
        {
            BtnOK.SetOnClickCallback(OnClickOK);
        }

        if (BtnCancel != null)
        {
            BtnCancel.SetOnClickCallback(OnClickCancel);
        }

    }

    private void OnClickOK()
    {
        UEGlobal.ExitGame();
    }

    private void OnClickCancel()
    {
        Close();
    }
}
