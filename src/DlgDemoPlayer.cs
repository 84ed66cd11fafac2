/*
 * Previews a player character. Readiness and the game object come from a UEDemoPlayer instead of
 * the base entity. The model counts as loaded once equips exist, the attachment is ready whenever
 * the first equip is non-zero, and the entity and skin resources are ready. Caching on close
 * re-parents the player under the demo player manager's object.
 */
using UnityEngine;

public class DlgDemoPlayer : DlgDemoObject
{
    protected UEDemoPlayer mDemoPlayer;

    protected override bool IsObjectLoaded()
    {
        if (mDemoPlayer == null)
            return false;

        // A null or empty Equips array keeps the preview waiting.
        if (mDemoPlayer.Equips == null || mDemoPlayer.Equips.Length <= 0)
            return false;

        // When the first equip is 0, the attachment check is skipped.
        if (mDemoPlayer.Equips[0] != 0 && !mDemoPlayer.IsResReady(BelraVex.UEMODEL_TYPE.ATTACH))
            return false;

        return mDemoPlayer.IsResReady(BelraVex.UEMODEL_TYPE.ENTITY)
            && mDemoPlayer.IsResReady(BelraVex.UEMODEL_TYPE.SKIN);
    }

    protected override void PlayDefaultAction()
    {
        base.PlayDefaultAction();
        if (mDemoPlayer != null)
        {
            // The stand action is played with restart, so it begins from its start on each enable.
            mDemoPlayer.PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_STAND, false, true, 0, 1f);

        }
    }

    protected override void OnCacheEntity()
    {
        if (mDemoPlayer != null && UEGlobal.GetDemoPlayerMan() != null && UEGlobal.GetDemoPlayerMan().ManObj != null)
        {
            // Re-parenting happens only when the manager and its object exist.
            mDemoPlayer.SetParent(UEGlobal.GetDemoPlayerMan().ManObj.transform);
        }
    }

    protected override GameObject GetGameObject()
    {
        if (mDemoPlayer != null && mDemoPlayer.ObjTransform != null)
        {
            return mDemoPlayer.ObjTransform.gameObject;
        }
        return null;
    }
}
