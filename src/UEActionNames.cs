/*
 * Turns player, NPC and matter action enums into action name strings read from the action-name XML
 * config, and translates actions between the player, NPC and mount enum sets. LoadActionIDMaps
 * must run first: it fetches the config into mConf and rebuilds the four translation dictionaries.
 * Until then every name lookup returns null and every translation returns ACT_INVALID.
 * GetPlayerActionName chains the pieces: it may collapse the action through the bind map, looks up
 * the base name, then wraps it in a hug, hugged or riding format string from the same config. The
 * special-move helpers are plain switches that need no loaded state.
 */
using System.Collections.Generic;
using UnityEngine;

public class UEActionNames
{
    /// <summary>
    /// Set only by LoadActionIDMaps, and set to null there if loading fails. Its dictionaries are
    /// keyed by the int value of each enum, so every lookup below casts the enum to int first.
    /// </summary>
    private UEActionNameConf mConf;
    /// <summary>
    /// Player action to the NPC action used when a player action is played on an NPC body.
    /// Directional fight runs keep their direction here, unlike in the mount table.
    /// </summary>
    private Dictionary<UEPlayerDef.PLAYER_ACTION, UENPCDef.NPC_ACTION> mDictPlayer2NPCAct = new Dictionary<UEPlayerDef.PLAYER_ACTION, UENPCDef.NPC_ACTION>();
    /// <summary>
    /// Player action to the action the mount plays while ridden. Every fight, dying and float run
    /// collapses to ACT_RUN, and ride-up, exit-run and parade entries are added.
    /// </summary>
    private Dictionary<UEPlayerDef.PLAYER_ACTION, UENPCDef.NPC_ACTION> mDictPlayer2MountAct = new Dictionary<UEPlayerDef.PLAYER_ACTION, UENPCDef.NPC_ACTION>();
    /// <summary>
    /// Reverse direction, NPC action to player action. It is built by hand and is not the inverse
    /// of the player-to-NPC table: for example, NPC ACT_BORN maps to player ACT_REVIVE.
    /// </summary>
    private Dictionary<UENPCDef.NPC_ACTION, UEPlayerDef.PLAYER_ACTION> mDictNPC2PlayerAct = new Dictionary<UENPCDef.NPC_ACTION, UEPlayerDef.PLAYER_ACTION>();
    /// <summary>
    /// Collapses a player action to ACT_STAND or ACT_RUN while the player is bound to another unit.
    /// Used only by GetPlayerActionName.
    /// </summary>
    private Dictionary<UEPlayerDef.PLAYER_ACTION, UEPlayerDef.PLAYER_ACTION> mDictPlayerBindActMap = new Dictionary<UEPlayerDef.PLAYER_ACTION, UEPlayerDef.PLAYER_ACTION>();

    /// <summary>
    /// Returns string.Empty, not null, when no base name is found. Riding only matters when bind is
    /// neither BIND_HUG nor BIND_HUGGED, because those two branches come first.
    /// </summary>
    public string GetPlayerActionName(UEPlayerDef.PLAYER_ACTION act, bool riding = false, UEPlayerDef.BIND_MODE bind = UEPlayerDef.BIND_MODE.BIND_NOTHING)
    {
        string retName = string.Empty;

        // Any bind mode except BIND_NOTHING and BIND_HUGGED_DETEACH collapses the action first.
        // Example: bind BIND_HUG with ACT_FIGHT_RUN_F becomes ACT_RUN. An action missing from the
        // bind map becomes ACT_INVALID, and the name lookup below then uses that value as its key.
        if (bind != UEPlayerDef.BIND_MODE.BIND_NOTHING && bind != UEPlayerDef.BIND_MODE.BIND_HUGGED_DETEACH)
            act = GetPlayerBindMapAction(act);
        string sAct = GetPlayerNormalActName(act);
        // Covers both a missing config and a missing entry, since the lookup returns null in
        // either case.
        if (string.IsNullOrEmpty(sAct))
            return retName;
        retName = sAct;
        if (bind == UEPlayerDef.BIND_MODE.BIND_HUG)
        {
            // The base name fills the {0} slot of the configured format. The format entry has to
            // exist in the config, because string.Format throws ArgumentNullException on a null
            // format.
            retName = string.Format(GetActFormat(UEPlayerDef.ACTION_FORMAT.ACTFORMAT_HUG_ATTACH), sAct);
        }
        else if (bind == UEPlayerDef.BIND_MODE.BIND_HUGGED)
        {
            retName = string.Format(GetActFormat(UEPlayerDef.ACTION_FORMAT.ACTFORMAT_HUGGED_ATTACH), sAct);
        }
        else if (riding == true)
        {
            // Bind modes other than HUG and HUGGED, such as a remapped bind mode or
            // BIND_HUGGED_DETEACH, still reach this branch. They get the riding suffix only when
            // riding is true, and otherwise return the plain name.
            retName = string.Format(GetActFormat(UEPlayerDef.ACTION_FORMAT.ACTFORMAT_RIDING_SUFFIX), sAct);
        }
        return retName;
    }

