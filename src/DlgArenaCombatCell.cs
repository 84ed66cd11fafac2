/*
 * Fills one row of the arena combat log from a ladder event. Init first calls ResetUI to hide
 * every optional marker and blank every text. It then shows only the background, result, role and
 * rank-direction markers that the event calls for. Rows are recycled by the scroll view, so the
 * reset is what stops a marker from an earlier event appearing on a new one. A null event leaves
 * the row blank.
 */
using System;
using LANRAREL;
using LANRAREL.Rpcdata;
using UnityEngine;

public class DlgArenaCombatCell : DlgScrollCell
{
    public GameObject _bg1;
    public GameObject _bg2;

    public GameObject _winLabel;
    public GameObject _loseLabel;

    public GameObject _attackerLabel;
    public GameObject _defenderLabel;

    public GameObject _upSprite;
    public GameObject _downSprite;
    public UILabel _rankChange;

    public UISprite _profSp;
    public UILabel _enemyName;
    public UILabel _enemyLv;
    public UILabel _enemyFightPower;
    public UILabel _combatTime;

    public void Init(PlayerPvpLadderEvent data, int index)
    {
        // Index is set before the null check, so even an empty row keeps its position.
        Index = index;
        ResetUI();

        if (data == null)
            return;

        // Even rows show the first background and odd rows the second, which gives alternating
        // stripes.
        if (index % 2 == 0)
        {
            if (_bg1 != null)
                _bg1.SetActive(true);
        }
        else
        {
            if (_bg2 != null)
                _bg2.SetActive(true);
        }

        //Win or Lose
        if (data.iswin > 0)
        {
            if (_winLabel != null)
                _winLabel.SetActive(true);
        }
        else
        {
            if (_loseLabel != null)
                _loseLabel.SetActive(true);
        }

        //IsAttcker
        if (data.isattacker > 0)
        {
            if (_attackerLabel != null)
                _attackerLabel.SetActive(true);
        }
        else
        {
            if (_defenderLabel != null)
                _defenderLabel.SetActive(true);
        }

        //Rank change
        int changeRank = data.oldrank - data.newrank;
        // changeRank is the old rank minus the new rank. Moving from 10 to 4 gives 6, which shows
        // the up sprite with 6. Moving from 4 to 10 gives -6, which shows the down sprite with the
        // value negated back to 6. An unchanged rank gives 0 and falls into the up branch.
        if (changeRank < 0)
        {
            if (_downSprite != null)
                _downSprite.SetActive(true);

            if (_rankChange != null)
                _rankChange.text = (-changeRank).ToString();
        }
        else
        {
            if (_upSprite != null)
                _upSprite.SetActive(true);

            if (_rankChange != null)
                _rankChange.text = changeRank.ToString();
        }

        // NPC opponents take their name from the monster config keyed by the target id, while
        // players carry their name as marshalled bytes in the event. If the config lookup finds
        // nothing, the name stays empty from ResetUI.
        if (UENetDef.IsNPCID(data.target_id))
        {
            DATA_TYPE dataType = DATA_TYPE.DT_INVALID;
            MONSTER_CONFIG moConfig = UEGlobal.GetDataMan().GetData((uint)data.target_id, ID_SPACE.ID_SPACE_CONFIG, out dataType) as MONSTER_CONFIG;
            if (moConfig != null)
            {
                _enemyName.text = moConfig.name;
            }
        }
        else
        {
            if (_enemyName != null)
                _enemyName.text = UEDataUtil.UnmarshalString(data.target_name);
        }

        //Pro
        if (_profSp != null)
        {
            _profSp.spriteName = UEPlayerUtil.GetProfIcon(data.prof);
            // ResetUI sets the alpha to zero, so the class icon becomes visible only once a sprite
            // has been assigned here.
            _profSp.alpha = 1.0f;
        }

        //Lv
        if (_enemyLv != null)
            _enemyLv.text = data.level.ToString();

        //FightPower
        if (_enemyFightPower != null)
            _enemyFightPower.text = data.fight_value.ToString();

        //CombatTime
        if (_combatTime != null)
            _combatTime.text = GetTimeStr(UEGlobal.GetGame().GetServGMTTime() - (int)data.timestamp);
    }

    /// <summary>
    /// Turns elapsed seconds into the largest whole unit: 200000 gives 2 days, 7200 gives 2 hours
    /// and 150 gives 2 minutes. Anything under 60 gives the less-than-a-minute text, and so does a
    /// negative difference when the event timestamp is ahead of the server time. The caller passes
    /// server GMT time minus the event timestamp.
    /// </summary>
    private string GetTimeStr(int diffTime)
    {
        int day = diffTime / 86400;
        if (day > 0)
        {
            return string.Format(UEGlobal.GetString("ARENA_OFFLINE_COMBAT_LOG_TIME_DAY"), day.ToString());
        }
        else
        {
            int hour = diffTime / 3600;
            if (hour > 0)
            {
                return string.Format(UEGlobal.GetString("ARENA_OFFLINE_COMBAT_LOG_TIME_HOUR"), hour.ToString());
            }
            else
            {
                int minute = diffTime / 60;
                if (minute > 0)
                {
                    return string.Format(UEGlobal.GetString("ARENA_OFFLINE_COMBAT_LOG_TIME_MINUTE"), minute.ToString());
                }
                else
                {
                    return UEGlobal.GetString("ARENA_OFFLINE_COMBAT_LOG_TIME_LESS_MINUTE");
                }
            }
        }
    }

    /// <summary>
    /// Returns every widget that Init may touch to its hidden or empty state. A widget added to
    /// Init needs a matching reset here, or its value carries over between recycled rows.
    /// </summary>
    private void ResetUI()
    {
        if (_bg1 != null)
            _bg1.SetActive(false);

        if (_bg2 != null)
            _bg2.SetActive(false);

        if (_winLabel != null)
            _winLabel.SetActive(false);

        if (_loseLabel != null)
            _loseLabel.SetActive(false);

        if (_attackerLabel != null)
            _attackerLabel.SetActive(false);

        if (_defenderLabel != null)
            _defenderLabel.SetActive(false);

        if (_upSprite != null)
            _upSprite.SetActive(false);

        if (_downSprite != null)
            _downSprite.SetActive(false);

        if (_rankChange != null)
            _rankChange.text = string.Empty;

        if (_profSp != null)
            _profSp.alpha = 0.0f;

        if (_enemyName != null)
            _enemyName.text = string.Empty;

        if (_enemyLv != null)
            _enemyLv.text = string.Empty;

        if (_enemyFightPower != null)
            _enemyFightPower.text = string.Empty;

        if (_combatTime != null)
            _combatTime.text = string.Empty;
    }
}
