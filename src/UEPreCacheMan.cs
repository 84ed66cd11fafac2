/*
 * Gates game precaching behind two flags, UEScnPreCacheMan.NeedCache and
 * BelraVexRoot.LoadFromBundle; while either is false, these calls do nothing and IsSpecialMonster
 * returns false. Work is handed to one lazily created UEGamePreCacheMan, which GamePreCacheMan
 * builds on first access and ReleaseGamePreCache releases.
 */
using UnityEngine;
using BelraVex;

public class UEPreCacheMan
{
    /// <summary>
    /// Stays null until GamePreCacheMan is first read, so a release before that is a no-op.
    /// </summary>
    static UEGamePreCacheMan mGamePreCacheMan;

    public static void PreLoadHostPlayerEffect() {
        if (!UEScnPreCacheMan.NeedCache || !BelraVexRoot.LoadFromBundle) return;

        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null) {
            UELogMan.LogError("preload host player effect error : hostplayer is null!", LoggerFile.LF_DEFAULT);
            return;
        }

        if (hostPlayer.PlayerEntity == null) {
            UELogMan.LogError("preload host player effect error : hostplayer PlayerEntity is not loaded!", LoggerFile.LF_DEFAULT);
            return;
        }

        // Preloads the actions for the host's current branch at normal priority, kept for the
        // game's lifetime.
        hostPlayer.PlayerEntity.PreLoadActionByBranch(hostPlayer.Branch, BelraVex.LOADPRIORITY.NORMAL, BelraVex.ASSET_STAY_TYPE.GAME_LIFE);
    }

    public static void PreCacheInGame(GAME_PRECACHE_DEFINE define) {
        if (!UEScnPreCacheMan.NeedCache || !BelraVexRoot.LoadFromBundle)
            return;

        GamePreCacheMan.PreCache(define);
    }

    public static bool IsSpecialMonster(int tid) {
        if (!UEScnPreCacheMan.NeedCache || !BelraVexRoot.LoadFromBundle)
            return false;

        return GamePreCacheMan.IsMonsterInLst(tid);
    }

    public static UEGamePreCacheMan GamePreCacheMan {
        get {
            if (mGamePreCacheMan == null) {
                mGamePreCacheMan = new UEGamePreCacheMan();
            }
            return mGamePreCacheMan;
        }
    }

    public static void ReleaseGamePreCache() {
        if (mGamePreCacheMan == null)
            return;

        // Only calls Release; the field keeps the instance, so later precache calls reuse the same
        // object.
        mGamePreCacheMan.Release();
    }
}