    /// <summary>
    /// No bind or riding handling for NPCs. The result is null when the config is not loaded or the
    /// action has no entry.
    /// </summary>
    public string GetNPCActionName(UENPCDef.NPC_ACTION act)
    {
        return GetNPCNormalActName(act);
    }

    public string GetMatterActionName(UEMatterDef.MATTER_ACTION act)
    {
        return GetMatterNormalActName(act);
    }

    /// <summary>
    /// If the name contains the configured NPC normal-attack name anywhere, the whole string is
    /// replaced by that name plus a random digit. Contains is an ordinal, case-sensitive match. Any
    /// other string is left untouched. The result is true in every case.
    /// </summary>
    public bool MapNPCSkillActName(ref string strAct)
    {
        // If the config is not loaded, or has no normal-attack entry, the argument to Contains is
        // null and Contains throws ArgumentNullException. A null strAct throws
        // NullReferenceException.
        if (strAct.Contains(GetNPCNormalActName(UENPCDef.NPC_ACTION.ACT_NORMAL_ATK)))
        {
            strAct = GetNPCNormalActName(UENPCDef.NPC_ACTION.ACT_NORMAL_ATK);
            // The int overload of Unity's Random.Range excludes its upper bound, so only "1" or
            // "2" is appended.
            strAct += Random.Range(1, 3).ToString();
        }

        return true;
    }

    /// <summary>
    /// All five name getters share one pattern: null before LoadActionIDMaps succeeds, null for an
    /// absent key, otherwise the configured string.
    /// </summary>
    public string GetPlayerNormalActName(UEPlayerDef.PLAYER_ACTION act)
    {
        string strRet;
        if (mConf == null)
            return null;
        if (mConf.DictPlayerNormalAct.TryGetValue((int)act, out strRet))
            return strRet;
        return null;
    }

    public string GetNPCNormalActName(UENPCDef.NPC_ACTION act)
    {
        string strRet;
        if (mConf == null)
            return null;
        if (mConf.DictNPCNormalAct.TryGetValue((int)act, out strRet))
            return strRet;
        return null;
    }

    public string GetMatterNormalActName(UEMatterDef.MATTER_ACTION act)
    {
        string strRet;
        if (mConf == null)
            return null;
        if (mConf.DictMatterNormalAct.TryGetValue((int)act, out strRet))
            return strRet;
        return null;
    }

    /// <summary>
    /// Returns the composite format strings that GetPlayerActionName passes to string.Format, keyed
    /// by ACTION_FORMAT.
    /// </summary>
    public string GetActFormat(UEPlayerDef.ACTION_FORMAT act)
    {
        string strRet;
        if (mConf == null)
            return null;
        if (mConf.DictActFormat.TryGetValue((int)act, out strRet))
            return strRet;
        return null;
    }

    /// <summary>
    /// Wing actions have their own table in the config, separate from the player table.
    /// </summary>
    public string GetWingAct(UEPlayerDef.WING_ACTION act)
    {
        string strRet;
        if (mConf == null)
            return null;
        if (mConf.DictWingAct.TryGetValue((int)act, out strRet))
            return strRet;
        return null;
    }


