/*
 * Static helpers for league display and cleanup. FormatCasteName turns a caste number into its
 * localized title, ClearPlayerLeague detaches a player from its league and updates host league
 * state, and FormatLeagueMessage renders one league log record into chat text. That renderer reads
 * the record's data stream strictly in order: a leading int timestamp is consumed first whatever
 * the category, then each category reads its own extra fields from the same position, and some
 * categories also notify UI or the activity manager as a side effect.
 */
using System;
using UnityEngine;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

public class UELeagueUtils
{
    public static bool CanCreateLeague(string strName = "", bool bShowMsg = true)
    {
        return false;
    }

    public static void FormatAuthName(string strOut, int auth)
    {
    }

    public static void FormatLeagueError(string strOut, int retcode)
    {
    }

    public static void FormatLeagueOperationMessage(string strOut, string strOperationKey, int retcode)
    {
    }

    public static bool CheckLeagueAuth(UEPlayer pPlayer, int auth, bool withinfo = true, int destCaste = -1)
    {
        return false;
    }

    public static bool CheckLeagueAuth(int auth, bool withinfo = true, int destCaste = -1)
    {
        return false;
    }

    public static bool CheckLeagueAuthFixed(int auth, int caste)
    {
        return false;
    }

    public static int GetDefaultAuth(int caste)
    {
        return -1;
    }

    public static int GetLeagueMaxCount(int level)
    {
        return -1;
    }

    public static void LeagueInviteByID(Int64 id)
    {
    }
    
    public static int GetLvlupTaskID()
    {
        return -1;
    }

    // API
    public static void FormatCasteName(out string strOut, int caste)
    {
        // Starts empty so callers get an empty string for any caste without a case here.
        strOut = string.Empty;
        switch (caste)
        {
            case (int)LEAGUE_CASTES.CASTE_CHAIRMAN:
                strOut = UEGlobal.GetString("LEAGUE_CASTE_CHAIRMAN");
                break;
            case (int)LEAGUE_CASTES.CASTE_VICECHAIRMAN:
                strOut = UEGlobal.GetString("LEAGUE_CASTE_VICECHAIRMAN");
                break;
            case (int)LEAGUE_CASTES.CASTE_LAWMAN:
                strOut = UEGlobal.GetString("LEAGUE_CASTE_LAWMAN");
                break;
            case (int)LEAGUE_CASTES.CASTE_ELITE:
                strOut = UEGlobal.GetString("LEAGUE_CASTE_ELITE");
                break;
            case (int)LEAGUE_CASTES.CASTE_MEMBER:
                strOut = UEGlobal.GetString("LEAGUE_CASTE_MEMBER");
                break;
            case (int)LEAGUE_CASTES.CASTE_RESERVE:
                strOut = UEGlobal.GetString("LEAGUE_CASTE_RESERVE");
                break;
            default:
                break;
        }
    }

    // 清除玩家俱乐部信息
    public static void ClearPlayerLeague(UEPlayer player)
    {
        if (player != null)
        {
            // League and caste are reset before the update event fires, and that event is raised
            // only when the player is the host and a league manager exists.
            player.SetLeague(null);
            player.LeagueCaste = LEAGUE_CASTES.CASTE_RESERVE;
            if ((player.CID == UEGlobal.GetHostPlayerID()) && (UEGlobal.GetLeagueMan() != null))
            {
                UEGlobal.GetLeagueMan().FireHostLeagueUpdateEvent();
            }
            // The player is also dropped from the host league's member list whether or not it is
            // the host player; an id not in the list is ignored by RemoveMember.
            if ((UEGlobal.GetHostLeague() != null) && (UEGlobal.GetHostLeague().GetDetail() != null))
            {
                UEGlobal.GetHostLeague().GetDetail().RemoveMember(player.CID);
            }
        }
    }

