/*
 * Shows one NPC model in a dialog view port. LoadDemoNpc turns a model ID into a resource path and
 * keeps the current actor if its path already matches. Otherwise it releases the old actor,
 * creates a hidden one, starts loading it and hands it to the base Init, whose Tick makes it
 * visible once it is loaded. The default action plays when resources load and again, restarted,
 * each time the view is enabled.
 */
using UnityEngine;

public class DlgDemoNPC : DlgDemoObject
{
    protected UENPCDef.NPC_ACTION mDefaultAction = UENPCDef.NPC_ACTION.ACT_FIGHT_STAND;

    protected override bool IsObjectLoaded()
    {
        return mEntity != null && mEntity.IsLoaded();
    }

    public void LoadDemoNpc(uint modePath)
    {
        if (mEntity != null)
        {
            // The same path keeps the existing actor, with no reload and no replay.
            if (mEntity.PathName == UEGlobal.GetDataMan().GetPathByID(modePath))
            {
                return;
            }
            Release();
        }

        mEntity = BelraVex.BelraVexRoot.Scene.AddActor("DlgDemoNpc");
        // OnServantLoaded plays mDefaultAction once resources have loaded.
        mEntity.OnLoadResource = OnServantLoaded;
        mEntity.PathName = UEGlobal.GetDataMan().GetPathByID(modePath);
        mEntity.Load();
        // The actor stays hidden until the base Tick sees IsObjectLoaded return true and places
        // it.
        mEntity.Visible = false;

        Init(mEntity);
    }

    protected virtual void OnServantLoaded(BelraVex.UEEntityMessageParam obj)
    {
        this.PlayAction(this.mDefaultAction);
    }

    /// <summary>
    /// This only stores the action; it takes effect on the next load or enable.
    /// </summary>
    public void SetDefaultAction(UENPCDef.NPC_ACTION action)
    {
        this.mDefaultAction = action;
    }

    private void PlayAction(UENPCDef.NPC_ACTION act, bool queue = false, bool restart = false, float clipsec = 0f, float speedratio = 1f)
    {
        if (this.mEntity == null) return;
        // An action with no mapped name returns empty, and nothing is played.
        string action = UEGlobal.GetActionNames().GetNPCActionName(act);
        if (!string.IsNullOrEmpty(action))
        {
            // Without restart, a clip that is already playing only has its speed reset.
            if (!restart && this.mEntity.IsActionPlaying(action))
            {
                this.mEntity.ResetActionAnimSpeed(action, speedratio);
            }
            else
            {
                BelraVex.UEActionParam param = new BelraVex.UEActionParam(action);
                param.playTime = 0;
                param.restart = restart;
                param.clipTime = clipsec;
                param.playSpeed = speedratio;
                UEObjectUtil.EntityPlayQueueAction(this.mEntity, param, queue);
            }
        }
    }

    protected override void PlayDefaultAction()
    {
        base.PlayDefaultAction();
        // restart is true here, so the default clip starts from its beginning even if it is
        // already playing.
        this.PlayAction(this.mDefaultAction, false, true, 0f, 1f);
    }
}
