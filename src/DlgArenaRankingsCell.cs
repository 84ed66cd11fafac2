/*
 * Fills one arena leaderboard row from a TopItem. Init first calls ResetUI to blank every label
 * and hide the profession sprite, so a reused cell never keeps the previous row's values. It then
 * sets the row striping and the rank, and decodes the entry's extdata into a PvpLadderBrief, which
 * supplies gender, level and fight value. Name, profession and VIP level come from the TopItem
 * itself.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
using UnityEngine;

public class DlgArenaRankingsCell : DlgScrollCell
{
    [SerializeField]
    public UILabel _rank;

    [SerializeField]
    public UISprite _profSp;

    [SerializeField]
    public UILabel _name;

    [SerializeField]
    public UILabel _gender;

    [SerializeField]
    public UILabel _lv;

    [SerializeField]
    public UILabel _vipLv;

    [SerializeField]
    public UILabel _fightPower;

    [SerializeField]
    public GameObject _bg1;

    [SerializeField]
    public GameObject _bg2;

    /// <summary>
    /// rank is shown exactly as passed in; index only picks the striping, so the two need not
    /// match.
    /// </summary>
    public void Init(TopItem data, int rank, int index)
    {
        ResetUI();
        if (data == null)
            return;

        // Even indexes show _bg1 and odd ones hide it; _bg2 is switched on in both branches, so
        // only _bg1 alternates between rows.
        if ((index % 2) == 0)
        {
            if (_bg1 != null)
            {
                _bg1.SetActive(true);
            }

            if (_bg2 != null)
            {
                _bg2.SetActive(true);
            }
        }
        else
        {
            if (_bg1 != null)
            {
                _bg1.SetActive(false);
            }
            if (_bg2 != null)
            {
                _bg2.SetActive(true);
            }            
        }

        if (_rank != null)
        {
            _rank.text = rank.ToString();
        }

        // When extdata is empty nothing below runs, leaving the row with only its rank and the
        // blanks set by ResetUI.
        PvpLadderBrief pvpInfo = new PvpLadderBrief();
        OctetsStream octesStream = OctetsStream.wrap(new Octets(data.extdata));
        if (octesStream != null && octesStream.size() > 0)
        {
            pvpInfo.unmarshal(octesStream);
            // NPC entries take their display name from the MONSTER_CONFIG record found by role id,
            // and the name stays blank if no such record exists. Player names are unmarshalled
            // from the raw name data.
            if (UENetDef.IsNPCID(data.roleid))
            {
                DATA_TYPE dataType;
                MONSTER_CONFIG npcInfoData = UEGlobal.GetDataMan().GetData((uint)data.roleid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as MONSTER_CONFIG;
                if (npcInfoData != null && _name != null)
                {
                    _name.text = npcInfoData.name;
                }
            }
            else if (_name != null)
            {
                _name.text = UEDataUtil.UnmarshalString(data.name);
            }
            if (_profSp != null)
            {
                _profSp.spriteName = UEPlayerUtil.GetProfIcon(data.prof);
                // ResetUI set alpha to 0, so the icon only becomes visible once a profession
                // sprite has been assigned here.
                _profSp.alpha = 1f;
            }

            if (_gender != null)
            {
                // A gender of 0 gives the male string; every other value gives the female one.
                _gender.text = (pvpInfo.gender == 0) ? UEGlobal.GetString("GENDER_MALE") : UEGlobal.GetString("GENDER_FEMALE");
            }

            if (_lv != null)
            {
                _lv.text = pvpInfo.level.ToString();
            }

            if (_vipLv != null)
            {
                _vipLv.text = data.vip_level.ToString();
            }

            if (_fightPower != null)
            {
                _fightPower.text = pvpInfo.fight_value.ToString();
            }
        }
    }

    void ResetUI()
    {
        if (_rank != null)
        {
            _rank.text = string.Empty;
        }
        if (_profSp != null)
        {
            _profSp.alpha = 0f;
        }

        if (_name != null)
        {
            _name.text = string.Empty;
        }
        if (_gender != null)
        {
            _gender.text = string.Empty;
        }

        if (_lv != null)
        {
            _lv.text = string.Empty;
        }
        if (_vipLv != null)
        {
            _vipLv.text = string.Empty;
        }

        if (_fightPower != null)
        {
            _fightPower.text = string.Empty;
        }
    }
}