    /// <summary>
    /// ACT_INVALID is the fallback both before LoadActionIDMaps has run and for any player action
    /// with no NPC equivalent, such as ACT_EXIT_RUN.
    /// </summary>
    public UENPCDef.NPC_ACTION GetPlayerToNPCAtcion(UEPlayerDef.PLAYER_ACTION playeract)
    {
        UENPCDef.NPC_ACTION retAct;
        if (mDictPlayer2NPCAct.TryGetValue(playeract, out retAct))
            return retAct;
        return UENPCDef.NPC_ACTION.ACT_INVALID;
    }

    /// <summary>
    /// Same pattern as the NPC translation but against the mount table. ACT_WOUNDED or ACT_DIE
    /// yields ACT_INVALID, because the mount table has no entry for them.
    /// </summary>
    public UENPCDef.NPC_ACTION GetPlayerToMountAtcion(UEPlayerDef.PLAYER_ACTION playeract)
    {
        UENPCDef.NPC_ACTION retAct;
        if (mDictPlayer2MountAct.TryGetValue(playeract, out retAct))
            return retAct;
        return UENPCDef.NPC_ACTION.ACT_INVALID;
    }

    /// <summary>
    /// NPC sit-fly and parade actions have no entry in the reverse table, so they come back as
    /// ACT_INVALID.
    /// </summary>
    public UEPlayerDef.PLAYER_ACTION GetNPCToPlayerAction(UENPCDef.NPC_ACTION npcact)
    {
        UEPlayerDef.PLAYER_ACTION retAct;
        if (mDictNPC2PlayerAct.TryGetValue(npcact, out retAct))
            return retAct;
        return UEPlayerDef.PLAYER_ACTION.ACT_INVALID;
    }

    /// <summary>
    /// Any action outside the stand and run groups, for example a jump, returns ACT_INVALID rather
    /// than the input action.
    /// </summary>
    public UEPlayerDef.PLAYER_ACTION GetPlayerBindMapAction(UEPlayerDef.PLAYER_ACTION act)
    {
        UEPlayerDef.PLAYER_ACTION retAct;
        if (mDictPlayerBindActMap.TryGetValue(act, out retAct))
            return retAct;
        return UEPlayerDef.PLAYER_ACTION.ACT_INVALID;
    }

    /// <summary>
    /// True for the two idle variants, ACT_BORN and ACT_STAND. Every other NPC action, including
    /// ACT_FIGHT_STAND, returns false.
    /// </summary>
    private bool IsNPCStandAction(UENPCDef.NPC_ACTION act)
    {
        switch (act)
        {
            case UENPCDef.NPC_ACTION.ACT_IDLE1:
            case UENPCDef.NPC_ACTION.ACT_IDLE2:
            case UENPCDef.NPC_ACTION.ACT_BORN:
            case UENPCDef.NPC_ACTION.ACT_STAND:
                return true;
        }
        return false;
    }

