/*
 * Static UI helpers shared by dialogs. They format localized durations, show and hide the main
 * in-game panels, pick and compare equipment, map between equip-pack positions and per-slot lists,
 * expand "$<...>" placeholders in text, open item hover panels, and provide small label and level
 * helpers. Format strings come from UEGlobal.GetString, and most helpers read global game state
 * such as the host pack, the equipment and the UI manager through UEGlobal at call time. The
 * icon-name cache is the only state kept between calls. IsEquipBetter builds on GetDestEquip,
 * CheckBetterEquip builds on IsEquipBetter, and the public ParseText runs the ref overload once
 * per placeholder kind.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UIUtility
{
    /// <summary>
    /// Formats a second count as hours, minutes and seconds, dropping the hour part when it is
    /// zero; negative input gives an empty string.
    /// </summary>
    public static string TimeToString(int second)
    {
        if (second < 0)
            return string.Empty;

        // Example: 3725 gives 1 h, 2 min, 5 s and the HMS format, while 125 gives 0 h and so the
        // MS format with 2 and 5. iSecond equals second % 60.
        int iHour    = second / 3600;
        int iMinute  = (second%3600) / 60;
        int iSecond  = (second%3600) % 60;

        if(iHour>0)
        {
            return string.Format(UEGlobal.GetString("STRING_TIME_HMS_TIME"),iHour,iMinute,iSecond);
        }
        else
        {
            return string.Format(UEGlobal.GetString("STRING_TIME_MS_TIME"),iMinute,iSecond);
        }
    }

    /// <summary>
    /// Hours and minutes only, with seconds truncated. Hours are not capped, so 90000 gives 25 and
    /// 0. Negative input gives an empty string.
    /// </summary>
    public static string TimeToStringHM(int second)
    {
        if (second < 0)
            return string.Empty;

        int iHour   = second / 3600;
        int iMinute = (second % 3600) / 60;

        return string.Format(UEGlobal.GetString("STRING_TIME_HM_TIME"),iHour,iMinute);
    }

    /// <summary>
    /// Picks the largest unit the value strictly exceeds and truncates to it; zero or negative
    /// input returns an empty string.
    /// </summary>
    public static string TimeToString2(int seconds, bool shortformat = true)
    {
        string ret = string.Empty;

        if (seconds <= 0)
            return ret;

        // The comparisons are strict, so a value of exactly one unit falls to the next smaller
        // unit: 3600 gives 60 minutes, 86400 gives 24 hours and 90000 gives 1 day. Years count as
        // 365 days and months as 30.
        if (seconds > 365*24*3600)
        {
            int year = seconds/(365*24*3600);
            ret = string.Format(UEGlobal.GetString("STRING_TIME_YEAR"), year);

        }
        else if (seconds > 30*24*3600)
        {
            int month = seconds/(30*24*3600);
            ret = string.Format(UEGlobal.GetString("STRING_TIME_MONTH"), month);
        }
        else if (seconds > 24*3600)
        {
            int day = seconds/(24*3600);
            ret = string.Format(UEGlobal.GetString("STRING_TIME_DAY"), day);
        }
        else if (seconds > 3600)
        {
            int hour = seconds/3600;
            ret = string.Format(UEGlobal.GetString("STRING_TIME_HOUR"), hour);
        }
        else if (seconds > 60)
        {
            int minute = seconds/60;
            // shortformat chooses between two localized minute strings; every other unit has only
            // one.
            if( shortformat )
            {
                ret = string.Format(UEGlobal.GetString("STRING_TIME_MINUTE_SHORT"), minute);
            }
            else
            {
                ret = string.Format(UEGlobal.GetString("STRING_TIME_MINUTE"), minute);
            }
        }
        else
        {
            ret = string.Format(UEGlobal.GetString("STRING_TIME_SECOND"), seconds);
        }
       
        return ret;
    }	

    /// <summary>
    /// Builds a two-unit duration: day and hour, hour and minute, minute and second, or seconds
    /// alone, with the lower part truncated; zero or negative input gives an empty string.
    /// </summary>
    public static string TimeLengthToString(int seconds)
    {
        string ret = string.Empty;

        if (seconds <= 0)
            return ret;

        // Example: 90061 gives 1 day 1 hour and 3700 gives 1 hour 1 minute. Exactly 3600 falls to
        // the minute branch as 60 minutes 0 seconds, and exactly 60 gives 60 seconds.
        if (seconds > 24*3600) //大于一天 只精确到小时
        {
            int day  = seconds/(24*3600);
            int hour = (seconds % (24*3600))/3600;

            ret = string.Format(UEGlobal.GetString("STRING_TIME_DAY_HOUR"), day, hour);
        }
        else if (seconds > 3600 )       // 大于小时
        {
            int hour = seconds/3600;
            int min  = (seconds % 3600)/60;

            ret = string.Format(UEGlobal.GetString("STRING_TIME_HOUR_MINUTE"), hour, min);
        }
        else if (seconds > 60)            // 大于一分钟
        {
            int min = seconds/60;
            int sec = seconds % 60;

            ret = string.Format(UEGlobal.GetString("STRING_TIME_MIN_SEC"), min, sec);
        }
        else                            // 小于一分钟
        {
            ret = string.Format(UEGlobal.GetString("STRING_TIME_SECOND"), seconds);
        }

        return ret;
    }	

    /// <summary>
    /// Countdown text: shows the largest unit, adds the next unit only when it is nonzero, and
    /// prefixes a red colour tag when time is below warnningThreshold. A threshold of zero or less
    /// turns the warning off.
    /// </summary>
    public static string FormatCounterTime(int time, int warnningThreshold = 30)
    {
        string strTime;

        if (time >= 3600 * 24) // 对于大于一天的只显示天数
        {
            int day = time / (3600 * 24);
            // Subtracting 1 before dividing keeps an exact whole hour from counting. For 90000
            // this gives 1 day and (3600 - 1) / 3600 = 0 hours, so only the day shows, while 93601
            // adds 1 hour. A zero remainder gives (0 - 1) / 3600, which truncates toward zero to
            // 0.
            int hour = (time % (3600 * 24) - 1) / 3600; // Hour 为小时, 多出的 1s 为进度条转换误差

            strTime = string.Format(UEGlobal.GetString("STRING_TIME_DAY"), day);

            if (hour > 0)
            {
                string strHour = string.Format(UEGlobal.GetString("STRING_TIME_HOUR"), hour);
                strTime += strHour;
            }
        }
        else if (time >= 3600) // 大于等于一小时， 显示小时和分钟
        {
            int hour = time / 3600;
            // Same 1 s offset: 3660 gives 1 hour and (60 - 1) / 60 = 0 minutes, so only the hour
            // shows, while 3720 adds 1 minute.
            int minute = (time % 3600 - 1) / 60; // Minute 为 分钟

            strTime = string.Format(UEGlobal.GetString("STRING_TIME_HOUR"), hour);

            if (minute > 0)
            {
                string strMinute = string.Format(UEGlobal.GetString("STRING_TIME_MINUTE_SHORT"), minute);
                strTime += strMinute;
            }
        }
        else if (time >= 60) // 大于等于 60s ，显示分钟和秒
        {
            int minute = time / 60;
            // No offset here: 90 gives 1 minute 30 seconds, and 120 gives 2 minutes with no
            // seconds part.
            int second = time % 60;

            strTime = string.Format(UEGlobal.GetString("STRING_TIME_MINUTE_SHORT"), minute);

            if (second > 0)
            {
                string strSecond = string.Format(UEGlobal.GetString("STRING_TIME_SECOND"), second);
                strTime += strSecond;
            }

        }
        else // 已经没有分钟了， 只显示秒钟
        {
            // Negative time also lands here and is printed as it is.
            strTime = string.Format(UEGlobal.GetString("STRING_TIME_SECOND"), time);
        }

        if( warnningThreshold > 0 )
        {
            if (time < warnningThreshold)
            {
                // With the default threshold of 30, a time of 29 gets the prefix and 30 does not.
                strTime = "[ff0000]" + strTime;
            }
        }
        

        return strTime;
    }
    /// <summary>
    /// Shows or hides the main, target, joystick, team-mate, message-center and buff panels, and
    /// does nothing when there is no dungeon object. Inside a newbie instance, either isShow value
    /// goes to ShowNewDungeonUI instead.
    /// </summary>
    public static void ShowOrHideMainUI(bool isShow)
    {
	    if (UEGlobal.GetDungeon() == null)
	    {
            return;
	    }

        if (UEPlayerUtil.IsHostInInstance() && UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.NEWBIE)
        {
            ShowNewDungeonUI();
        }
        else
        {
            if (isShow)
            {
                UEGlobal.GetUIMan().OpenDialog<DlgMain>(false);
                UEGlobal.GetUIMan().OpenDialog<DlgTargetMain>(false);

                if (!UEPlayerUtil.IsHostInInstance() || UEGlobal.GetDungeon().GetDungeonType() != UEDungeon.DUNGEON_TYPE.NEWBIE)
                {
                    UEGlobal.GetUIMan().OpenDialog<DlgJoystick>(false);
                    UEGlobal.GetUIMan().OpenDialog<DlgTeamMate>(false);
                    UEGlobal.GetUIMan().OpenDialog<DlgMessageCenter>(false);
                }

                // The buff panels are only fetched, not opened, so they change only if they
                // already exist.
                DlgHostPlayerBuff hostPlayerBuff = UEGlobal.GetUIMan().GetDialog<DlgHostPlayerBuff>();
                if (null != hostPlayerBuff)
                {
                    hostPlayerBuff.Show();
                }

                DlgElsePlayerBuff elsePlayerBuff = UEGlobal.GetUIMan().GetDialog<DlgElsePlayerBuff>();
                if (null != elsePlayerBuff)
                {
                    elsePlayerBuff.Show();
                }

                DlgHostPlayerBuff hostPlayerBuff2 = UEGlobal.GetUIMan().GetDialog<DlgHostPlayerBuff>();
                if (hostPlayerBuff2 != null)
                {
                    hostPlayerBuff2.Show();
                }

                DlgElsePlayerBuff elsePlayerBuff2 = UEGlobal.GetUIMan().GetDialog<DlgElsePlayerBuff>();
                if (elsePlayerBuff2 != null)
                {
                    elsePlayerBuff2.Show();
                }
            }
            else
            {
                UEGlobal.GetUIMan().HideDialog<DlgMain>();
                UEGlobal.GetUIMan().HideDialog<DlgTargetMain>();
                UEGlobal.GetUIMan().HideDialog<DlgJoystick>();
                UEGlobal.GetUIMan().HideDialog<DlgTeamMate>();
                UEGlobal.GetUIMan().HideDialog<DlgMessageCenter>();
				// The level-up panel is hidden only when it exists and is currently shown.
				DlgLevelUp dlg = UEGlobal.GetUIMan().GetDialog<DlgLevelUp>();
				if (dlg != null && dlg.IsShow())
					UEGlobal.GetUIMan().HideDialog<DlgLevelUp>();

                DlgHostPlayerBuff hostPlayerBuff1 = UEGlobal.GetUIMan().GetDialog<DlgHostPlayerBuff>();
                if (hostPlayerBuff1 != null)
                {
                    hostPlayerBuff1.Hide();
                }

                DlgElsePlayerBuff elsePlayerBuff1 = UEGlobal.GetUIMan().GetDialog<DlgElsePlayerBuff>();
                if (elsePlayerBuff1 != null)
                {
                    elsePlayerBuff1.Hide();
                }

                DlgHostPlayerBuff hostPlayerBuff = UEGlobal.GetUIMan().GetDialog<DlgHostPlayerBuff>();
                if (null != hostPlayerBuff)
                {
                    hostPlayerBuff.Hide();
                }

                DlgElsePlayerBuff elsePlayerBuff = UEGlobal.GetUIMan().GetDialog<DlgElsePlayerBuff>();
                if (null != elsePlayerBuff)
                {
                    elsePlayerBuff.Hide();
                }


            }
        }
    }

    /// <summary>
    /// Once CheckNewDungenonState allows it, logs a tutorial SDK event. While the camera-move panel
    /// is shown it keeps the main panel and joystick hidden; otherwise it raises a help-hint event
    /// for the host user.
    /// </summary>
    static void ShowNewDungeonUI()
    {
        if (CheckNewDungenonState())
        {
            SDKMan.GetInstance().LineSequentialEvent("TUTORIAL_S", "INFLOW_SEQUENTIAL");

            DlgCameraMove aniDialog = UEGlobal.GetUIMan().GetDialog<DlgCameraMove>();

            if (aniDialog != null && aniDialog.IsShow())
            {
                UEGlobal.GetUIMan().HideDialog<DlgMain>();
                UEGlobal.GetUIMan().HideDialog<DlgJoystick>();
            }
            else
            {
                UEHostUser hostUser = UEGlobal.GetHostUser();
                hostUser.HelpHintMan.OnHelpEvent(7, 0, -1);
            }                       
        }
    }

    /// <summary>
    /// Returns true unless the scene-open panel exists and reports that the main UI can't show yet;
    /// with no such panel the check passes.
    /// </summary>
    static bool CheckNewDungenonState()
    {
        // 新手副本内，人物从船上走下来之后才会有按钮出来
        DlgSceneOpen sceneopen = UEGlobal.GetUIMan().GetDialog<DlgSceneOpen>();
        if (sceneopen)
        {
            if (!sceneopen.CanShowMainUI())
            {
                return false;    
            }
        }


        return true;
    }

    /// <summary>
    /// 获得可装备的装备
    /// </summary>
    /// <param name="sourceItem"></param>
    /// <returns></returns>
    public static UEIvtrEquip GetDestEquip(UEIvtrItem sourceItem)
    {
        // Finds the worn item that a new piece would replace by scanning the host equipment and
        // returning the first entry whose EquipMask shares a bit with the source's. Non-equipment,
        // a missing equipment inventory or no overlap gives null.
        UEIvtrEquip targetEquip = null;

        if (sourceItem.ClassID == IVTR_ITEMCLASS.ICID_EQUIP)
        {
            UEIvtrEquip sourceEquip = sourceItem as UEIvtrEquip;
            UEInventory hostEquipment = UEGlobal.GetHostEquipment();
            if (hostEquipment != null)
            {
                bool hasSameMask = false;
                for (int i = 0; i < hostEquipment.GetSize(); i++)
                {
                    // Slots 0 to 7 are checked one by one, slots 8 and 9 are handled together when
                    // i is 8, and every index above 8 is skipped.
                    if (i < 8)
                    {
                        targetEquip = (UEIvtrEquip)hostEquipment.GetItem(i, false);
                    }
                    else if (i == 8)
                    { //处理人物背上有两件武器的情况
                        UEIvtrEquip weapon1 = (UEIvtrEquip)hostEquipment.GetItem(8, false);
                        UEIvtrEquip weapon2 = (UEIvtrEquip)hostEquipment.GetItem(9, false);
                        if (weapon1 != null && weapon2 != null)
                        {
                            var weapon1Power = weapon1.GetFinalFightPower(false);
                            var weapon2Power = weapon2.GetFinalFightPower(false);
                            // With both weapons present, the one with lower or equal fight power
                            // is the candidate, so a tie chooses slot 8.
                            if (weapon1Power <= weapon2Power)
                                targetEquip = weapon1;
                            else
                                targetEquip = weapon2;
                        }
                        else if (weapon1 != null && weapon2 == null)
                            targetEquip = weapon2;
                        else if (weapon1 == null && weapon2 != null)
                            targetEquip = weapon1;
                    }
                    else
                        continue;

                    // As soon as a worn item's mask has a bit in common with the source mask, that
                    // item is kept and the scan stops.
                    if (sourceEquip != null && targetEquip != null && (sourceEquip.EquipMask & targetEquip.EquipMask) > 0)
                    {
                        hasSameMask = true;
                        break;
                    }
                }

                if (hasSameMask)
                    return targetEquip;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns, in pack order, each equip-pack item that can go into equipSlot, skipping empty
    /// slots and non-equipment.
    /// </summary>
    public static List<UEIvtrEquip> GetEquipsBySlot(EQUIPMENT_SLOT equipSlot)
    {
        List<UEIvtrEquip> resultList = new List<UEIvtrEquip>();

        UEInventory hostPack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK);
        for (int i = 0; i < hostPack.GetSize(); i++)
        {
            UEIvtrItem item = hostPack.GetItem(i, false);
            if (item != null)
            {
                UEIvtrEquip equip = item as UEIvtrEquip;
                if (equip != null && equip.CanEquippedToSlot(equipSlot))
                {
                    resultList.Add(equip);
                }
            }
        }

        return resultList;
    }

    /// <summary>
    /// Converts a pack position into a position in the GetEquipsBySlot list by counting matching
    /// items at indices 0 through packIndex. Example: if pack slot 0 fits, 1 is empty, 2 does not
    /// fit and 3 fits, then packIndex 3 gives 1 and packIndex 2 gives 0, the last match before it.
    /// A packIndex past the pack size, or no match at all, gives -1.
    /// </summary>
    public static int GetEquipIndexByPackIndex(int packIndex, EQUIPMENT_SLOT equipSlot)
    {
        List<UEIvtrEquip> resultList = new List<UEIvtrEquip>();

        UEInventory hostPack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK);
        if (packIndex < hostPack.GetSize())
        {
            for (int i = 0; i <= packIndex; i++ )
            {
                UEIvtrItem item = hostPack.GetItem(i, false);
                if (item != null)
                {
                    UEIvtrEquip equip = item as UEIvtrEquip;
                    if (equip != null && equip.CanEquippedToSlot(equipSlot))
                    {
                        resultList.Add(equip);
                    }
                }
            }
        }

        if (resultList.Count > 0)
            return resultList.Count - 1;
        else
            return -1;
    }

    /// <summary>
    /// Inverse of GetEquipIndexByPackIndex: walks the pack counting matches and returns the pack
    /// index of the zero-based equipIndex-th one. With the pack above, 0 gives 0 and 1 gives 3. A
    /// negative index, or one at or past the match count, gives -1.
    /// </summary>
    public static int GetPackIndexByEquipIndex(int equipIndex, EQUIPMENT_SLOT equipSlot)
    {
        List<UEIvtrEquip> resultList = GetEquipsBySlot(equipSlot);

        UEInventory hostPack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK);
        // The list from GetEquipsBySlot only bounds equipIndex before the pack is scanned again.
        if (equipIndex < resultList.Count)
        {
            int idx = 0, ret = 0;
            for (int i = 0; i < hostPack.GetSize(); i++)
            {
                UEIvtrItem item = hostPack.GetItem(i, false);
                if (item != null)
                {
                    UEIvtrEquip equip = item as UEIvtrEquip;
                    if (equip != null && equip.CanEquippedToSlot(equipSlot))
                    {
                        idx++;
                        ret = i;
                        if (idx - 1 == equipIndex)
                            return ret;
                    }
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Queues a NEW_EQUIP quick action, carrying the pack index, for each equipment-essence item in
    /// the equip pack that IsEquipBetter approves. Nothing happens when the pack is missing.
    /// </summary>
    public static void CheckBetterEquip()
    {
        UEInventory hostPack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK);
        if (hostPack == null)
            return;

        List<uint> idxList = hostPack.GetAllItemsByType(DATA_TYPE.DT_EQUIPMENT_ESSENCE);
        for (int i = 0; i < idxList.Count; i++)
        {
            // idxList holds pack indices, which are cast to int for both GetItem and the queued
            // action.
            if (IsEquipBetter(hostPack.GetItem((int)idxList[i], false) as UEIvtrEquip))
            {
                if (UEGlobal.GetQuickActionMan() != null)
                    UEGlobal.GetQuickActionMan().AddNewAction(UEQuickActionMan.ActionType.NEW_EQUIP, (int)idxList[i]);
            }
        }
    }

    /// <summary>
    /// Usable equipment counts as better when no worn item shares its mask, or when its final fight
    /// power beats the worn item's and it has at least as many slots. Example: power 120 with 2
    /// slots against a worn item with power 100 and 3 slots is not better. The new item's power is
    /// read with true and the worn item's with false.
    /// </summary>
    public static bool IsEquipBetter(UEIvtrEquip curEquip)
    {
        if (curEquip == null || UEGlobal.GetHostPlayer().CanUseEquipment(curEquip) != UEIvtrEquip.EQUIP_STATE.OK)
            return false;

        UEIvtrEquip matchEquip = UIUtility.GetDestEquip(curEquip);

        if (matchEquip == null)
            return true;

        if (curEquip.GetFinalFightPower(true) > matchEquip.GetFinalFightPower(false) && curEquip.GetSlotNum() >= matchEquip.GetSlotNum())
            return true;

        return false;
    }

    /// <summary>
    /// Expands placeholders in a fixed order: host name, text id, mount id, wing id, then spouse
    /// name. TITLE_COUPLES_NAME is not applied here, and each later pass sees the text produced by
    /// the earlier ones.
    /// </summary>
    public static string ParseText(string str)
    {
        //format $<hostname>,$<text_id()>
        string parseStr = str;
        ParseText(ref parseStr, "$<host_name", ">", TextType.HOST_NAME);
        ParseText(ref parseStr, "$<text_id", ">", TextType.TEXT_ID);
        ParseText(ref parseStr, "$<mount_id", ">", TextType.MOUNT_ID);
        ParseText(ref parseStr, "$<wing_id", ">", TextType.WING_ID);
        ParseText(ref parseStr, "$<spouse_name", ">", TextType.SPOUSE_NAME);
        return parseStr;
    }

    public enum TextType
    {
        HOST_NAME = 0,
        TEXT_ID,
        MOUNT_ID,
        WING_ID,
        SPOUSE_NAME,
        TITLE_COUPLES_NAME
    }

    /// <summary>
    /// Tween groups shared by several prefabs (group 0 is a panel's open/close group);
    /// JUSTEXIST is the group that plays when a value has just been filled in.
    /// </summary>
    public enum TWEEN_TYPE
    {
        JUSTEXIST = 1,
    }

    /// <summary>
    /// Replaces each begin...end tag in str. For each match, sub runs from begin through the first
    /// end after it, and the first comma-separated part inside the parentheses is the argument. For
    /// example, "$&lt;text_id(1001)&gt;" yields tid 1001 and the text for that id. Returns true in
    /// every case.
    /// </summary>
    static public bool ParseText(ref string str, string begin, string end, TextType type)
    {
        int start = 0;
        int index = -1;
        int index2 = -1;
        do
        {
            index = str.IndexOf(begin, start);

            //get text id
            if (index >= 0)
            {
                index2 = str.IndexOf(end, index);
            }

            // When begin is no longer found, or no end follows it, index is set to -1 so that
            // continue drops to the loop condition and ends the scan; any later tags stay as they
            // are.
            if (index < 0 || index2 <= index)
            {
                index = -1;
                continue;
            }

            string sub = str.Substring(index, index2 - index + end.Length);
            string paraStr = string.Empty;

            if (!string.IsNullOrEmpty(sub))
            {
                int paraIndex = sub.IndexOf('(');
                if (paraIndex >= 0)
                {
                    // Only the first pair of parentheses in sub is read.
                    int index3 = sub.IndexOf(')', paraIndex);
                    paraStr = sub.Substring(paraIndex + 1, index3 - paraIndex - 1);
                }
            }

            // Splitting an empty paraStr gives one empty element, so para[0] exists, fails to
            // parse, and tid stays 0.
            string[] para = paraStr.Split(',');

            //get text content
            string replaceStr = string.Empty;
            switch (type)
            {
                case TextType.TEXT_ID:
                case TextType.MOUNT_ID:
                case TextType.WING_ID:
                    {
                        uint tid = 0;
                        // A non-numeric or zero argument leaves tid at 0, and then nothing is
                        // looked up and the replacement stays empty.
                        if (para != null && para.Length > 0)
                            uint.TryParse(para[0], out tid);

                        if (tid > 0)
                        {
                            if (type == TextType.TEXT_ID)
                            {
                                if (UEGlobal.GetDataMan() != null)
                                {
                                    replaceStr = UEGlobal.GetDataMan().GetTextByID(tid);
                                }
                            }
                            else if (type == TextType.MOUNT_ID)
                            {
                                replaceStr = GetMountName(tid);
                            }
                            else if (type == TextType.WING_ID)
                            {
                                replaceStr = GetWingName(tid);
                            }
                        }
                    }
                    break;
                case TextType.HOST_NAME:
                    {
                        replaceStr = UEGlobal.GetHostPlayerName();
                    }
                    break;
                case TextType.SPOUSE_NAME:
                    {
                        UEHostMarry hostMarry = UEGlobal.GetHostMerry();
                        if (hostMarry != null)
                            replaceStr = hostMarry.GetSpouseName();
                        else
                            replaceStr = string.Empty;
                    }
                    break;
                case TextType.TITLE_COUPLES_NAME:
                    {
                        // Leaves a format slot in place of the tag; ParseText(string) never passes
                        // this type.
                        replaceStr = "{0}";
                    }
                    break;
            }

            if (!string.IsNullOrEmpty(replaceStr))
            {
                // Replace swaps every copy of sub in the whole string. start then moves past the
                // inserted text so the next search resumes after it.
                str = str.Replace(sub, replaceStr);
                start = index + replaceStr.Length;
            }
            else
            {
                // An empty replacement, such as a missing name or an unknown id, leaves the tag in
                // place, and start skips past it so the loop still moves forward and ends.
                start = index + sub.Length;
            }

        } while (index >= 0);

        return true;
    }

    /// <summary>
    /// When the showID debug flag is set, prefixes the label with the id in brackets, for example
    /// "[42]Name".
    /// </summary>
    static public void AppendDebugID(UILabel label, long ID)
    {
        if (UEGlobal.GetConfig().DebugSet.showID)
        {
            label.text = string.Format("[{0}]", ID) + label.text;
        }
    }

    /// <summary>
    /// Appends "[cur/max]" after the label text when the showHP debug flag is set.
    /// </summary>
    static public void AppendDebugMaxHP(UILabel label, int curHP, int maxHP)
    {
        if (UEGlobal.GetConfig().DebugSet.showHP)
        {
            label.text += string.Format("[{0}/{1}]", curHP, maxHP);
        }
    }

    public const uint UPDATE_TIME_PEROID = 1000;

    /// <summary>
    /// Icon names keyed by path id are filled on first lookup and never removed. Empty names are
    /// cached too, so the error below is logged once per id.
    /// </summary>
    static Dictionary<uint, string> msIconNameCache = new Dictionary<uint, string>();

    /// <summary>
    /// Resolves a path id to a file name through the data manager and CommonUtility.GetFileName,
    /// then keeps the result in the cache.
    /// </summary>
    static public string GetIconName(uint iconPathID)
    {
        string iconName;
        if (!msIconNameCache.TryGetValue(iconPathID, out iconName))
        {
            string filePath = UEGlobal.GetGame().DataMan.GetPathByID(iconPathID);
            iconName = CommonUtility.GetFileName(filePath, true);

            if (string.IsNullOrEmpty(iconName))
            {
                BelraVex.UELogMan.LogError(string.Format("iconName is empty !, mIconFile == {0}, filePath == {1}",iconPathID,filePath), BelraVex.LoggerFile.LF_DEFAULT);
            }

            msIconNameCache.Add(iconPathID, iconName);
        }

        return iconName;
    }

    /// <summary>
    /// Same lookup as GetIconName but without the cache, so it resolves again and may log on every
    /// call.
    /// </summary>
    static public string GetSpNameById(uint iconPathID)
    {
        string iconName;
        string filePath = UEGlobal.GetGame().DataMan.GetPathByID(iconPathID);
        iconName = CommonUtility.GetFileName(filePath, true);

        if (string.IsNullOrEmpty(iconName))
        {
            BelraVex.UELogMan.LogError(string.Format("iconName is empty !, mIconFile == {0}, filePath == {1}", iconPathID, filePath), BelraVex.LoggerFile.LF_DEFAULT);
        }

        return iconName;
    }

    /// <summary>
    /// For From.Other, a new item is created from tid and filled from local data; for any other
    /// source, the item is taken from the host pack set by that id. Nothing opens when no item
    /// results.
    /// </summary>
    static public void ShowIvtrItemHover(uint tid, DlgEquipHover.From from = DlgEquipHover.From.Other)
    {
        UEIvtrItem item = null;
        if (from == DlgEquipHover.From.Other)
        {
            item = UEIvtrItem.CreateItem(tid, 0, 1, null);
            if (item != null)
                item.GetDetailDataFromLocal();
        }
        else
        {
            item = UEGlobal.GetHostPackSet() != null ? UEGlobal.GetHostPackSet().GetItem(tid) : null;
        }

        if (item != null)
        {
            ShowIvtrItemHover(item, from);
        }
    }

    /// <summary>
    /// Opens the equipment hover for equipment and the item hover for anything else; a null item is
    /// ignored.
    /// </summary>
    static public void ShowIvtrItemHover(UEIvtrItem ivtrItem, DlgEquipHover.From from = DlgEquipHover.From.Other, EQUIPMENT_SLOT slot = EQUIPMENT_SLOT.INVALID, int packIndex = -1)
    {
        if (ivtrItem == null)
            return;

        if (packIndex >= 0 && from == DlgEquipHover.From.DlgEquip)
        {
            UEInventory hostPack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK);
            if (hostPack != null)
            {
                UEIvtrItem hostPackItem = hostPack.GetItem(packIndex, false);

                if (hostPackItem != ivtrItem) // 有时候点击之后装备位置数据很快改变，防止显示错误的悬浮框，需要确认
                    return;
            }
        }

        if (ivtrItem.IsEquipment())
        {
            // When the hover comes from the equip pack or the equip panel and no slot was given,
            // the slot is taken from the item's own equip slot.
            if (from == DlgEquipHover.From.EquipPack || from == DlgEquipHover.From.DlgEquip)
            {
                if (slot == EQUIPMENT_SLOT.INVALID)
                {
                    UEIvtrEquip equip = ivtrItem as UEIvtrEquip;
                    if (equip != null)
                        slot = equip.GetEquipSlot();
                }
            }

            DlgEquipHover equipHover = UEGlobal.GetUIMan().OpenDialog<DlgEquipHover>(false);

            if (equipHover != null)
            {
                equipHover.Init(ivtrItem as UEIvtrEquip, from, slot, packIndex);
            }
        }
        else
        {
            DlgItemHover itemHover = UEGlobal.GetUIMan().OpenDialog<DlgItemHover>(false);
            // The item hover knows only Other and ItemPack, so every source other than Other is
            // passed as ItemPack.
            if (from == DlgEquipHover.From.Other)
            {
                itemHover.Init(ivtrItem, DlgItemHover.From.Other, packIndex);
            }
            else
            {
                itemHover.Init(ivtrItem, DlgItemHover.From.ItemPack, packIndex);
            }
        }
    }

    static public void ShowServantItemHover(UEHostServant.ServantItem item)
    {
        DlgServantInfo dlg = UEGlobal.GetUIMan().OpenDialog<DlgServantInfo>(false);
        if (dlg != null)
        {
            dlg.UpdateView(item, true, null);
        }
    }

    /// <summary>
    /// Level 0 uses a localized string; any other level gives "Lv." plus the number, for example
    /// "Lv.15".
    /// </summary>
    static public string GetLevelText(int lv)
    {
        if (lv == 0)
            return UEGlobal.GetString("RUNE_SKILL_LEVELZERO");

        return "Lv." + lv;
    }

    static public string GetExpText(int exp)
    {
        return "EXP+" + exp;
    }


    /// <summary>
    /// Green when the player's level reaches level, red otherwise; no notice is shown.
    /// </summary>
    static public UnityEngine.Color GetLevelTextColor(long level)
    {
        return CheckPlayerLevel(level, false) ? UnityEngine.Color.green : UnityEngine.Color.red;
    }


    static public string GetProgressText(long cur, long max)
    {
        return cur + "/" + max;
    }

    /// <summary>
    /// Returns false when the player's level is below level, optionally with an error notice; an
    /// equal level passes.
    /// </summary>
    static public bool CheckPlayerLevel(long level, bool showNotify = true)
    {
        if (UEGlobal.GetPlayerLevel() < level)
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("NOT_ENOUGH_LEVEL"), DlgTipMan.MessageType.ERROR, false);
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Only logs the tid as an error and opens nothing.
    /// </summary>
    public static void ShowCommonBuy(uint tid)
    {
        BelraVex.UELogMan.LogError("ShowCommonBuy..."+tid,BelraVex.LoggerFile.LF_DEFAULT);
    }

    /// <summary>
    /// Builds an '&amp;'-separated resource path ending in spriteName; the result is null when the
    /// asset is not a Texture.
    /// </summary>
    public static Texture LoadDungeonSprite(string spriteName)
    {
        return BelraVex.BelraVexRoot.ResMgr.GetAsset("Interface&Atlas&Textures&Source_Dungeon&" + spriteName) as Texture;    
    }


    /// <summary>
    /// Any label that is not marked red is set to white.
    /// </summary>
    public static void SetLabelRed(UILabel label, bool isRed)
    {
        label.color = isRed ? Color.red : Color.white;
    }

    //只响应vip会员开启/goVip/vipbuy,其他需求在程序代码处动态转化
    public static string FormatVipText(string vipStr)
    {
			// Looks up VIP_{n}_NEW for each number n from 0 through 21 that appears as a
			// substring; text containing none of them is returned unchanged.
			string str = vipStr;
	        for (int i = 0; i < 22; i++)
	        {
	            if (vipStr.Contains(i.ToString()))
	            {
	                str = vipStr.Replace(i.ToString(), UEGlobal.GetString(string.Format("VIP_{0}_NEW", i)));
	            }
	        }
	        return str;
    }

    /// <summary>
    /// Linear search of the mount list by tid. An unknown id gives an empty string, which makes
    /// ParseText leave a mount tag in place.
    /// </summary>
    public static string GetMountName(uint id)
    {
        List<UIDataMount> lst = UIDataUtil.GetLstMount();
        for (int i = 0; i < lst.Count; i++)
        {
            if (id == lst[i].tid)
            {
                return lst[i].name;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Same lookup over the wing list, with the same empty result for an unknown id.
    /// </summary>
    public static string GetWingName(uint id)
    {
        List<UIDataWing> lst = UIDataUtil.GetLstWing();
        for (int i = 0; i < lst.Count; i++)
        {
            if (id == lst[i].tid)
            {
                return lst[i].name;
            }
        }
        return string.Empty;
    }
};
