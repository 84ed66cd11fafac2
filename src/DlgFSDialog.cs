/*
 * Full-screen conversation panel: shows the speaker's name on the left or right plate, the line of
 * text, and the speakers' 3D models through the attached viewport. ShowDialog stores the current
 * TALK_PROC, whose id_talk the end button and OnClickDialog pass back to the dialog manager.
 */
using UnityEngine;


public class DlgFSDialog : DlgPanel
{
    public DlgFSViewPort viewPort;
    public UILabel content;
    public UILabel talkerNameLeft;
    public UILabel talkerNameRight;
    public UIPlayTween enter;
    public UIPlayTween[] tweenLeft;
    public UIPlayTween[] tweenRight;
    public DlgButton _endTalkBtn;
    TALK_PROC curDialogTemplate = null;

    public override void OnInit()
    {
        base.OnInit();
        // The enter tween plays once at init, before the first line is shown.
        enter.Play( true ,false);
        _endTalkBtn.SetOnClickCallback(EndTalkCallBack);
    }

    void EndTalkCallBack()
    {
        UEDialogMan mgr = UEGlobal.GetDialogMan();
        if (mgr != null && curDialogTemplate != null)
        {
            mgr.EndTalk(curDialogTemplate.id_talk);
        }
    }

    public void ShowDialog(TALK_PROC dialog,bool isFirst)
    {
        if (dialog == null)
        {
            return;
        }
        // Opening a line stops the host player's auto move and switches a running robot off.
        UEHostPlayer pHostPlayer = UEGlobal.GetHostPlayer();
        if (pHostPlayer != null)
        {
            if (pHostPlayer.IsAutoMoving())
            {
                pHostPlayer.FSM.StopAutoMove(true);
            }
        }
        UERobot robot = UEGlobal.GetRobot();
        if (robot != null)
        {
            if (robot.IsRunning())
            {
                robot.SetRun(false, UERobot.RobotSourceType.SOURCE_MANNUAL);
            }
        } 
        // Any direction other than LEFT uses the right plate.
        if (dialog.modelDir == TALK_PROC.ModelDirType.LEFT)
        {
            talkerNameLeft.transform.parent.gameObject.SetActive(true);
            talkerNameRight.transform.parent.gameObject.SetActive(false);
            talkerNameLeft.text = UIUtility.ParseText(UEGlobal.GetDataMan().GetTalkTextByID(dialog.text_name));
        }
        else
        {
            talkerNameLeft.transform.parent.gameObject.SetActive(false);
            talkerNameRight.transform.parent.gameObject.SetActive(true);
            talkerNameRight.text = UIUtility.ParseText(UEGlobal.GetDataMan().GetTalkTextByID(dialog.text_name));
        }
        content.text = UIUtility.ParseText(UEGlobal.GetDataMan().GetTalkTextByID(dialog.text));
        // On the first line, if the next line's speaker stands on the other side, that model is
        // loaded now so both sides are filled; it is loaded before the current one, so the later
        // LoadModel leaves the current speaker ungrayed and the other grayed.
        if (isFirst)
        {
            DATA_TYPE outType;
            TALK_PROC temp = UEGlobal.GetDataMan().GetData(dialog.nextDialogID, ID_SPACE.ID_SPACE_TALK, out outType) as TALK_PROC;
            if(temp!=null&&temp.modelDir!=dialog.modelDir)
            {
                viewPort.LoadModel(temp.modelID, temp.modelDir);
            }
        }
        viewPort.LoadModel(dialog.modelID, dialog.modelDir);
        curDialogTemplate = dialog;
    }

    void OnClickDialog()
    {
        UEDialogMan mgr = UEGlobal.GetDialogMan();
        if (mgr!=null && curDialogTemplate!=null)
        {
            mgr.ClickDialog(curDialogTemplate.id_talk);
        }
    }

    public override void OnHide()
    {
        base.OnHide();       
    }

    public override void OnClose()
    {
        base.OnClose();       
    }

    public override void OnShow()
    {
        base.OnShow();
        // Moves the panel to the top 2D UI camera layer each time it is shown.
        SetLayer(DlgCamLayer.UI_2D_Top);
    }
}