    /// <summary>
    /// One-to-one translation of the thirteen path-move special moves into the player action with
    /// the matching suffix. Parade moves and any other value fall through to ACT_INVALID.
    /// GetParadeAction handles the two parade moves.
    /// </summary>
    public UEPlayerDef.PLAYER_ACTION GetSpecialPathMoveAction(BelraVex.SPECIAL_MOVE spmove)
    {
        UEPlayerDef.PLAYER_ACTION retAct = UEPlayerDef.PLAYER_ACTION.ACT_INVALID;
        switch (spmove)
        {
            case BelraVex.SPECIAL_MOVE.SPECIAL_PM_GROUND_START:
                retAct = UEPlayerDef.PLAYER_ACTION.ACT_PM_GROUND_START;
                break;
            case BelraVex.SPECIAL_MOVE.SPECIAL_PM_GROUND_LOOP:
                retAct = UEPlayerDef.PLAYER_ACTION.ACT_PM_GROUND_LOOP;
                break;
            case BelraVex.SPECIAL_MOVE.SPECIAL_PM_GROUND_END:
                retAct = UEPlayerDef.PLAYER_ACTION.ACT_PM_GROUND_END;
                break;
            case BelraVex.SPECIAL_MOVE.SPECIAL_PM_FLY_START:
                retAct = UEPlayerDef.PLAYER_ACTION.ACT_PM_FLY_START;
                break;
            case BelraVex.SPECIAL_MOVE.SPECIAL_PM_FLY_LOOP:
                retAct = UEPlayerDef.PLAYER_ACTION.ACT_PM_FLY_LOOP;
                break;
            case BelraVex.SPECIAL_MOVE.SPECIAL_PM_FLY_ACCELERATE:
                retAct = UEPlayerDef.PLAYER_ACTION.ACT_PM_FLY_ACCELERATE;
                break;
            case BelraVex.SPECIAL_MOVE.SPECIAL_PM_FLY_GLIDE:
                retAct = UEPlayerDef.PLAYER_ACTION.ACT_PM_FLY_GLIDE;
                break;
            case BelraVex.SPECIAL_MOVE.SPECIAL_PM_FLY_END:
                retAct = UEPlayerDef.PLAYER_ACTION.ACT_PM_FLY_END;
                break;
            case BelraVex.SPECIAL_MOVE.SPECIAL_PM_SITFLY_START:
                retAct = UEPlayerDef.PLAYER_ACTION.ACT_PM_SITFLY_START;
                break;
            case BelraVex.SPECIAL_MOVE.SPECIAL_PM_SITFLY_LOOP:
                retAct = UEPlayerDef.PLAYER_ACTION.ACT_PM_SITFLY_LOOP;
                break;
            case BelraVex.SPECIAL_MOVE.SPECIAL_PM_SITFLY_ACCELERATE:
                retAct = UEPlayerDef.PLAYER_ACTION.ACT_PM_SITFLY_ACCELERATE;
                break;
            case BelraVex.SPECIAL_MOVE.SPECIAL_PM_SITFLY_GLIDE:
                retAct = UEPlayerDef.PLAYER_ACTION.ACT_PM_SITFLY_GLIDE;
                break;
            case BelraVex.SPECIAL_MOVE.SPECIAL_PM_SITFLY_END:
                retAct = UEPlayerDef.PLAYER_ACTION.ACT_PM_SITFLY_END;
                break;
            default:
                break;
        }
        return retAct;
    }

    /// <summary>
    /// Only SPECIAL_PARADE_BEGIN and SPECIAL_PARADE_END translate. Every path-move value yields
    /// ACT_INVALID, so callers choose which helper fits the move.
    /// </summary>
    public UEPlayerDef.PLAYER_ACTION GetParadeAction(BelraVex.SPECIAL_MOVE spmove)
    {
        UEPlayerDef.PLAYER_ACTION retAct = UEPlayerDef.PLAYER_ACTION.ACT_INVALID;
        switch (spmove)
        {
            case BelraVex.SPECIAL_MOVE.SPECIAL_PARADE_BEGIN:
                retAct = UEPlayerDef.PLAYER_ACTION.ACT_PARADE_START;
                break;
            case BelraVex.SPECIAL_MOVE.SPECIAL_PARADE_END:
                retAct = UEPlayerDef.PLAYER_ACTION.ACT_PARADE_END;
                break;
            default:
                break;
        }
        return retAct;
    }

