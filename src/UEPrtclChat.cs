/*
 * Turns incoming chat network packets into chat-window entries, NPC speech, dialogs and other UI
 * effects on the client. RegisterPrtclChat binds each handler to a protocol number; the handlers
 * check for a live session, cast the packet, and pass the text and attached data on. World and
 * channel chat go through HandleChatMsg, which first gives HandleSpecialChatSrc a chance to treat
 * small source ids as typed system notices. It then sends NPC lines through the text-id, talk and
 * bubble parsing in ShowNPCChat. Friend and private messages go through AddChatMessageData and the
 * chat and friend managers, which hold the per-friend message state.
 */
using UnityEngine;
using System;
using System.Text;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

/// <summary>
/// Holds only static handlers. None of them keeps its own state; all shared state lives behind
/// UEGlobal accessors.
/// </summary>
public class UEPrtclChat
{
    // 1 Continue
    // 0 Stop
    static int On_Protocol_ChatMessage(Protocol protocol)
    {
        // With no session the handler returns 1 (continue) and does nothing with the packet; the
        // same guard opens every handler in this class.
        UESession session = UEGlobal.GetSession();
        if (session == null)
            return 1;

        ChatMessage prtcl = (ChatMessage)protocol;

        // ChatMessage carries the sender in src_roleid, while WorldChat names the same field
        // roleid; both feed the same routine.
        int nRetVal = HandleChatMsg(prtcl.msg, prtcl.channel, prtcl.src_roleid, prtcl.emotion, prtcl.data, prtcl.src_vip);

        return nRetVal;
    }

    // 1 Continue
    // 0 Stop
    static int On_Protocol_WorldChat(Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
            return 1;

        WorldChat prtcl = (WorldChat)protocol;

        // The result of HandleChatMsg is passed straight back, so a 2 from a sender with no cached
        // name reaches the protocol dispatcher as well.
        int nRetVal = HandleChatMsg(prtcl.msg, prtcl.channel, prtcl.roleid, prtcl.emotion, prtcl.data, prtcl.src_vip);

        return nRetVal;
    }

    /// <summary>
    /// Decodes an optional item attached to a chat line into an inventory item with a count of 1,
    /// or returns null when there is nothing to show.
    /// </summary>
    static UEIvtrItem GenerateIvtrInfoFromOctets(LANRAREL.Common.Octets octets)
    {
        OctetsStreamLE okLE = UEDataUtil.ConvertOctetsToLE(octets);
        // The conversion runs before the size check, so both a failed conversion and an empty
        // payload give null rather than an attempt to unmarshal.
        if (okLE == null || octets.size() <= 0)
            return null;

        ChatEquipItemS2C equip = new ChatEquipItemS2C();
        equip.Unmarshal(okLE);

        UEIvtrItem item = null;
        // Only a cmd_id of 0 produces an item; any other value leaves the result null, so the chat
        // line is shown without an attachment.
        if (equip.cmd_id == 0)
        {
            item = UEIvtrItem.CreateItem((uint)equip.type, (uint)equip.expire_date, 1);
            if (item != null)
            {
                item.SetItemInfo(equip.content);
                item.BindState = equip.state;
                // The MD5 is refreshed after the content and bind state are set, so the digest
                // covers the final item state.
                item.UpdateInfoMD5();
            }
        }
        return item;
    }

    /// <summary>
    /// Return value: 0 when the message was handled or dropped, 2 when a player's name had to be
    /// requested first.
    /// </summary>
    private static int HandleChatMsg(LANRAREL.Common.Octets msgOct, byte channel, long src_roleid, byte emotion, LANRAREL.Common.Octets data, byte vip)
    {
        // Any source id from 1 to 11 is taken by the special-source path, which reports handled
        // even when its payload fails to parse, so such messages never reach the normal routing
        // below.
        if (HandleSpecialChatSrc(msgOct, channel, src_roleid, emotion, data))
            return 0;

        string str = UEDataUtil.UnmarshalString(msgOct);

        // Source id 0 is a system line: its text may hold a localisation key, which is expanded
        // before it is added with no speaker name.
        if (src_roleid == 0)
        {
            str = ReplaceKeyAndParams(str);
            UEGlobal.AddChatMessage(str, (UENetDef.ChatChannel)channel, src_roleid, null, 0, emotion, null, -1, vip);
            return 0;
        }
        else if (UENetDef.IsNPCID(src_roleid))
        {
            // NPC text is passed by ref, but ShowNPCChat posts the chat line itself, so the value
            // written back is not used here.
            ShowNPCChat(ref str, src_roleid, (UENetDef.ChatChannel)channel);
        }
        else if (UENetDef.IsPlayerID(src_roleid))
        {
            string name = UEGlobal.GetPlayerName(src_roleid, false);
            // With no cached name the line is not shown now; the brief-info request is sent and 2
            // is returned so the packet can be processed again once the name is known.
            if (string.IsNullOrEmpty(name))
            {
                UEGlobal.GetSession().RequestPlayerBriefInfo(src_roleid);

                // 由于申请名字的地方可能需要信息栏内的邮件，需要等待
                return 2;
            }
            else
            {
                // The attached data is decoded only when the name is known, so a deferred packet
                // does no item work on its first pass.
                UEIvtrItem item = GenerateIvtrInfoFromOctets(data);
                UEGlobal.AddChatMessage(str, (UENetDef.ChatChannel)channel, src_roleid, name, 0, emotion, item, -1, vip);
            }
        }

        // Source ids that are neither 0, special, NPC nor player fall through here and are dropped
        // silently.
        return 0;
    }