    // 返回格式化的消息
    public static string FormatLeagueMessage(LeagueMessageInfo message, bool bTime = false)
    {
        string strOut = null;
        // Both names are decoded up front since most categories put one or both into the text.
        string role_name = UEDataUtil.UnmarshalString(message.role_name);
        string affect_name = UEDataUtil.UnmarshalString(message.affect_name);

        // The first int in data is read unconditionally, which both supplies the timestamp for
        // bTime and moves the stream to the category-specific fields.
        OctetsStream os = new OctetsStream(message.data);
        int n = 0;
        os.unmarshal(ref n);

        string strTime = string.Empty;
        if (bTime)
        {
            // The int is converted by the game's server-time helper and formatted with the
            // LEAGUE_RECORD_TIME template as year, month, day, hour, minute and second.
            DateTime pTime = UEGlobal.GetGame().GetServDateTime(n);
            strTime = string.Format(UEGlobal.GetString("LEAGUE_RECORD_TIME"),
                pTime.Year, pTime.Month, pTime.Day, pTime.Hour, pTime.Minute, pTime.Second);
        }

        LEAGUE_MESSAGE_CATEGORY category = (LEAGUE_MESSAGE_CATEGORY)message.category;
        switch (category)
        {
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_JOINED_BY_REQUEST:
                strOut = string.Format(UEGlobal.GetString("LEAGUE_JOINED_BY_REQUEST"), role_name, affect_name);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_JOINED_BY_INVITATION:
                strOut = string.Format(UEGlobal.GetString("LEAGUE_JOINED_BY_INVITATION"), role_name, affect_name);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_DISMISS_START:
                strOut = string.Format(UEGlobal.GetString("LEAGUE_DISMISS_START"), role_name);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_DISMISS_WARNING:
                strOut = string.Format(UEGlobal.GetString("LEAGUE_DISMISS_WARNING"), role_name);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_DISMISSED:
                strOut = string.Format(UEGlobal.GetString("LEAGUE_DISMISSED"));
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_MEMBER_QUIT:
                strOut = string.Format(UEGlobal.GetString("LEAGUE_MEMBER_QUIT"), role_name);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_MEMBER_EXPELED:
                strOut = string.Format(UEGlobal.GetString("LEAGUE_MEMBER_EXPELED"), role_name, affect_name);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_ANNOUNCEMENT:
                // The announcement text follows the timestamp as an octet block, decoded as
                // UNICODE and passed through the bad-word filter before display.
                Octets stm = os.unmarshal_Octets();
                string announcement = stm.getString("UNICODE");
                announcement = UEGlobal.FilterBadWords(announcement);
                strOut = string.Format(UEGlobal.GetString("LEAGUE_ANNOUNCEMENT"), role_name, announcement);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_RECOVERED:
                strOut = string.Format(UEGlobal.GetString("LEAGUE_RECOVERED"), role_name);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_NEW_JOIN_REQUEST:
                // No text is produced, so the result is null, or just the time prefix when bTime
                // is set.
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_CHAIRMAN_DIVERTED:
                strOut = string.Format(UEGlobal.GetString("LEAGUE_MSG_CHAIRMAN_DIVERTED"), role_name, affect_name);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_CASTE_CHANGED:
                // Two bytes follow the timestamp, the old and the new caste; a larger new value
                // picks the CASTE_UP template and anything else, equal values included, picks
                // CASTE_DOWN, so 2 to 4 reads as up and shows the title for caste 4.
                byte org = 0;
                byte dest = 0;
                os.unmarshal(ref org);
                os.unmarshal(ref dest);
                string strCaste = string.Empty;
                FormatCasteName(out strCaste, dest);
                if (org < dest)
                {
                    strOut = string.Format(UEGlobal.GetString("LEAGUE_MEMBER_CASTE_UP"),
                        role_name, affect_name, strCaste);
                }
                else
                {
                    strOut = string.Format(UEGlobal.GetString("LEAGUE_MEMBER_CASTE_DOWN"),
                        role_name, affect_name, strCaste);
                }

                // 身份改变了要刷新成员列表
                DlgLeagueMember dlgLeagueMember = UEGlobal.GetUIMan().GetDialog<DlgLeagueMember>();
                // Only an open member dialog is told, with the affected role id and the new caste.
                if (dlgLeagueMember != null)
                {
                    dlgLeagueMember.OnCasteChanged(message.affect_id, dest);
                }
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_CASTENAME_CHANGED:
                strOut = string.Format(UEGlobal.GetString("LEAGUE_CASTE_NAME_CHANGED"), role_name);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_CASTEPRIVILEGE_CHANGED:
                strOut = string.Format(UEGlobal.GetString("LEAGUE_CASTE_PRIVILEGE_CHANGED"));
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_RECRUITMENT_ANNOUNCEMENT:
                strOut = string.Format(UEGlobal.GetString("LEAGUE_RECRUITMENT_ANNOUNCEMENT"));
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_CHAIRMAN_DEMISED:
                strOut = string.Format(UEGlobal.GetString("LEAGUE_CHAIRMAN_DEMISED"), role_name, affect_name);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_RECYCLE:
                strOut = string.Format(UEGlobal.GetString("LEAGUE_RECYCLE"));
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_ACHIEVEMENT:
                strOut = string.Format(UEGlobal.GetString("LEAGUE_GOT_ACHIEVE"));
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_WILL_RECYCLE:
                strOut = string.Format(UEGlobal.GetString("LEAGUE_WILL_RECYCLE"));
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_RESIGN:
                strOut = string.Format(UEGlobal.GetString("LEAGUE_RESIGN"), role_name);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_LEVELUP:
                strOut = string.Format(UEGlobal.GetString("LEAGUE_LEVELUP"), role_name);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_RENAME:
                // A rename carries the new name as an octet block, decoded and filtered the same
                // way as an announcement.
                Octets stm2 = os.unmarshal_Octets();
                string name = stm2.getString("UNICODE");
                name = UEGlobal.FilterBadWords(name);
                strOut = string.Format(UEGlobal.GetString("LEAGUE_RENAME"), role_name, name);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_SET_ACTIVITY:
                {
                    // An empty data block returns null at once, before the time prefix is added.
                    if (os == null || message.data.size() <= 0)
                    { return null; }
                    // Fields are read in a fixed order: activity type byte, sub-type int, config
                    // id as uint, three floats for the position, and after the branch two caste
                    // bytes.
                    UELeagueActivityMan.LeagueActivityType active = (UELeagueActivityMan.LeagueActivityType)
                                                                      os.unmarshal_byte();
                    int sectype = os.unmarshal_int();
                    int configid = (int)os.unmarshal_uint();
                    Vector3 pos = new Vector3();
                    pos.x = os.unmarshal_float();
                    pos.y = os.unmarshal_float();
                    pos.z = os.unmarshal_float();

                    string field = null;
                    if (active == UELeagueActivityMan.LeagueActivityType.War)
                    {
                        // For war activities the position comes from the instance config when that
                        // id is found, replacing the decoded coordinates.
                        InstanceInfo ins = UEGlobal.GetInsanceConf().GetInstanceInfo(configid);
                        if (ins != null)
                        {
                            pos = ins.leagueWarPoint;
                        }
                        field = "CHAT_LEAGUE_WAR_SET_TARGET";
                    }
                    else if (active == UELeagueActivityMan.LeagueActivityType.Dinner)
                    {
                        field = "CHAT_LEAGUE_DINNER_START";
                    }
                    // The first byte only becomes the true/false flag passed to the activity
                    // manager; the second selects the caste title shown in the text.
                    byte announcecaste = os.unmarshal_byte();
                    byte casteChanged = os.unmarshal_byte();
                    string strActivityCaste = string.Empty;
                    FormatCasteName(out strActivityCaste, casteChanged);
                    // The link item built from position, config id and sub-type supplies the text
                    // placed third in the template.
                    UELinkCoordBase item = UELinkCoordBase.CreateLinkItem(UEEditItemType.AnnounceCoord, pos,
                                                                            configid, sectype);
                    strOut = string.Format(UEGlobal.GetString(field),
                                            strActivityCaste, role_name, item.GetText());
                    // The activity manager gets the same decoded values, including the war
                    // position if it was replaced above.
                    if (UEGlobal.GetLeagueActivityMan() != null)
                    {
                        UEGlobal.GetLeagueActivityMan().OnGetLeagueActivityRe(active,
                                                                                announcecaste > 0,
                                                                                sectype,
                                                                                configid, pos);
                    }
                }
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_AUTO_CASTE_CHANGED:
                {
                    int onCaste = 0;
                    // Here the caste arrives as an int rather than the bytes used by
                    // LEAGUE_MSG_CASTE_CHANGED.
                    os.unmarshal(ref onCaste);
                    string strAutoCaste = string.Empty;
                    FormatCasteName(out strAutoCaste, onCaste);
                    strOut = string.Format(UEGlobal.GetString("LEAGUE_AUTO_CASTE_CHANGED"), role_name, strAutoCaste);
                }
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_AUTO_JOIN:
                strOut = string.Format(UEGlobal.GetString("LEAGUE_AUTO_JOIN"), role_name);
                break;
            default:
                break;
        }

        // The time text is prepended directly, so categories that leave strOut null yield only the
        // time when bTime is set and null otherwise.
        if (bTime == true)
        {
            return strTime + strOut;
        }
        return strOut;
    }
}