    /// <summary>
    /// Returns false and logs an error when the config is unavailable. That early return happens
    /// before any dictionary is cleared, so the tables keep whatever a previous call built, while
    /// mConf has already been set to null.
    /// </summary>
    public bool LoadActionIDMaps()
    {
        // mConf is overwritten on every call, so a later failed call also disables the name
        // lookups that an earlier load had enabled.
        mConf = UEGlobal.GetXmlConfigMan().GetConfig<UEActionNameConf>(UEXmlConfigMan.ConfigType.ActionName);
        if (mConf == null)
        {
            BelraVex.UELogMan.LogError("Load action name config error!!", BelraVex.LoggerFile.LF_DEFAULT);
            return false;
        }
        // Each table is cleared before it is filled, so calling this again rebuilds the tables
        // instead of adding to them.
        mDictPlayer2NPCAct.Clear();

        //player to npc
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_STAND] = UENPCDef.NPC_ACTION.ACT_STAND;
        // The table is filled through the indexer rather than Add. A key set twice, as
        // ACT_FLOAT_STAND and ACT_FLOAT_RUN are here, keeps its last value instead of throwing.
        // Both of those repeats assign the same value.
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_STAND] = UENPCDef.NPC_ACTION.ACT_FIGHT_STAND;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_STAND] = UENPCDef.NPC_ACTION.ACT_STAND;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_RUN] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_RUN] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_F] = UENPCDef.NPC_ACTION.ACT_FIGHT_RUN_F;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_B] = UENPCDef.NPC_ACTION.ACT_FIGHT_RUN_B;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_L] = UENPCDef.NPC_ACTION.ACT_FIGHT_RUN_L;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_R] = UENPCDef.NPC_ACTION.ACT_FIGHT_RUN_R;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_JUMP_START] = UENPCDef.NPC_ACTION.ACT_JUMP_START;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_JUMP_LOOP] = UENPCDef.NPC_ACTION.ACT_JUMP_LOOP;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_JUMP_LAND] = UENPCDef.NPC_ACTION.ACT_JUMP_LAND;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_WOUNDED] = UENPCDef.NPC_ACTION.ACT_WOUNDED;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_DIE] = UENPCDef.NPC_ACTION.ACT_DIE;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_BEAT_BACK] = UENPCDef.NPC_ACTION.ACT_BEAT_BACK;
        // Dying and floating run variants, directional or not, all fall back to the NPC's single
        // ACT_RUN. Only the plain fight runs keep their direction.
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_DYING_RUN] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_DYING_FIGHT_RUN_B] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_DYING_FIGHT_RUN_F] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_DYING_FIGHT_RUN_L] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_DYING_FIGHT_RUN_R] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_DYING_STAND] = UENPCDef.NPC_ACTION.ACT_STAND;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_RUN] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_B] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_F] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_L] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_R] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_STAND] = UENPCDef.NPC_ACTION.ACT_STAND;
        // Curing has no NPC counterpart of its own and plays as a plain stand.
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_CURING] = UENPCDef.NPC_ACTION.ACT_STAND;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_GROUND_START] = UENPCDef.NPC_ACTION.ACT_PM_GROUND_START;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_GROUND_LOOP] = UENPCDef.NPC_ACTION.ACT_PM_GROUND_LOOP;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_GROUND_END] = UENPCDef.NPC_ACTION.ACT_PM_GROUND_END;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_FLY_START] = UENPCDef.NPC_ACTION.ACT_PM_FLY_START;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_FLY_LOOP] = UENPCDef.NPC_ACTION.ACT_PM_FLY_LOOP;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_FLY_ACCELERATE] = UENPCDef.NPC_ACTION.ACT_PM_FLY_ACCELERATE;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_FLY_GLIDE] = UENPCDef.NPC_ACTION.ACT_PM_FLY_GLIDE;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_FLY_END] = UENPCDef.NPC_ACTION.ACT_PM_FLY_END;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_SITFLY_START] = UENPCDef.NPC_ACTION.ACT_PM_SITFLY_START;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_SITFLY_LOOP] = UENPCDef.NPC_ACTION.ACT_PM_SITFLY_LOOP;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_SITFLY_ACCELERATE] = UENPCDef.NPC_ACTION.ACT_PM_SITFLY_ACCELERATE;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_SITFLY_GLIDE] = UENPCDef.NPC_ACTION.ACT_PM_SITFLY_GLIDE;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_SITFLY_END] = UENPCDef.NPC_ACTION.ACT_PM_SITFLY_END;
        mDictPlayer2NPCAct[UEPlayerDef.PLAYER_ACTION.ACT_COMMON_RUN] = UENPCDef.NPC_ACTION.ACT_RUN;

        // Unlike the NPC table, this table has no entries for wounded, die, beat-back or curing,
        // so those player actions give ACT_INVALID for a mount.
        mDictPlayer2MountAct.Clear();
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_STAND] = UENPCDef.NPC_ACTION.ACT_STAND;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_STAND] = UENPCDef.NPC_ACTION.ACT_FIGHT_STAND;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_RUN] = UENPCDef.NPC_ACTION.ACT_RUN;
        // Directional fight runs collapse to ACT_RUN for the mount.
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_F] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_B] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_L] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_R] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_DYING_RUN] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_DYING_FIGHT_RUN_B] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_DYING_FIGHT_RUN_F] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_DYING_FIGHT_RUN_L] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_DYING_FIGHT_RUN_R] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_DYING_STAND] = UENPCDef.NPC_ACTION.ACT_STAND;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_RUN] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_B] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_F] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_L] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_R] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_STAND] = UENPCDef.NPC_ACTION.ACT_STAND;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_JUMP_START] = UENPCDef.NPC_ACTION.ACT_JUMP_START;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_JUMP_LOOP] = UENPCDef.NPC_ACTION.ACT_JUMP_LOOP;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_JUMP_LAND] = UENPCDef.NPC_ACTION.ACT_JUMP_LAND;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_GROUND_START] = UENPCDef.NPC_ACTION.ACT_PM_GROUND_START;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_GROUND_LOOP] = UENPCDef.NPC_ACTION.ACT_PM_GROUND_LOOP;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_GROUND_END] = UENPCDef.NPC_ACTION.ACT_PM_GROUND_END;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_FLY_START] = UENPCDef.NPC_ACTION.ACT_PM_FLY_START;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_FLY_LOOP] = UENPCDef.NPC_ACTION.ACT_PM_FLY_LOOP;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_FLY_ACCELERATE] = UENPCDef.NPC_ACTION.ACT_PM_FLY_ACCELERATE;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_FLY_GLIDE] = UENPCDef.NPC_ACTION.ACT_PM_FLY_GLIDE;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_FLY_END] = UENPCDef.NPC_ACTION.ACT_PM_FLY_END;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_SITFLY_START] = UENPCDef.NPC_ACTION.ACT_PM_SITFLY_START;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_SITFLY_LOOP] = UENPCDef.NPC_ACTION.ACT_PM_SITFLY_LOOP;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_SITFLY_ACCELERATE] = UENPCDef.NPC_ACTION.ACT_PM_SITFLY_ACCELERATE;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_SITFLY_GLIDE] = UENPCDef.NPC_ACTION.ACT_PM_SITFLY_GLIDE;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_PM_SITFLY_END] = UENPCDef.NPC_ACTION.ACT_PM_SITFLY_END;
        // These entries have no counterpart in the NPC table: exiting a run, riding up and the
        // parade start and end.
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_EXIT_RUN] = UENPCDef.NPC_ACTION.ACT_EXIT_RUN;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_RIDE_UP] = UENPCDef.NPC_ACTION.ACT_RIDE_UP;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_COMMON_RUN] = UENPCDef.NPC_ACTION.ACT_RUN;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_PARADE_START] = UENPCDef.NPC_ACTION.ACT_PARADE_START;
        mDictPlayer2MountAct[UEPlayerDef.PLAYER_ACTION.ACT_PARADE_END] = UENPCDef.NPC_ACTION.ACT_PARADE_END;

        // The reverse table leaves out every sit-fly action and parade action, and also the dying
        // and float variants.
        mDictNPC2PlayerAct.Clear();
        //npc to player
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_STAND] = UEPlayerDef.PLAYER_ACTION.ACT_STAND;
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_RUN] = UEPlayerDef.PLAYER_ACTION.ACT_RUN;
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_JUMP_START] = UEPlayerDef.PLAYER_ACTION.ACT_JUMP_START;
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_JUMP_LOOP] = UEPlayerDef.PLAYER_ACTION.ACT_JUMP_LOOP;
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_JUMP_LAND] = UEPlayerDef.PLAYER_ACTION.ACT_JUMP_LAND;
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_FIGHT_STAND] = UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_STAND;
        // Both idle variants map back to a plain player stand, so the round trip loses which idle
        // was playing.
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_IDLE1] = UEPlayerDef.PLAYER_ACTION.ACT_STAND;
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_IDLE2] = UEPlayerDef.PLAYER_ACTION.ACT_STAND;
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_WOUNDED] = UEPlayerDef.PLAYER_ACTION.ACT_WOUNDED;
        // A newly spawned NPC plays as the player's revive action.
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_BORN] = UEPlayerDef.PLAYER_ACTION.ACT_REVIVE;
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_DIE] = UEPlayerDef.PLAYER_ACTION.ACT_DIE;
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_FIGHT_RUN_F] = UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_F;
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_FIGHT_RUN_B] = UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_B;
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_FIGHT_RUN_L] = UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_L;
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_FIGHT_RUN_R] = UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_R;
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_BEAT_BACK] = UEPlayerDef.PLAYER_ACTION.ACT_BEAT_BACK;
        // Only the normal attack is mapped. Other NPC skill actions have no player equivalent
        // here.
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_NORMAL_ATK] = UEPlayerDef.PLAYER_ACTION.ACT_NORMAL_ATK;
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_PM_GROUND_START] = UEPlayerDef.PLAYER_ACTION.ACT_PM_GROUND_START;
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_PM_GROUND_LOOP] = UEPlayerDef.PLAYER_ACTION.ACT_PM_GROUND_LOOP;
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_PM_GROUND_END] = UEPlayerDef.PLAYER_ACTION.ACT_PM_GROUND_END;
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_PM_FLY_START] = UEPlayerDef.PLAYER_ACTION.ACT_PM_FLY_START;
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_PM_FLY_LOOP] = UEPlayerDef.PLAYER_ACTION.ACT_PM_FLY_LOOP;
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_PM_FLY_ACCELERATE] = UEPlayerDef.PLAYER_ACTION.ACT_PM_FLY_ACCELERATE;
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_PM_FLY_GLIDE] = UEPlayerDef.PLAYER_ACTION.ACT_PM_FLY_GLIDE;
        mDictNPC2PlayerAct[UENPCDef.NPC_ACTION.ACT_PM_FLY_END] = UEPlayerDef.PLAYER_ACTION.ACT_PM_FLY_END;

        // The bind table groups its keys into two results: every stand-like or fight-transition
        // action becomes ACT_STAND, and every run variant becomes ACT_RUN.
        mDictPlayerBindActMap.Clear();
        //player bindact mapping
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_STAND] = UEPlayerDef.PLAYER_ACTION.ACT_STAND;
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_STAND] = UEPlayerDef.PLAYER_ACTION.ACT_STAND;
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_DYING_STAND] = UEPlayerDef.PLAYER_ACTION.ACT_STAND;
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_STAND] = UEPlayerDef.PLAYER_ACTION.ACT_STAND;
        // Exiting a run and beginning or finishing a fight count as standing while bound.
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_EXIT_RUN] = UEPlayerDef.PLAYER_ACTION.ACT_STAND;
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_EXIT_FIGHT_RUN] = UEPlayerDef.PLAYER_ACTION.ACT_STAND;
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_BEGIN_FIGHT] = UEPlayerDef.PLAYER_ACTION.ACT_STAND;
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_FINISH_FIGHT] = UEPlayerDef.PLAYER_ACTION.ACT_STAND;
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_RUN] = UEPlayerDef.PLAYER_ACTION.ACT_RUN;
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_F] = UEPlayerDef.PLAYER_ACTION.ACT_RUN;
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_B] = UEPlayerDef.PLAYER_ACTION.ACT_RUN;
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_L] = UEPlayerDef.PLAYER_ACTION.ACT_RUN;
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_R] = UEPlayerDef.PLAYER_ACTION.ACT_RUN;
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_DYING_RUN] = UEPlayerDef.PLAYER_ACTION.ACT_RUN;
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_DYING_FIGHT_RUN_F] = UEPlayerDef.PLAYER_ACTION.ACT_RUN;
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_DYING_FIGHT_RUN_B] = UEPlayerDef.PLAYER_ACTION.ACT_RUN;
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_DYING_FIGHT_RUN_L] = UEPlayerDef.PLAYER_ACTION.ACT_RUN;
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_DYING_FIGHT_RUN_R] = UEPlayerDef.PLAYER_ACTION.ACT_RUN;
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_RUN] = UEPlayerDef.PLAYER_ACTION.ACT_RUN;
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_F] = UEPlayerDef.PLAYER_ACTION.ACT_RUN;
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_B] = UEPlayerDef.PLAYER_ACTION.ACT_RUN;
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_L] = UEPlayerDef.PLAYER_ACTION.ACT_RUN;
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_R] = UEPlayerDef.PLAYER_ACTION.ACT_RUN;
        // ACT_COMMON_RUN joins the run group, as it does in both NPC and mount tables.
        mDictPlayerBindActMap[UEPlayerDef.PLAYER_ACTION.ACT_COMMON_RUN] = UEPlayerDef.PLAYER_ACTION.ACT_RUN;
        // Returning true means only that the config was found; the tables themselves are fixed in
        // code.
        return true;
    }
}