    /// <summary>
    /// Treats source ids 1 to 11 as CHAT_SRC_TYPE values. For example, a src_roleid of 12 or -3
    /// returns false, and 5 returns true after its case runs. Each case reads its payload field by
    /// field in a fixed order, so the reads must keep the server's layout.
    /// </summary>
    private static bool HandleSpecialChatSrc(LANRAREL.Common.Octets msgOct, byte channel, long src_roleid, byte emotion, LANRAREL.Common.Octets data)
    {
        if ((src_roleid <= 0) || (src_roleid >= 12))
            return false;

        CHAT_SRC_TYPE type = (CHAT_SRC_TYPE)src_roleid;

        switch (type)
        {
            case CHAT_SRC_TYPE.MSG_RENAME:
                {
                    // Rename notices carry their fields in data, not msgOct: role id, a short,
                    // then the new name as length-prefixed bytes.
                    OctetsStreamLE okLE = UEDataUtil.ConvertOctetsToLE(data);
                    if (okLE == null || data.size() <= 0)
                        break;

                    long roleid = okLE.unmarshal_long();
                    short charExtend = okLE.unmarshal_short();
                    LANRAREL.Common.Octets nameOct = new LANRAREL.Common.Octets(okLE.unmarshal_bytes());
                    string roleName = UEDataUtil.UnmarshalString(nameOct);

                    // 更新缓存
                    if (UEGlobal.GetPlayerInfoCache() != null)
                    {
                        // Writing the new name into the cache lets later chat lines from this role
                        // show it without another brief-info request.
                        UEGlobal.GetPlayerInfoCache().CachePlayerName(roleid, roleName, true);
                    }
                }
                break;
            case CHAT_SRC_TYPE.MSG_GM_BROADCAST:
                {
                    // GM broadcasts are plain strings in msgOct and always go to the world channel
                    // with source -1.
                    OctetsStreamLE okLE = UEDataUtil.ConvertOctetsToLE(msgOct);
                    if (okLE == null || msgOct.size() <= 0)
                        break;

                    string str = UEDataUtil.UnmarshalString(msgOct);
                    UEGlobal.AddChatMessage(str,UENetDef.ChatChannel.WORLD,-1,null,0,0,null,-1,0);
                }
                break;
            case CHAT_SRC_TYPE.MSG_LUCKY_DRAW:
                {
                    // Lottery payload: text id, item or servant id and result type; only the
                    // IvtrItem and Servant types produce a message.
                    OctetsStreamLE okLE = UEDataUtil.ConvertOctetsToLE(data);
                    if (okLE == null || data.size() <= 0)
                        break;

                    int text_id = okLE.unmarshal_int();
                    uint item_id = (uint)okLE.unmarshal_int();
                    UELottery.ResultType type1 = (UELottery.ResultType)okLE.unmarshal_int();
                    UEIvtrItem item = null;
                    if (type1 == UELottery.ResultType.IvtrItem || type1 == UELottery.ResultType.Servant)
                    {
                        string roleName = okLE.unmarshal_String();
                        // The text looked up by text_id is a format string whose {0} is the
                        // winner's name and {1} the item or servant name.
                        string safeString = UEGlobal.GetDataMan().GetTextByID((uint)text_id);
                        string itemName = null;
                        if (type1 == UELottery.ResultType.IvtrItem)
                        {
                            uint time = okLE.unmarshal_uint();
                            // The item's extra data is sent as a ushort length followed by that
                            // many single bytes; a length of 0 gives an empty array.
                            ushort fluff = okLE.unmarshal_ushort();
                            byte[] data1 = new byte[fluff];
                            for (int i = 0; i < data1.Length; i++)
                            {
                                data1[i] = okLE.unmarshal_byte();
                            }
                            item = UEIvtrItem.CreateItem(item_id, time, 1, data1);
                            UELinkIvtrItem linkItem = UELinkIvtrItem.CreateLinkItem(item);
                            // If no link can be made the name slot becomes empty, but the message
                            // is still built.
                            itemName = linkItem != null ? linkItem.GetText() : string.Empty;
                        }
                        else if (type1 == UELottery.ResultType.Servant)
                        {
                            DATA_TYPE dt;
                            DATA_BASE pDataBase = UEGlobal.GetDataMan().GetData(item_id, ID_SPACE.ID_SPACE_CONFIG, out dt);
                            // The name is looked up only when the id resolves to a servant config,
                            // so other config types leave itemName null.
                            if (dt == DATA_TYPE.DT_SERVANT_CONFIG)
                            {
                                UEHostServant.ServantItem i = UEGlobal.GetHostServant() != null ? UEGlobal.GetHostServant().GetServantItem(item_id) : null;
                                // The host's own servant is preferred; a fresh servant item is
                                // created from the id only when the host has none.
                                if (i == null)   i = UEHostServant.ServantItem.CreateServantItem(item_id);
                                if (i != null)
                                {
                                    itemName = i.GetName();
                                }
                            }
                        }

                        // Defaults to a world broadcast. It only becomes false when the lottery
                        // dialog is open and the winner's name equals the host player's name.
                        bool buyFromOther = true;
                        DlgLottery lottery = UEGlobal.GetUIMan().GetDialog<DlgLottery>();
                        if (lottery != null && lottery.IsShow())
                        {
                            // 在抽奖窗口打开的时候判断抽奖玩家是否本人
                            // 是本人之时判断购买者是否本人
                            string roleName2 = UEGlobal.GetHostPlayerName();
                            if (roleName2.Equals(roleName))
                            {
                                buyFromOther = false;
                            }
                        }

                        string result = string.Format(safeString, roleName, itemName);
                        if (buyFromOther)
                        {
                            // 购买者非本人走世界聊天广播
                            UEGlobal.AddChatMessage(result, UENetDef.ChatChannel.WORLD, -1, null, 0, 0, item, -1, 0);
                        }
                        else
                        {
                            // 购买者是本人，只在获得奖励物品的表现中添加聊天记录，不走世界聊天广播
                            if (UEGlobal.GetLottery() != null)
                            {
                                // For the host's own draw the text and item are queued on the
                                // lottery, to be shown with the reward rather than in world chat;
                                // without a lottery object the message is dropped.
                                UELottery.LotteryResultChatInfo info = new UELottery.LotteryResultChatInfo();
                                info.Msg = result;
                                info.Item = item;
                                UEGlobal.GetLottery().ResultChatInfos.Add(info);
                            }
                        }
                    }
                }
                break;
            case CHAT_SRC_TYPE.MSG_TASK:
                {
                    OctetsStreamLE dataLE = UEDataUtil.ConvertOctetsToLE(data);
                    if (dataLE == null || data.size() <= 0)
                        break;

                    // Task payload order: player id, name octets, message id, task id, then the
                    // channel byte that picks where the line is posted.
                    long player_id = dataLE.unmarshal_long();
                    LANRAREL.Common.Octets roleOct = dataLE.unmarshal_Octets();
                    string roleName = UEDataUtil.UnmarshalString(roleOct);
                    uint msgID = dataLE.unmarshal_uint();
                    int data1 = dataLE.unmarshal_int();
                    byte channelID = dataLE.unmarshal_byte();

                    UETaskMan taskMan = UEGlobal.GetTaskMan();
                    string suffix = taskMan.GetTaskDesStringByID((uint)data1, 0);
                    // The line is the role name with the task's description string appended
                    // directly, with no separator added.
                    string describe = roleName + suffix;
                    UEGlobal.AddChatMessage(describe, (UENetDef.ChatChannel)channelID, -1, null, 0, 0, null, -1, 0);
                }
                break;
            case CHAT_SRC_TYPE.MSG_LEAGUE_MEMBER_DEATH:
                {
                    // League death notices read from msgOct: level, map id, an x, y and z float
                    // position, caste byte, then the player's name.
                    OctetsStreamLE okLE = UEDataUtil.ConvertOctetsToLE(msgOct);
                    if (okLE == null || msgOct.size() <= 0)
                        break;

                    int playerLevel = okLE.unmarshal_int();
                    int mapID = okLE.unmarshal_int();
                    Vector3 vecCoord = new Vector3();
                    vecCoord.x = okLE.unmarshal_float();
                    vecCoord.y = okLE.unmarshal_float();
                    vecCoord.z = okLE.unmarshal_float();
                    byte casteType = okLE.unmarshal_byte();
                    string castName = string.Empty;
                    UELeagueUtils.FormatCasteName(out castName, casteType);
                    string playerName = okLE.unmarshal_String();

                    // The coordinate link lets the player jump to the death spot; its text fills
                    // {3} of CHAT_LEAGUE_DEATH_MSG.
                    UELinkCoordBase linkItem = UELinkCoordBase.CreateLinkItem(UEEditItemType.AnnounceCoord, vecCoord, mapID, playerLevel);
                    string msg = string.Format(UEGlobal.GetString("CHAT_LEAGUE_DEATH_MSG"), castName, playerName, playerLevel, linkItem.GetText());
                    UEGlobal.AddChatMessage(msg, UENetDef.ChatChannel.LEAGUE, -1, null, 0, 0, null, -1, 0);
                }
                break;
            case CHAT_SRC_TYPE.MSG_RECEIVE_FLOWER:
                {
                    OctetsStreamLE dataLE = UEDataUtil.ConvertOctetsToLE(data);
                    if (dataLE == null || data.size() <= 0)
                        break;

                    // Flower payload: two strings and a count, which fill {0}, {1} and {2} of the
                    // broadcast text.
                    string param1 = dataLE.unmarshal_String();
                    string param2 = dataLE.unmarshal_String();
                    int count = dataLE.unmarshal_int();

                    string description = string.Format(UEGlobal.GetString("CHAT_SEND_FLOWER_BROADCAST"), param1, param2, count);
                    UEGlobal.AddChatMessage(description, UENetDef.ChatChannel.WORLD, -1, null, 0, 0, null, -1, 0);

                    // 送珍稀花朵 触发特效
                    if (count > UEDataUtil.GetSpecialIDConfig().send_flowers[2])
                    {
                        DlgFlowerReceive pDlg = UEGlobal.GetUIMan().OpenDialog<DlgFlowerReceive>(false);
                        if (pDlg != null) 
                        {
                            pDlg.ShowTip(false);
                            pDlg.PlayEffect(count);
                        }
                    }
                }
                break;
            // 接收副本开启确认提示
            case CHAT_SRC_TYPE.MSG_INSTANCE_OPEN_REQ:
                {
                    // This case reads an error code, team id, map id and level from msgOct and
                    // passes them to the host player; nothing is added to chat here.
                    OctetsStreamLE dataLE = UEDataUtil.ConvertOctetsToLE(msgOct);
                    // Unlike most cases, the empty check here and in the next two cases uses the
                    // converted stream's size rather than the source octets.
                    if (dataLE == null || dataLE.size() <= 0)
                        break;

                    LANRAREL.NET_ERROR errCode = (LANRAREL.NET_ERROR)dataLE.unmarshal_int();
                    long team_id = dataLE.unmarshal_long();
                    int map_id = dataLE.unmarshal_int();
                    int high_level = dataLE.unmarshal_int();

                    if (UEGlobal.GetHostPlayer() != null)
                    {
                        UEGlobal.GetHostPlayer().HandleTeamDungeonError(errCode, team_id, map_id, high_level);
                    }
                }
                break;
            case CHAT_SRC_TYPE.MSG_TEAM_LOOT:
                {
                    OctetsStreamLE dataLE = UEDataUtil.ConvertOctetsToLE(data);
                    if (dataLE == null || dataLE.size() <= 0)
                        break;

                    // Loot payload: looter id, text id, item id, expiry, count, then a
                    // ushort-length item data block.
                    long roleid = dataLE.unmarshal_long();
                    int text_id = dataLE.unmarshal_int();
                    uint item_id = dataLE.unmarshal_uint();
                    uint expire = dataLE.unmarshal_uint();
                    uint itemCount = dataLE.unmarshal_uint();

                    ushort dataSize = dataLE.unmarshal_ushort();
                    byte[] itemData = new byte[dataSize];
                    for (int i = 0; i < itemData.Length; i++)
                    {
                        itemData[i] = dataLE.unmarshal_byte();
                    }
                    // The item is always built with a count of 1.
                    UEIvtrItem item = UEIvtrItem.CreateItem(item_id, expire, 1, itemData);
                    UELinkIvtrItem linkItem = UELinkIvtrItem.CreateLinkItem(item);
                    string itemName = linkItem != null ? linkItem.GetText() : string.Empty;

                    string desc = null;
                    // The host sees the self text, with {0} the text id and {1} the item link;
                    // others get the looter's name first, shifting those to {1} and {2}.
                    if (roleid == UEGlobal.GetHostPlayerID())
                    {
                        desc = string.Format(UEGlobal.GetString("CHAT_SELF_MEMBER_LOOT"), text_id, itemName);
                    }
                    else
                    {
                        desc = string.Format(UEGlobal.GetString("CHAT_TEAM_MEMBER_LOOT"), UEGlobal.GetPlayerName(roleid, true), text_id, itemName);
                    }
                    UEGlobal.AddChatMessage(desc, UENetDef.ChatChannel.TEAM, -1, null, 0, 0, item, -1, 0);
                }
                break;
            case CHAT_SRC_TYPE.MSG_LEAGUE_BOSS_ACTIVITY_START:
                {
                    OctetsStreamLE dataLE = UEDataUtil.ConvertOctetsToLE(data);
                    if (dataLE == null || dataLE.size() <= 0)
                        break;

                    // Boss activity payload: league name, boss name, caste byte, leader level, map
                    // id, an x, y and z position, then the boss template id.
                    string leagueName = dataLE.unmarshal_String();
                    string bossName = dataLE.unmarshal_String();
                    byte casteType = dataLE.unmarshal_byte();
                    int leadLevel = dataLE.unmarshal_int();
                    int mapID = (int)dataLE.unmarshal_uint();
                    Vector3 vecCoord = new Vector3();
                    vecCoord.x = dataLE.unmarshal_float();
                    vecCoord.y = dataLE.unmarshal_float();
                    vecCoord.z = dataLE.unmarshal_float();
                    uint bossTempleteID = dataLE.unmarshal_uint();
                    string monsterName = string.Empty;
                    DATA_TYPE dt;
                    // If the template id does not resolve to a MONSTER_CONFIG, the monster name
                    // stays empty rather than failing.
                    MONSTER_CONFIG config = UEGlobal.GetDataMan().GetData(bossTempleteID, ID_SPACE.ID_SPACE_CONFIG, out dt) as MONSTER_CONFIG;
                    if (config != null)  monsterName = config.name;

                    string castName = string.Empty;
                    UELeagueUtils.FormatCasteName(out castName, casteType);
                    UELinkCoordBase linkItem = UELinkCoordBase.CreateLinkItem(UEEditItemType.AnnounceCoord, vecCoord, mapID, leadLevel);
                    // Format slots: {0} league, {1} caste, {2} boss name, {3} coordinate link, {4}
                    // monster name from config.
                    string msg = string.Format(UEGlobal.GetString("CHAT_LEAGUE_BOSS_START"), leagueName, castName, bossName, linkItem.GetText(), monsterName);
                    UEGlobal.AddChatMessage(msg, UENetDef.ChatChannel.WORLD, -1, null, 0, 0, null, -1, 0);
                }
                break;
            // 玩家发起帮会祭坛物品的捐献请求
            case CHAT_SRC_TYPE.MSG_LEAGUE_HELP_SACRIFICE:
                {
                    OctetsStreamLE dataLE = UEDataUtil.ConvertOctetsToLE(msgOct);
                    if (dataLE == null || msgOct.size() <= 0)
                        break;

                    // The help request payload in msgOct is player id, altar id, sacrifice id,
                    // help id, role name and a random token.
                    long playerID = dataLE.unmarshal_long();
                    int altarID = dataLE.unmarshal_int();
                    int sacrificeID = dataLE.unmarshal_int();
                    long helpID = dataLE.unmarshal_long();
                    string roleName = dataLE.unmarshal_String();
                    int rand_token = dataLE.unmarshal_int();

                    // 在祭坛界面的协助物品列表中添加一项
                    UESacrificeHelp helpInfo = UEEditItemBase.CreateItem(UEEditItemType.Sacrifice) as UESacrificeHelp;
                    helpInfo.RoleId = playerID;
                    if (UEGlobal.GetPlayerInfoCache() != null)
                    {
                        // Caching the requester's name here means later references to this role id
                        // resolve without a brief-info request.
                        UEGlobal.GetPlayerInfoCache().CachePlayerName(playerID, roleName, true);
                    }
                    helpInfo.SacrificeId = sacrificeID;
                    helpInfo.AltarId = altarID;
                    helpInfo.AltarToken = rand_token;

                    // 帮会频道信息
                    if (UEGlobal.GetDataMan() != null)
                    {
                        DATA_TYPE dt;
                        SACRIFICE_CONFIG sInfo = UEGlobal.GetDataMan().GetData((uint)sacrificeID, ID_SPACE.ID_SPACE_CONFIG, out dt) as SACRIFICE_CONFIG;
                        if (sInfo != null)
                        {
                            // A league chat line is posted only if the data manager, the sacrifice
                            // config and the created item all exist; otherwise the entry is
                            // silently skipped.
                            UEIvtrItem castItem = UEIvtrItem.CreateItem((uint)sInfo.info.ItemId, 0, sInfo.info.ItemCount);
                            if (castItem != null)
                            {
                                helpInfo.Name = string.Format(UEGlobal.GetString("SACRIFICE_RELEASE_HELP"), roleName, sInfo.info.ItemCount, castItem.Name);
                                helpInfo.CreateContent();
                                UEGlobal.AddChatMessage(helpInfo.GetText(), UENetDef.ChatChannel.LEAGUE, -1, null, 0, 0, null, -1, 0);
                            }
                        }
                    }

                    // The requester alone also gets a notice that the help request was sent.
                    if (playerID == UEGlobal.GetHostPlayerID())
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("SACRIFICE_RELEASE_HELP_OK"), DlgTipMan.MessageType.ERROR, false);
                    }
                }
                break;
            // 其他玩家完成了当前玩家的祭坛物品请求
            case CHAT_SRC_TYPE.MSG_LEAGUE_HELP_SACRIFICE_RE:
                {
                    OctetsStreamLE dataLE = UEDataUtil.ConvertOctetsToLE(msgOct);
                    if (dataLE == null || msgOct.size() <= 0)
                        break;

                    // Completion payload: player id, altar id, sacrifice id, helper id, player
                    // name, helper name.
                    long playerID = dataLE.unmarshal_long();
                    int altarID = dataLE.unmarshal_int();
                    int sacrificeID = dataLE.unmarshal_int();
                    long helperID = dataLE.unmarshal_long();
                    string playerName = dataLE.unmarshal_String();
                    string helperName = dataLE.unmarshal_String();

                    // 帮会频道信息
                    UESacrificeMan sacrificeMan = UEGlobal.GetSacrificeMan();
                    DATA_TYPE dt;
                    SACRIFICE_CONFIG sInfo = UEGlobal.GetDataMan().GetData((uint)sacrificeID, ID_SPACE.ID_SPACE_CONFIG, out dt) as SACRIFICE_CONFIG;
                    if (sInfo != null)
                    {
                        string itemName = UEDataUtil.GetItemName((uint)sInfo.info.ItemId);
                        int count = sInfo.info.ItemCount;
                        // The league line is skipped when the item name is missing or the
                        // configured count is not positive.
                        if (!string.IsNullOrEmpty(itemName) && count > 0)
                        {
                            UEGlobal.AddChatMessage(string.Format(UEGlobal.GetString("SACRIFICE_RE_IN_LEAGUE_CHANNEL"), playerName, helperName, itemName, count), UENetDef.ChatChannel.LEAGUE, -1, null, 0, 0, null, -1, 0);
                        }
                    }
                }
                break;
            default:
                {
                    // Ids 1 to 11 with no case of their own still show their text, key-expanded,
                    // in world chat, and the type is logged as an error.
                    OctetsStreamLE okLE = UEDataUtil.ConvertOctetsToLE(msgOct);
                    if (okLE == null || msgOct.size() <= 0)
                        break;

                    string str = UEDataUtil.UnmarshalString(msgOct);
                    str = ReplaceKeyAndParams(str);
                    UEGlobal.AddChatMessage(str, UENetDef.ChatChannel.WORLD, -1, null, 0, 0, null, -1, 0);
                    BelraVex.UELogMan.LogError("Unhandle Special Chat Src, type == " + type, BelraVex.LoggerFile.LF_DEFAULT);
                }
                break;
        }

        // Reached for every id from 1 to 11, including when a case breaks early on an empty
        // payload, so the caller always stops normal handling for them.
        return true;
    }

    private static bool IsChatShowBubble(ref string str)
    {
        bool bRet = str.StartsWith("@bubble");
        if (bRet)
        {
            str = str.Substring(7);
        }
        return bRet;
    }

    /// <summary>
    /// The parameter is not ref, so the stripped copy stays local. A string that starts with "@"
    /// but has no number after it still returns true, with id set to -1.
    /// </summary>
    private static bool IsChatReferToTextID(string str, ref int id)
    {
        bool bRet = str.StartsWith("@");
        if (bRet)
        {
            str = str.Substring(1);
            if (!int.TryParse(str, out id))
            {
                id = -1;
            }
        }
        return bRet;
    }

    /// <summary>
    /// Parses "$dialog&lt;id&gt;[,&lt;text&gt;]". For example "$dialog12,hello" gives id 12 and
    /// dialogMsg "hello". With no comma dialogMsg keeps the caller's value, and a bad id gives -1
    /// while the method still returns true.
    /// </summary>
    public static bool IsChatReferToTalkID(string str, ref int id, ref string dialogMsg)
    {
        bool bRet = str.StartsWith("$dialog");
        if (bRet)
        {
            str = str.Substring(7);
            int seperator = str.IndexOfAny(new char[] { ',' }, 0);
            string id_str = string.Empty;
            if (seperator >= 0)
            {
                id_str = str.Substring(0, seperator);
                dialogMsg = str.Substring(seperator + 1);
            }
            else
            {
                id_str = str;
            }

            if (!int.TryParse(id_str, out id))
            {
                id = -1;
            }
        }

        return bRet;
    }

    /// <summary>
    /// Routes an NPC line either to a talk dialog or to the chat window, with an optional speech
    /// bubble over the NPC.
    /// </summary>
    public static void ShowNPCChat(ref string msg, long roleId, UENetDef.ChatChannel channel)
    {
        // Keys are expanded first, so the bubble, text-id and dialog prefixes are matched against
        // the expanded text.
        msg = ReplaceKeyAndParams(msg);

        // The bubble prefix must be removed before the text-id check, because "@bubble" itself
        // starts with "@" and would otherwise be read as a text id of -1.
        bool bBubble = IsChatShowBubble(ref msg);

        int talkId = -1;
        int textId = -1;
        string safeString = "original";
        bool isTalk = false;
        string dialogMsg = string.Empty;

        if (IsChatReferToTextID(msg, ref textId))
        {
            // A text id points to stored talk text, which may itself be a "$dialog" reference; the
            // text is shown unparsed, without going through UIUtility.ParseText.
            safeString = UEGlobal.GetDataMan().GetTalkTextByID((uint)textId);
            isTalk = IsChatReferToTalkID(safeString, ref talkId, ref dialogMsg);
        }
        else
        {
            isTalk = IsChatReferToTalkID(msg, ref talkId, ref dialogMsg);
            if (!isTalk)
            {
                // Plain text is parsed for display only when it is neither a text id nor a dialog
                // reference.
                safeString = UIUtility.ParseText(msg);
            }
        }

        if (isTalk)
        {
            UEDialogMan dialogMan = UEGlobal.GetDialogMan();
            // A dialog reference opens the talk window instead of posting to chat, and the bubble
            // flag is then ignored.
            dialogMan.ShowTalk((uint)talkId, UETalkType.NONE, dialogMsg);
        }
        else
        {
            if (bBubble)
            {
                // The bubble appears only if the speaking object is currently present; the chat
                // line is added either way.
                UEObject speaker = UEGlobal.GetObj(roleId, 0u);
                if (speaker != null)
                {
                    speaker.PopInfo(safeString);
                }
            }
            UEGlobal.AddChatMessage(safeString, channel, -1, null, 0, 0, null, -1, 0);
        }
    }

    /// <summary>
    /// Expands
    /// "&lt;prefix&gt;&lt;keyMark&gt;&lt;key&gt;&lt;paramMark&gt;&lt;p1&gt;&lt;paramMark&gt;&lt;p2&gt;..."
    /// into the prefix plus the Lua table string for the key, formatted with the params. For
    /// example "Hi K greet P Bob" (K and P as marks) gives "Hi " plus the greet string with {0} =
    /// "Bob".
    /// </summary>
    public static string ReplaceKeyAndParams(string msg)
    {
        try
        {
            if (UEGlobal.GetClientSpecialConf() != null)
            {
                string strKeyMark = UEGlobal.GetClientSpecialConf().LuaTableKeyMark;
                string strParamMark = UEGlobal.GetClientSpecialConf().LuaTableParamMark;

                int indexOfKeyMark = msg.IndexOf(strKeyMark);
                // With no key mark, or with no special config, the message comes back unchanged.
                if (indexOfKeyMark < 0)
                    return msg;
                string strBack = msg.Substring(0, indexOfKeyMark);
                string strCut = msg.Substring(indexOfKeyMark + strKeyMark.Length);
                // Empty pieces are dropped, so two marks in a row do not create an empty
                // parameter, and later parameters move down one index.
                string[] arrayStr = strCut.Split(new string[] { strParamMark }, StringSplitOptions.RemoveEmptyEntries);
                if (arrayStr != null && arrayStr.Length > 0)
                {
                    string strKey = arrayStr[0];
                    string strResult = UEGlobal.GetLuaTableString(strKey);

                    bool bContainsParam = arrayStr.Length > 1;
                    if (bContainsParam)
                    {
                        object[] paramArray = new object[arrayStr.Length - 1];
                        for (int i = 0; i < paramArray.Length; ++i)
                        {
                            paramArray[i] = arrayStr[i + 1];
                        }
                        // The parameters are passed as strings, so numeric format specifiers in
                        // the looked-up text act on text rather than numbers.
                        strResult = string.Format(strResult, paramArray);
                    }
                    return strBack + strResult;
                }
            }
        }
        catch (System.Exception ex)
        {
            // Any failure, such as a format string asking for more parameters than were sent, is
            // logged, and the original message is returned in place of a partial result.
            BelraVex.UELogMan.LogError(msg + " ReplaceKeyAndParams Error !\n" + ex.ToString(), BelraVex.LoggerFile.LF_DEFAULT);
        }
        return msg;
    }

    // 1 Continue
    // 0 Stop
    static int On_Protocol_GetMessage_Re(Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
            return 1;

        // Full history for one friend: on success the friend's stored messages are cleared and
        // rebuilt from this reply.
        GetMessage_Re prtcl = (GetMessage_Re)protocol;

        NET_ERROR errCode = (NET_ERROR)prtcl.retcode;
        if (errCode != NET_ERROR.ERROR_SUCCEED)
        {
            UEGlobal.NotifyNetError(errCode);
            return 0;
        }


        if (prtcl.messages != null && UEGlobal.GetChatMan() != null)
        {
            // Clearing before the loop keeps a repeated history fetch from duplicating lines.
            UEGlobal.GetChatMan().ClearFriendMsg(prtcl.opposite_roleid);
            for (int i = 0; i < prtcl.messages.Count; i++)
            {
                // Entries that are not MessageInfo are skipped rather than failing the whole
                // reply.
                MessageInfo info = prtcl.messages[i] as MessageInfo;
                if (info != null)
                {
                    string msg = UEDataUtil.UnmarshalString(info.msg);
                    UEIvtrItem item = GenerateIvtrInfoFromOctets(info.data);
                    // History lines are added with the flag set to true, unlike the false used by
                    // AddChatMessageData for live messages.
                    UEGlobal.AddFriendChatMessage(msg, (MsgOrientation)info.orientation, info.roleid, true, info.emotion, item, info.timestamp, info.src_vip);
                }
            }
            // The view is rebuilt once after all lines are added, not once per message.
            UEGlobal.GetChatMan().RebuildFriendChatContent(prtcl.opposite_roleid);
        }
        return 0;
    }

    // 1 Continue
    // 0 Stop
    static int On_Protocol_GetNewMessage_Re(Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
            return 1;

        // Unread messages for a friend: each is appended, then reported back as read through the
        // friend manager.
        GetNewMessage_Re prtcl = (GetNewMessage_Re)protocol;

        NET_ERROR errCode = (NET_ERROR)prtcl.retcode;
        if (errCode != NET_ERROR.ERROR_SUCCEED)
        {
            UEGlobal.NotifyNetError(errCode);
            return 0;
        }


        if (prtcl.messages != null)
        {
            for (int i = 0; i < prtcl.messages.Count; i++)
            {
                MessageInfo info = prtcl.messages[i] as MessageInfo;
                if (info != null)
                {
                    //临时信息
                    AddChatMessageData(info.msg, info.data, info.roleid, (MsgOrientation)info.orientation, info.emotion, info.timestamp, info.src_vip);

                    UEFriendMan friendMan = UEGlobal.GetFriendMan();
                    if (friendMan != null)
                    {
                        //设置为read
                        MessageInfo info1 = new MessageInfo();
                        info1.msg = null;
                        info1.roleid = info.roleid;

                        LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.MessageInfo> newmsgs = new LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.MessageInfo>();
                        newmsgs.Add(info1);
                        friendMan.ResetFriendsNewMsgs(newmsgs);
                    }
                }
            }
            // The chat manager is used here without the null check made in the history handler.
            UEGlobal.GetChatMan().RebuildFriendChatContent(prtcl.opposite_roleid);
        }
        return 0;
    }


    /// <summary>
    /// Decodes the text and optional item of a live friend message and adds it with the history
    /// flag false; time -1 and vip 0 are the defaults.
    /// </summary>
    static ChatMsg AddChatMessageData(LANRAREL.Common.Octets msg, LANRAREL.Common.Octets data, long friendRoleId, MsgOrientation orientation, byte emotion, long time = -1, int vip = 0)
    {
        string str = UEDataUtil.UnmarshalString(msg);
        UEIvtrItem item = GenerateIvtrInfoFromOctets(data);
        return UEGlobal.AddFriendChatMessage(str, orientation, friendRoleId, false, emotion, item, time, vip);
    }

    // 1 Continue
    // 0 Stop
    static int On_Protocol_NotifyNewMessage(Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
            return 1;

        // A notification only names the friend; the messages themselves are fetched or counted
        // separately.
        NotifyNewMessage prtcl = (NotifyNewMessage)protocol;

        UEChatMan chatMan = UEGlobal.GetChatMan();
        if (chatMan != null)
        {
            // If that friend's chat is open, the unread messages are fetched at once, and their
            // reply is handled by On_Protocol_GetNewMessage_Re.
            if (chatMan.IsChattingWithFriend(prtcl.opposite_roleid)) {
                UEC2SDlv.GetNewMessage(prtcl.opposite_roleid);
            } else {
                // Otherwise the friend is marked as having new messages; if the friend dialog
                // exists, mail and friend data are fetched again so it can show the change.
                chatMan.AddSavedFriendNewMsg(prtcl.opposite_roleid);
                DlgChatFriend dlg = UEGlobal.GetUIMan().GetDialog<DlgChatFriend>();
                if (dlg != null)
                {
                    UEC2SDlv.GetMailAndFriendData();
                }
            }
        }
        return 0;
    }

    // 1 Continue
    // 0 Stop
    static int On_Protocol_PrivateChat(Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
            return 1;

        PrivateChat prtcl = (PrivateChat)protocol;

        UEFriendMan friendMan = UEGlobal.GetFriendMan();
        if (friendMan != null)
        {
            // The message is stored as incoming with time -1, so it has no server timestamp.
            ChatMsg pMsg = AddChatMessageData(prtcl.msg, prtcl.data, prtcl.src_roleid, MsgOrientation.IN, prtcl.emotion, -1, prtcl.src_vip);

            // When the stored message has no sender name, the id and the name sent in the packet
            // are filled in.
            if (pMsg != null && string.IsNullOrEmpty(pMsg.playerName))
            {
                pMsg.playerID = prtcl.src_roleid;
                pMsg.playerName = UEDataUtil.UnmarshalString(prtcl.src_name);
            }

            UEChatMan chatMan = UEGlobal.GetChatMan();
            if (chatMan != null)
            {
                // In an open conversation the friend is moved to the recent list and the view is
                // redrawn; otherwise only the text is cached as a pending new message.
                if (chatMan.IsChattingWithFriend(prtcl.src_roleid))
                {
                    friendMan.AddRecentlyChatFriend(prtcl.src_roleid);
                    chatMan.RebuildFriendChatContent(prtcl.src_roleid);
                }
                else
                {
                    chatMan.AddCachedNewMsg(prtcl.src_roleid, UEDataUtil.UnmarshalString(prtcl.msg));
                }
            }
        }
        return 0;
    }

    static int On_Protocol_WorldChatReport_Re(Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
            return 1;

        WorldChatReport_Re prtcl = (WorldChatReport_Re)protocol;
        NET_ERROR errCode = (NET_ERROR)prtcl.retcode;
        if (errCode != NET_ERROR.ERROR_SUCCEED)
        {
            UEGlobal.NotifyNetError(errCode);
            return 0;
        }

        // A successful report triggers a fresh fetch of the black list, then a notice to the
        // player.
        UEC2SDlv.GetBlackList();

        UEGlobal.ShowNotify(UEGlobal.GetString("CHAT_REPORT_SUCCESS"), DlgTipMan.MessageType.ERROR, false);

        return 0;
    }

    // 1 Continue
    // 0 Stop
    static int On_Protocol_PublicChat_Re(Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
            return 1;

        // Only failures are acted on; a successful public chat reply needs no client action.
        PublicChat_Re prtcl = (PublicChat_Re)protocol;

        NET_ERROR errCode = (NET_ERROR)prtcl.retcode;
        if (errCode != NET_ERROR.ERROR_SUCCEED)
        {
            UEGlobal.NotifyNetError(errCode);
            return 0;
        }

        return 0;
    }

    /// <summary>
    /// A null handler leaves every chat protocol unbound. Each binding pairs a protocol number with
    /// one of this class's handlers, and a second registration under the same number would depend
    /// on ProtocolHandler's own rules.
    /// </summary>
    public static void RegisterPrtclChat(ProtocolHandler handler)
    {
        if (handler == null)
            return;

        handler.RegisterHandler(113, new HandlerStub(On_Protocol_ChatMessage, 2));
        handler.RegisterHandler(112, new HandlerStub(On_Protocol_WorldChat, 2));

        handler.RegisterHandler(436, new HandlerStub(On_Protocol_GetMessage_Re, 2));
        handler.RegisterHandler(438, new HandlerStub(On_Protocol_GetNewMessage_Re, 2));
        handler.RegisterHandler(439, new HandlerStub(On_Protocol_NotifyNewMessage, 2));
        handler.RegisterHandler(111, new HandlerStub(On_Protocol_PrivateChat, 2));

        handler.RegisterHandler(119, new HandlerStub(On_Protocol_WorldChatReport_Re, 2));
        handler.RegisterHandler(117, new HandlerStub(On_Protocol_PublicChat_Re, 2));
    }

}
