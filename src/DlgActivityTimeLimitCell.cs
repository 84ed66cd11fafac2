/*
 * Displays one time-limited task: its name, description, opening level, a background picture
 * loaded by path, and either action buttons or a status label chosen by the host task state. Init
 * must run before any click, since both buttons act on the stored task id. The picture arrives
 * through a callback; the texture is then applied and greyed if the task cannot be taken or needs
 * a higher level than the player has. OnDestroy clears the texture and releases the asset with the
 * same path and callback used to load it.
 */
using UnityEngine;

public class DlgActivityTimeLimitCell : DlgGridCell
{
    public UILabel NameLabel;

    public UILabel DesLabel;

    public UnityEngine.GameObject BtnRoot;
    public DlgButton ChackBtn;

    public DlgButton GetPrizeBtn;

    public UnityEngine.GameObject StateRoot;
    public UILabel DoneLabel;

    public UILabel DoingLabel;

    public UITexture BackTexture;

    public UILabel OpenLvLabel;

    private uint mTaskID;
    private string mPath;
    private uint mOpenLv;

    public void Init(int index, uint taskID, string path, uint openLv)
    {
        mTaskID = taskID;
        mPath = path;
        mOpenLv = openLv;

        if (ChackBtn != null)
        {
            ChackBtn.SetOnClickCallback(OnClickChack);
        }

        if (GetPrizeBtn != null)
        {
            GetPrizeBtn.SetOnClickCallback(OnClickGetAward);
        }

        if (OpenLvLabel != null)
        {
            // Shows the level on two lines, so 15 becomes "Lv" above "15".
            OpenLvLabel.text = string.Format("Lv\n{0}", openLv);
        }

        UEPlayer hostPlayer = UEGlobal.GetHostPlayer();
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        UEHostTask hostTaskMan = UEGlobal.GetHostTaskMan();

        // Button callbacks and the level label are set before this check. Labels, picture and
        // state display need all three managers and the template to exist.
        if (hostTaskMan == null || taskMan == null || hostPlayer == null)
        {
            return;
        }

        UETaskDef.UETask task = UEGlobal.GetTaskMan().GetTaskTempByID(taskID);

        if (task == null)
        {
            return;
        }

        if (NameLabel != null)
        {
            NameLabel.text = taskMan.GetTaskNameStringByID(task.taskName, taskID);
        }

        if (DesLabel != null)
        {
            DesLabel.text = taskMan.GetTaskDesStringByID(task.taskDesc, taskID);
        }

        if (BackTexture != null)
        {
            UEGlobal.GetUIAsset(path, OnTextureLoaded);
        }

        UEHostTask.TaskState taskState = hostTaskMan.GetTaskState(taskID);

        UETaskDef.UETask taskTmp = taskMan.GetTaskTempByID(taskID);

        // Prize ready shows only the prize button, and acceptable or traceable shows only the
        // check button. Being traced shows the in-progress label. Completed with a nonzero maximum
        // finish count shows the done label, and anything else hides both roots.
        if (taskState == UEHostTask.TaskState.OnSelf_CanGetPrize)
        {
            StateRoot.SetActive(false);
            BtnRoot.SetActive(true);
            GetPrizeBtn.gameObject.SetActive(true);
            ChackBtn.gameObject.SetActive(false);
        }
        else if (taskState == UEHostTask.TaskState.NotSelf_Acceptable || taskState == UEHostTask.TaskState.OnSelf_CannotGetPrize_CanTracing)
        {
            StateRoot.SetActive(false);
            BtnRoot.SetActive(true);
            GetPrizeBtn.gameObject.SetActive(false);
            ChackBtn.gameObject.SetActive(true);
        }
        else if (taskState == UEHostTask.TaskState.OnSelf_CannotGetPrize_Tracing)
        {
            StateRoot.SetActive(true);
            BtnRoot.SetActive(false);
            DoneLabel.gameObject.SetActive(false);
            DoingLabel.gameObject.SetActive(true);
        }
        else if (taskState == UEHostTask.TaskState.NotOnSelf_Unacceptable_Completed && taskTmp.maxFinishCount != 0)        // Completed && cyclable times > 0
        {
            StateRoot.SetActive(true);
            BtnRoot.SetActive(false);
            DoneLabel.gameObject.SetActive(true);
            DoingLabel.gameObject.SetActive(false);
        }
        else
        {
            StateRoot.SetActive(false);
            BtnRoot.SetActive(false);
            DoneLabel.gameObject.SetActive(false);
            DoingLabel.gameObject.SetActive(false);
        }
    }

    public void OnClickChack()
    {
        UEHostTask.TrackTask(mTaskID);
    }

    public void OnClickGetAward()
    {
        // Claims the prize with notify code 1, then closes all panels if the time-limit dialog is
        // open.
        UEC2SCmd.UEGSC2STaskNotify(1, mTaskID);
        DlgActivityTimeLimit dlg = UEGlobal.GetUIMan().GetDialog<DlgActivityTimeLimit>();

        if(dlg != null)
        {
            DlgPanel.CloseAll();
        }
    }

    private void OnTextureLoaded(string str, object obj)
    {
        // A failed load leaves the current texture in place.
        if (obj == null)
        {
            return;
        }

        UEPlayer hostPlayer = UEGlobal.GetHostPlayer();

        if (BackTexture != null && hostPlayer != null)
        {
            BackTexture.mainTexture = obj as Texture;
            UEHostTask hostTaskMan = UEGlobal.GetHostTaskMan();

            if (hostTaskMan == null)
            {
                return;
            }

            UEHostTask.TaskState taskState = hostTaskMan.GetTaskState(mTaskID);

            // Grey marks tasks that cannot be taken, whether completed or not, and tasks above the
            // player's level, such as level 20 needed at player level 18.
            if (taskState == UEHostTask.TaskState.NotOnSelf_Unacceptable_NotCompleted ||
                   taskState == UEHostTask.TaskState.NotOnSelf_Unacceptable_Completed || hostPlayer.Level < mOpenLv)
            {
                BackTexture.SetGray(true);
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (BackTexture != null)
        {
            BackTexture.mainTexture = null;
            // Release uses the stored path and the same callback that was passed at load time.
            UEUITools.ReleaseAsset(mPath, OnTextureLoaded, true);
        }
    }
}
