using System;
using System.Collections.Generic;
using System.Reflection;
using BelraVex;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;
using UnityEngine;
using Xunit;

/// <summary>
/// The economy and service jobs: server messages go through the game's own dispatch
/// (UEGSCmd.CreateS2CCmd + UEGSCmdHandler, or Protocol decode + ProtocolHandler) and the tests
/// check the state the host's managers keep.
/// </summary>
public class EconomyTests
{
    /// <summary>
    /// What ProtocolHandler.On_Protocol_GameDataSend does with a command: the class comes from the
    /// id, it reads the whole command, then the registered handler runs.
    /// </summary>
    private static UEGSCmd Dispatch(OctetsStreamLE data)
    {
        data.position(0);
        UEGSCmd cmd = UEGSCmd.CreateS2CCmd(data.unmarshal_ushort());
        Assert.NotNull(cmd);
        data.position(0);
        cmd.UnMarshal(data);
        Assert.Equal(0, new UEGSCmdHandler().ProcessCmd(cmd));
        return cmd;
    }

    private static OctetsStreamLE Cmd(int id)
    {
        OctetsStreamLE os = new OctetsStreamLE();
        os.marshal((ushort)id);
        return os;
    }

    /// <summary>
    /// The protocol as it arrives: encoded, rebuilt from its id by Protocol.Create, then handed to
    /// the game's registered handlers.
    /// </summary>
    private static void Receive(Protocol sent, int expected = 0)
    {
        ProtocolList.RegisterProtocols();
        OctetsStream os = new OctetsStream();
        sent.Encode(os);
        int type = (int)os.uncompact_uint32();
        Octets body = new Octets();
        os.unmarshal(body);
        Protocol p = Protocol.Create(type);
        Assert.NotNull(p);
        p.unmarshal(new OctetsStream(body));
        ProtocolHandler handler = new ProtocolHandler();
        handler.RegisterPrtHandler();
        Assert.Equal(expected, handler.Process(p));
    }

    [Fact]
    public void RankListOpensItsBoardFromTheRankTableAndShowsTheServersPage()
    {
        using (new HostScope())
        {
            HostScope.Register<DlgRanksMain>();
            HostScope.Register<DlgRankPlayerlevel>();
            DlgRanksMain main = UEGlobal.GetUIMan().OpenDialog<DlgRanksMain>(false);
            try
            {
                // The roots of the Rank table in RankType order; the Level root folds open its
                // sub-lists, and its first opens the level board.
                List<DlgGridCell> roots = main._rankScrollView.GetCellList();
                Assert.Equal(9, roots.Count);
                main._rankScrollView.SelectCell((int)DlgRanksMain.RankType.PLAYER_LEVEL_RANK);
                DlgRanksMainCell level = (DlgRanksMainCell)roots[1];
                Assert.Equal("Level", level.NameLabel.text);
                Assert.Equal(5, level.SubScrollView.GetCellList().Count);
                DlgRankPlayerlevel board = UEGlobal.GetUIMan().GetDialog<DlgRankPlayerlevel>();
                Assert.NotNull(board);

                GetIntimeTop_Re page = new GetIntimeTop_Re { tid = 2001, maxsize = 2, selfrank = 2 };
                foreach (string name in new[] { "Aron", "Lina" })
                {
                    TopItem item = new TopItem();
                    item.roleid = name.Length * 100 + page.items.Count;
                    item.name = Octets.wrap(name, "UNICODE");
                    item.value = 30 - page.items.Count;
                    page.items.Add(item);
                }
                Receive(page);
                List<DlgGridCell> rows = board._scrollView.GetCellList();
                DlgRankCell second = (DlgRankCell)rows[1];
                Assert.Equal("2", second._rank.text);
                Assert.Equal("Lina", second._name.text);
                Assert.Equal("29", second._lv.text);
                Assert.Equal("2", board._hostRank.text);
                Assert.Equal("Page 1/1", board._pageLabel.text);
            }
            finally
            {
                main.Close();
            }
        }
    }

    [Fact]
    public void AuctionRepliesKeepListingsSoldFlagBarsAndPage()
    {
        using (HostScope host = new HostScope())
        {
            // The shipped kinds of goods, and a potion's price limits as DlgAuctionSellSetting reads them.
            Assert.Equal(3, UIDataUtil.GetLstAuctionType().Count);
            // The detailed search's kinds (DlgAuctionInquiry), from AuctionConfig with their names.
            UEAuctionConf kinds = UEGlobal.GetXmlConfigMan().GetConfig<UEAuctionConf>(UEXmlConfigMan.ConfigType.Auction);
            Assert.Equal(new[] { 1, 2 }, kinds.DataList.ConvertAll(k => k.id));
            Assert.Equal("Charms and ores", kinds.DataList[1].name);
            DATA_TYPE type;
            DATA_ESSENCE potion = host.Game.DataMan.GetData(21001, ID_SPACE.ID_SPACE_ESSENCE, out type) as DATA_ESSENCE;
            Assert.Equal(1u, potion.item_prop.auction_price_min);
            Assert.Equal(20u, potion.item_prop.auction_price_max);
            UEAuctionMan auction = host.User.AuctionMan;
            AuctionOpen_Re open = new AuctionOpen_Re();
            open.auction_detail.info.auction_id = 77;
            open.auction_detail.info.price = 1200;
            open.auction_detail.info.count = 3;
            open.auction_detail.info.end_time = 1765700000L;
            Receive(open);
            Assert.Single(auction.AuctionList);
            Assert.Equal(77u, auction.AuctionList[0].AuctionId);
            Assert.Equal(1200u, auction.AuctionList[0].Price);
            Assert.Equal(UEAuctionMan.AUCTIONCELL_STATE.SELL, auction.AuctionList[0].state);

            // A refused listing adds nothing.
            AuctionOpen_Re refused = new AuctionOpen_Re();
            refused.retcode = 5;
            Receive(refused);
            Assert.Single(auction.AuctionList);

            Receive(new AuctionNotify());
            Assert.True(auction.HaveSoldAuction);
            // Taking a mail's attachment re-checks the list: only a selling entry is left.
            GetAuctionMailAttach_Re attach = new GetAuctionMailAttach_Re();
            attach.mail_id = 9;
            attach.have_cash = 1;
            Receive(attach);
            Assert.False(auction.HaveSoldAuction);
            Assert.Single(auction.AuctionList);

            UnlockAuctionBar_Re bars = new UnlockAuctionBar_Re();
            bars.auction_bar_unlocked = 3;
            Receive(bars);
            Assert.Equal(UEAuctionMan.INIT_BAR_LOCK + 3, auction.HostBarlock);

            AuctionListWithFilters_Re page = new AuctionListWithFilters_Re();
            page.begin = 1;
            page.total = 3;
            Receive(page);
            Assert.Equal(1u, auction.CurPage);
            Assert.Equal(3u, auction.TotalPage);
            // A page past the end (listings expired meanwhile) turns into a search of the last one.
            page.begin = 5;
            Receive(page);
            Assert.Equal(2u, auction.CurPage);
            Assert.Equal(3u, auction.TotalPage);
        }
    }

    [Fact]
    public void AuctionMailAttachWithoutTheHostUserIsHandled()
    {
        using (HostScope host = new HostScope())
        {
            // A reply that comes in once the host user is gone (no auction manager).
            host.Game.GameRun.HostUser = null;
            GetAuctionMailAttach_Re attach = new GetAuctionMailAttach_Re();
            attach.mail_id = 9;
            attach.have_cash = 1;
            Receive(attach);
        }
    }

    [Fact]
    public void AuctionSearchOfOnePageSetsThePageSliderToItsStart()
    {
        using (new HostScope())
        {
            HostScope.Register<DlgAuctionFilter>();
            DlgAuctionFilter filter = UEGlobal.GetUIMan().OpenDialog<DlgAuctionFilter>(false);
            try
            {
                // One listing (a potion): the result's first and only page.
                AuctionListWithFilters_Re page = new AuctionListWithFilters_Re();
                page.begin = 0;
                page.total = 1;
                AuctionDetail listing = new AuctionDetail();
                listing.info.auction_id = 78;
                listing.info.price = 5;
                listing.item.id = 21001;
                listing.item.total_count = 1;
                page.auction_details.Add(listing);
                Receive(page);
                Assert.Equal("1/1", filter.PageLabel.text);
                Assert.Equal(0f, filter._pageSlider.value);
            }
            finally
            {
                filter.Close();
            }
        }
    }

    [Fact]
    public void AuctionUnlockQuoteSumsEachLockedSlotUpToTheTappedCell()
    {
        using (HostScope host = new HostScope())
        {
            UEAuctionMan auction = host.User.AuctionMan;
            // The stall's sixteen slots, none bought yet.
            UnlockAuctionBar_Re bars = new UnlockAuctionBar_Re();
            bars.auction_bar_unlocked = 0;
            Receive(bars);
            // DlgAuctionSelfCell quotes by its cell's index from 0 (slots below HostBarlock are
            // open): the first locked slot alone costs 180, it and the next 180 + 200.
            Assert.Equal(180, auction.GetUnlockCash(16));
            Assert.Equal(380, auction.GetUnlockCash(17));
            Assert.Equal(0, auction.GetUnlockCash(15));
        }
    }

    [Fact]
    public void LuckyDrawDataSetsFreeDrawsAndCooldownsAndResultKeepsTheWonItems()
    {
        UELottery lottery = new UELottery();
        using (new HostScope(lottery))
        {
            // Two free money draws after 90 s; one free cash draw now.
            Dispatch(Cmd(145).marshal((byte)2).marshal(90).marshal((byte)1).marshal(0));
            Assert.False(lottery.IsMoneyFree());
            Assert.Equal(90, lottery.GetMoneyLeftSecond());
            Assert.True(lottery.IsCashFree());
            lottery.Tick(89999);
            Assert.True(lottery.IsMoneyCoolingDown());
            lottery.Tick(1);
            Assert.True(lottery.IsMoneyFree());
            Assert.Equal(2, lottery.MoneyLeftTimes);
            // A cooldown run out leaves no time to wait, however long ago it ended.
            lottery.Tick(5000);
            Assert.Equal(0, lottery.GetMoneyLeftSecond());
            Assert.Equal(0, lottery.GetCashLeftSecond());
            // The shipped pools: the crystal draw's cost, and the justice chest's four prizes.
            Assert.Equal(100, lottery.GetCost(UELottery.FUND_TYPE.MONEY, UELottery.DRAW_TYPE.ONE_TIME));
            Assert.Equal(4, lottery.GetLotteryAwardShow(UELottery.FUND_TYPE.JUSTICE).Count);

            // A cash draw of two items uses up the free cash draw and restarts its cooldown.
            Dispatch(Cmd(146)
                .marshal((byte)UELottery.FUND_TYPE.CASH).marshal((byte)2)
                .marshal(3).marshal((ushort)1).marshal((short)5)
                .marshal(8).marshal((ushort)10).marshal((short)2)
                .marshal((byte)0).marshal(600));
            Assert.False(lottery.IsCashFree());
            Assert.Equal(0, lottery.CashLeftTimes);
            Assert.Equal(600, lottery.GetCashLeftSecond());
            Assert.Equal(2, lottery.ResultItems.Length);
            UEGSS2CLuckyDrawResult.Item won = new UEGSS2CLuckyDrawResult.Item { id = 8, count = 10, index = 2 };
            Assert.Equal(1, lottery.GetItemIndex(won));
            won.index = 3;
            Assert.Equal(-1, lottery.GetItemIndex(won));
            // The money draw is untouched by a cash result.
            Assert.True(lottery.IsMoneyFree());
        }
    }

    [Fact]
    public void MountInfoUnlocksAShippedMountAnUpgradeAddsAStarAndASwitchChangesTheCalledOne()
    {
        UEHostMount mount = new UEHostMount();
        using (new HostScope(mount))
        {
            // MOUNT_INFO: the horse (18401) unlocked at stage 1 and called, no stars yet; the ram
            // (18402) of the shipped Mount table stays locked.
            OctetsStreamLE info = Cmd(225).marshal(0).marshal(18401).marshal((byte)1).marshal((short)1);
            info.marshal(18401).marshal((byte)1).marshal(new byte[8]).marshal(0);
            Dispatch(info);
            Assert.Equal(18401u, mount.ActiveMount);
            var cells = mount.GetMountCellData();
            Assert.Equal(new[] { 18401, 18402 }, cells.ConvertAll(c => c.mountID));
            Assert.False(cells[0].islock);
            Assert.True(cells[1].islock);
            Assert.Equal(1, mount.GetMountMaxStage(18401));

            // MOUNT_UPGRADE (result 0): the first value's star; the stage's two open values are
            // full only at ten stars each.
            Dispatch(Cmd(226).marshal(18401).marshal((byte)0).marshal((byte)0).marshal(new byte[] { 1, 0, 0, 0, 0, 0, 0, 0 }));
            Assert.Equal(1, mount.GetUnlockMountInfo(18401).MountStarLevels[0]);
            Assert.False(mount.IsMountStarFull(mount.GetUnlockMountInfo(18401)));
            Dispatch(Cmd(226).marshal(18401).marshal((byte)1).marshal((byte)0).marshal(new byte[] { 10, 10, 0, 0, 0, 0, 0, 0 }));
            Assert.True(mount.IsMountStarFull(mount.GetUnlockMountInfo(18401)));

            // A switch-only message (no list follows) changes the called mount alone.
            Dispatch(Cmd(225).marshal(0).marshal(18402).marshal((byte)0));
            Assert.Equal(18402u, mount.ActiveMount);
            Assert.Equal(1, mount.GetUnlockMountCount());
        }
    }

    [Fact]
    public void ShippedServantsAreActivatedRaisedFedAndSummonedByTheServersReplies()
    {
        using (HostScope host = new HostScope())
        {
            // The host's servants are the ServantItem table's, with their configs; none is active.
            UEHostServant servant = host.User.HostServant;
            Assert.Equal(3, servant.LstServantItem.Count);
            Assert.Equal(2, servant.LstServantShape.Count);
            UEHostServant.ServantItem fox = servant.GetServantItem(1911), sprite = servant.GetServantItem(1913);
            Assert.False(fox.Actived);
            // Activating costs the soulstones of the stars up to the first: 10 for one star, 30 for two.
            Assert.Equal(10, fox.GetUpgradeCostStoneCount());
            Assert.Equal(30, servant.GetServantItem(1912).GetUpgradeCostStoneCount());

            // The full data: the fox (one star, level 1, its skill points), two slots, the fox in the first.
            Dispatch(Cmd(211).marshal((short)1)
                .marshal(1911u).marshal((byte)1).marshal((byte)1).marshal(0L)
                .marshal(321).marshal(20).marshal(8).marshal(200)
                .marshal((short)2).marshal((ushort)1901).marshal(12).marshal((ushort)1902).marshal(6)
                .marshal((short)0).marshal((byte)2).marshal((byte)1).marshal(1911u).marshal((sbyte)0));
            Assert.True(fox.Actived);
            Assert.Same(fox, servant.GetSummonServant(0));
            Assert.Equal(20, fox.GetUpgradeCostStoneCount());
            // A skill's level is the point thresholds it reaches (10, 30, 60): 12 points give 1, 6 none.
            List<UEHostServant.SERVANT_SKILL> skills = servant.GetServantSkillList(1911);
            Assert.Equal(1, skills[0].Level);
            Assert.Equal(0, skills[1].Level);

            // A refused star keeps the fox's; a granted one raises it, and activates the sprite.
            Dispatch(Cmd(217).marshal((short)GS_ERROR.ERR_SERVANT_UPGRADE_ITEM).marshal(1911u).marshal((byte)0));
            Assert.Equal(1, fox.StarNum);
            Dispatch(Cmd(217).marshal((short)0).marshal(1911u).marshal((byte)2));
            Assert.Equal(2, fox.StarNum);
            Dispatch(Cmd(217).marshal((short)0).marshal(1913u).marshal((byte)1));
            Assert.True(sprite.Actived);

            // An exp stone's exp is added; the sprite summoned into the second slot.
            Dispatch(Cmd(213).marshal(1911u).marshal(150L));
            Assert.Equal(150, fox.Exp);
            Dispatch(Cmd(216).marshal((short)0).marshal((byte)1).marshal(1913u).marshal((sbyte)1));
            Assert.Same(sprite, servant.GetSummonServant(1));
            Assert.Equal(2, servant.GetCurSummonNum());

            // The fox spirit's need (the fox at one star) is met, the ember wisp's not; the unlock arrives.
            Assert.True(servant.CanUnlockServantShape(1921));
            Assert.False(servant.CanUnlockServantShape(1922));
            Dispatch(Cmd(218).marshal(1921u));
            Assert.True(servant.IsShapeActived(1921));

            // A skill's description: the ServantSkill table's formulas at its level, computed by Lua.
            string desc, comp, name;
            UEServantUitl.GetDesc(1905, 2, out desc, out comp, out name);
            Assert.Equal("Fox Fire", name);
            Assert.Equal("Calls fox fire down on the target for 50 damage.", desc);
            Assert.Equal("Cooldown: 28 s.", comp);
        }
    }

    [Fact]
    public void ServantInfoBrowsedOnTheStarsPageCountsTheShownServantsSkillsInItsFightPower()
    {
        using (HostScope host = new HostScope())
        {
            HostScope.Register<DlgServantInfo>();
            // The full data: the fox (one star, level 1, Fox Bite at 12 points) and the grey fox (one
            // star, level 1, no skill points).
            Dispatch(Cmd(211).marshal((short)2)
                .marshal(1911u).marshal((byte)1).marshal((byte)1).marshal(0L)
                .marshal(321).marshal(20).marshal(8).marshal(200)
                .marshal((short)2).marshal((ushort)1901).marshal(12).marshal((ushort)1902).marshal(6)
                .marshal(1912u).marshal((byte)1).marshal((byte)1).marshal(0L)
                .marshal(300).marshal(20).marshal(8).marshal(200)
                .marshal((short)0)
                .marshal((short)0).marshal((byte)2).marshal((byte)0));
            UEHostServant servant = host.User.HostServant;

            // The collection's cell opens the fox's details; the stars page is chosen, then Next.
            DlgServantInfo info = UEGlobal.GetUIMan().OpenDialog<DlgServantInfo>();
            try
            {
                info.UpdateView(servant.GetServantItem(1911), true, null);
                info.RightTabView.GetCell(1).gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                // Fight power at one star: the stats' 281 and Fox Bite's 40.
                Assert.Equal("[FFC300]321", info.ComplexScrollView.GetCell(0).GetCellComponent<UILabel>(1).text);

                // The grey fox's row counts its own stats (496) and no skill, not the fox's 40.
                info.NextBtn.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                Assert.Equal(1912u, info.Item.BaseConf.id);
                Assert.Equal("[FFC300]496", info.ComplexScrollView.GetCell(0).GetCellComponent<UILabel>(1).text);
            }
            finally
            {
                info.Close();
            }
        }
    }

    [Fact]
    public void SkinDataKeepsPermanentAndRunningSkinsTimedOnesRunOutAndAnUnlockOpensAShippedSkin()
    {
        UEHostUserSkin skin = new UEHostUserSkin();
        using (HostScope host = new HostScope(skin))
        {
            long now = host.Game.GetServGMTTime();
            Dispatch(Cmd(207).marshal((ushort)3)
                .marshal((ushort)3).marshal(-1L)
                .marshal((ushort)5).marshal(now + 2)
                .marshal((ushort)6).marshal(now - 10));
            Assert.True(skin.IsSkinUnlockFover(3));
            Assert.True(skin.IsSkinUnlock(5));
            Assert.False(skin.IsSkinUnlockFover(5));
            Assert.False(skin.IsSkinUnlock(6));

            // One second is counted per tick; the skin goes on the tick after its time reaches 0.
            skin.Tick(1000);
            skin.Tick(1000);
            Assert.True(skin.IsSkinUnlock(5));
            skin.Tick(1000);
            Assert.False(skin.IsSkinUnlock(5));
            Assert.True(skin.IsSkinUnlockFover(3));

            // PLAYER_UNLOCK_SKIN for the shipped Knight's Attire (18601, worn with the vest and the
            // helm); the Ember Garb (18602) stays locked.
            Assert.Equal(new uint[] { 18013, 18014 }, skin.GetValidEquipIDs(18601));
            Dispatch(Cmd(208).marshal((ushort)18601).marshal(-1L));
            Assert.True(skin.IsSkinUnlockFover(18601));
            Assert.False(skin.IsSkinUnlock(18602));
        }
    }

    [Fact]
    public void VipInfoSetsTheHostsVipAndAPurchaseWithoutTheStoreGrantsNothing()
    {
        UEHostVip vip = new UEHostVip();
        UEHostTreasure treasure = new UEHostTreasure();
        treasure.Cash = 100;
        using (new HostScope(vip, treasure))
        {
            Dispatch(Cmd(223).marshal((byte)4).marshal(3000).marshal(0x5));
            Assert.Equal(4, UEGlobal.GetHostVipLevel());
            // The shipped VIP levels: level 4 is reached at 2000 diamonds charged, its gift is a batch award.
            VIP_CONFIG levels = UEDataUtil.GetVipConfig();
            Assert.Equal(2000, levels.level_conf[4].need_charge);
            Assert.Contains(UIDataUtil.GetLstBatchAward(), b => b.id == levels.level_conf[4].award_content_id);
            Assert.Equal(3000, vip.CashAdd);
            Assert.Equal(5, vip.VipGiftReceived);

            // The channel SDK was neither started nor signed in: the purchase is dropped.
            GameObject go = new GameObject("SDK");
            try
            {
                go.AddComponent<SDKVietnam>().Purchase("1", "2", "cash_300", "300 cash", "", "0.99", "1", "USD", "1", "100");
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(go);
            }
            Assert.Equal(4, UEGlobal.GetHostVipLevel());
            Assert.Equal(3000, vip.CashAdd);
            Assert.Equal(100, treasure.Cash);
        }
    }

    [Fact]
    public void MidasExchangeAddsTheGoldToTheHostsMoney()
    {
        UEHostTreasure treasure = new UEHostTreasure();
        treasure.Money = 500;
        treasure.MoneyCapacity = 100000;
        using (new HostScope(treasure))
        {
            Dispatch(Cmd(231).marshal(20).marshal(0).marshal(2000L).marshal((short)2));
            Assert.Equal(2500, treasure.Money);
            Dispatch(Cmd(231).marshal(0).marshal(40).marshal(4000L).marshal((short)3));
            Assert.Equal(6500, treasure.Money);
        }
    }

    [Fact]
    public void CoupleSyncKeepsTheCoupleAndNamesTheSpouseOfTheHost()
    {
        UEHostMarry marry = new UEHostMarry();
        using (new HostScope(marry))
        {
            Assert.Equal(string.Empty, marry.GetSpouseName());
            // Without a host player the host's id is 0; here the host is the husband.
            SyncCoupleInfoToClient sync = new SyncCoupleInfoToClient();
            sync.handle = 5; // the wedding date was chosen
            sync.member.marry_id = 31;
            sync.member.husband = 0;
            sync.member.wife = 555;
            sync.member.husband_name = Octets.wrap("Aron", "UNICODE");
            sync.member.wife_name = Octets.wrap("Lina", "UNICODE");
            sync.member.wedding_index = 1;
            sync.member.marry_status = 2;
            Receive(sync, ProtocolHandler.PROCESS_BREAK);
            Assert.Equal(31, marry.CoupleInfo.marry_id);
            Assert.Equal(2, marry.CoupleInfo.marry_status);
            Assert.Equal("Lina", marry.GetSpouseName());
            Assert.Equal("Grand wedding", marry.GetHostWedTypeName());

            // Seen from the wife's side the spouse is the husband.
            sync.member.husband = 556;
            sync.member.wife = 0;
            sync.member.wedding_index = 0;
            Receive(sync, ProtocolHandler.PROCESS_BREAK);
            Assert.Equal("Aron", marry.GetSpouseName());
            Assert.Equal("Simple wedding", marry.GetHostWedTypeName());

            // The shipped marriage config: no ring is needed to propose, and engaged roles get the
            // marriage task that leads to the wedding.
            Assert.True(marry.CheckEngageItem());
            Assert.Equal(20001, UEDataUtil.GetMarryConfig().marry_task_id);
        }
    }

    [Fact]
    public void GameConfigFromTheServerRestoresTheSettingsTheClientSaved()
    {
        using (HostScope host = new HostScope())
        {
            UEConfig config = host.Game.Config;
            config.DefaultGameSetting(ref config.GameSet);
            config.GameSet.autoReborn = false;
            config.GameSet.traceTask = 4242;
            config.GameSet.isGameCam2DMode = true;
            config.GameSet.teamInvited = true;
            // What SaveGameConfigs sends with SetGameConfig.
            OctetsStreamLE saved = config.MarshalGameConfig();

            config.DefaultGameSetting(ref config.GameSet);
            Assert.True(config.GameSet.autoReborn);
            GetGameConfig_Re re = new GetGameConfig_Re();
            re.game_config = saved;
            Receive(re);
            Assert.False(config.GameSet.autoReborn);
            Assert.Equal(4242u, config.GameSet.traceTask);
            Assert.True(config.GameSet.isGameCam2DMode);
            Assert.True(config.GameSet.teamInvited);
            Assert.True(config.GameSet.autoMatchOk);
        }
    }

    [Fact]
    public void FlowerRankFirstPageSetsTheRankOfRolesAndOtherPagesDoNot()
    {
        using (new HostScope())
        {
            GetIntimeTop_Re top = new GetIntimeTop_Re();
            top.tid = DataDef.TOP_INTIME_PERSONAL_FLOWER_VALUE_LAST_WEEK;
            top.pageid = 0;
            foreach (long role in new long[] { 501, 502, 503 })
            {
                TopItem item = new TopItem();
                item.roleid = role;
                item.name = Octets.wrap("r" + role, "UNICODE");
                top.items.Add(item);
            }
            Receive(top);
            Assert.Equal(0, UEChatMan.GetRankIndex(501));
            Assert.Equal(2, UEChatMan.GetRankIndex(503));
            Assert.Equal(-1, UEChatMan.GetRankIndex(504));

            // The second page is for the rank dialog only.
            GetIntimeTop_Re page2 = new GetIntimeTop_Re();
            page2.tid = DataDef.TOP_INTIME_PERSONAL_FLOWER_VALUE_LAST_WEEK;
            page2.pageid = 1;
            TopItem other = new TopItem();
            other.roleid = 504;
            other.name = Octets.wrap("r504", "UNICODE");
            page2.items.Add(other);
            Receive(page2);
            Assert.Equal(-1, UEChatMan.GetRankIndex(504));
            Assert.Equal(1, UEChatMan.GetRankIndex(502));
        }
    }

    [Fact]
    public void WelfareTiersFollowTheChargeAwardNoticeAndTheExpOfferKeepsItsThreeTiers()
    {
        UEExpCompensationMan comp = new UEExpCompensationMan();
        using (HostScope host = new HostScope(comp))
        {
            // The Welfare table's activities in their dates, the level gifts first (three tiers); the
            // gift code only while the server's switch allows it.
            UEWelfareMan welfare = host.User.WelfareMan;
            List<UEWelfareActivity> listed = welfare.GetNormalActivitysInDate();
            Assert.Equal(13, listed.Count);
            UEWelfareActivity gifts = listed[0];
            Assert.Equal(UEWelfare.UEWelfareDef.ACTIVITY_ID_LEVEL_GIFT, gifts.GetID());
            Assert.Equal(3, gifts.GetAwards().Count);
            Assert.Equal(UEWelfare.BatchAwardState.Unfinished, gifts.GetAwardStateByIndex(0));

            // The delivery server's notice: tier 0 reached and not taken, then taken.
            ChargeAwardNotify notice = new ChargeAwardNotify();
            ChargeAwardInfo info = new ChargeAwardInfo();
            info.tid = gifts.GetID();
            info.award_idx = 0;
            info.award_mask = 1;
            notice.award.Add(info);
            Receive(notice);
            Assert.Equal(UEWelfare.BatchAwardState.Ungeted, gifts.GetAwardStateByIndex(0));
            Assert.Equal(UEWelfare.BatchAwardState.Unfinished, gifts.GetAwardStateByIndex(1));
            info.award_mask = 0;
            Receive(notice);
            Assert.Equal(UEWelfare.BatchAwardState.Geted, gifts.GetAwardStateByIndex(0));
            Assert.False(gifts.HasUngetedAward());

            Assert.False(comp.CanShowSmalExpBtn);
            Dispatch(Cmd(261).marshal(10).marshal(5000L).marshal(20).marshal(12000L).marshal(40).marshal(30000L));
            Assert.True(comp.CanShowSmalExpBtn);
            Assert.Equal(5000, comp.exp1);
            Assert.Equal(30000, comp.exp3);
            Assert.Equal(20, comp.cashCost2);
            Assert.Equal(40, comp.cashCost3);
        }
    }

    [Fact]
    public void WelfarePushStaysWhileItsConditionHoldsAndEndsOnceTheFirstChargeAwardIsTaken()
    {
        using (HostScope host = new HostScope())
        {
            // The first charge is pushed while its award is not taken, and stays on later checks.
            UEWelfareMan welfare = host.User.WelfareMan;
            UEWelfareActivity first = welfare.GetCurPushActivity();
            Assert.NotNull(first);
            Assert.Equal(13, first.GetID());
            Assert.Same(first, welfare.GetCurPushActivity());

            // The delivery server's notice: tier 0 taken, so nothing is pushed any more.
            ChargeAwardNotify notice = new ChargeAwardNotify();
            ChargeAwardInfo info = new ChargeAwardInfo();
            info.tid = first.GetID();
            info.award_idx = 0;
            info.award_mask = 0;
            notice.award.Add(info);
            Receive(notice);
            Assert.Null(welfare.GetCurPushActivity());
        }
    }

    [Fact]
    public void AChargeAwardNoticeWithTwoAwardsTellsEachActivityOnce()
    {
        using (HostScope host = new HostScope())
        {
            // Two awards in one notice: the first activity's listener hears of its data once.
            List<UEWelfareActivity> listed = host.User.WelfareMan.GetNormalActivitysInDate();
            int told = 0;
            listed[0].SetOnInfoChangeCallback(() => told++);
            ChargeAwardNotify notice = new ChargeAwardNotify();
            for (int i = 0; i < 2; i++)
            {
                ChargeAwardInfo info = new ChargeAwardInfo();
                info.tid = listed[i].GetID();
                notice.award.Add(info);
            }
            Receive(notice);
            Assert.Equal(1, told);
        }
    }

    [Fact]
    public void MessageCenterKeepsOneBallPerTypeAndExpiresOldInvites()
    {
        UEMessageCenterMan center = new UEMessageCenterMan();
        using (new HostScope(center))
        {
            // New mail asks for a ball twice: the second is dropped.
            UEPrtclMail.ShowCenterMsgMail();
            UEPrtclMail.ShowCenterMsgMail();
            Assert.Single(center.PropertyList);
            Assert.True(center.ContainType(UEMessageCenterMan.MessageType.Mail));

            int now = UETimeUtil.GetTime();
            bool? answered = null;
            object answeredFor = null;
            UEMessageCenterMan.MessageDelegate reply = (agree, obj) => { answered = agree; answeredFor = obj; };
            UEMessageCenterMan.InviteInfo old = new UEMessageCenterMan.InviteInfo { Roleid = 7, time = now - 40 };
            UEMessageCenterMan.InviteInfo fresh = new UEMessageCenterMan.InviteInfo { Roleid = 8, time = now };
            center.AddMessage("join my team", UEMessageCenterMan.MessageType.Invite, reply, old);
            center.AddMessage("join my team", UEMessageCenterMan.MessageType.Invite, reply, fresh);
            Assert.Equal(2, center.InvitePropertyList.Count);
            Assert.True(center.HaveRepeatInvite("join my team", 7));
            Assert.False(center.HaveRepeatInvite("join my league", 7));

            // Invites older than 30 s go.
            center.Tick(0);
            Assert.Single(center.InvitePropertyList);
            Assert.False(center.HaveRepeatInvite("join my team", 7));

            // Answering runs the callback with the invite, then removes it.
            center.ClickProperty(center.InvitePropertyList[0], false);
            Assert.False(answered.Value);
            Assert.Same(fresh, answeredFor);
            Assert.Empty(center.InvitePropertyList);
            Assert.True(center.ContainType(UEMessageCenterMan.MessageType.Mail));
        }
    }

    [Fact]
    public void SdkLoginCallbackTakesItsFourFieldsAndAShortMessageKeepsThem()
    {
        GameObject go = new GameObject("SDK");
        try
        {
            SDKVietnam sdk = go.AddComponent<SDKVietnam>();
            sdk.Reset();
            sdk.LoginSuccessCallBack("device-1,uid-42,token-x,Aria");
            Assert.True(sdk.isLoginSuccess);
            Assert.Equal("device-1", sdk.deviceID);
            Assert.Equal("uid-42", sdk.uid);
            Assert.Equal("token-x", sdk.token);
            Assert.Equal("Aria", sdk.username);

            // A short message signs in but leaves the account fields as they were.
            sdk.Reset();
            sdk.LoginSuccessCallBack("device-2,uid-43");
            Assert.True(sdk.isLoginSuccess);
            Assert.Equal(string.Empty, sdk.uid);
            Assert.Equal(string.Empty, sdk.token);
        }
        finally
        {
            UnityEngine.Object.DestroyImmediate(go);
        }
    }

    [Fact]
    public void RandomStoreDataOffersOnlyTheItemsOfTheConfiguredStore()
    {
        UEExchangeRandomMan shop = new UEExchangeRandomMan();
        using (new HostScope(shop))
        {
            Assert.Empty(shop.GetRandomStoreItems());
            // The shipped merchant: ClientSpecialConf names its store, whose record prices a refresh.
            uint mine = (uint)shop.GetRandomStroeID();
            Assert.Equal(21052u, mine);
            shop.Init();
            Assert.Equal(2, shop.GetRefreshCostCash());
            // Another store first, then the configured one with two items.
            Dispatch(Cmd(188).marshal((byte)1).marshal(2u)
                .marshal(mine + 1).marshal(1u).marshal(900u)
                .marshal(mine).marshal(2u).marshal(301u).marshal(302u));
            Assert.Equal(new List<int> { 301, 302 }, shop.GetRandomStoreItems());

            // A store list without the configured store offers nothing.
            Dispatch(Cmd(188).marshal((byte)0).marshal(1u).marshal(mine + 1).marshal(1u).marshal(900u));
            Assert.Empty(shop.GetRandomStoreItems());
        }
    }

    [Fact]
    public void SpreadInfoReplyKeepsTheReferralGroupAndAnErrorReplyKeepsTheOldOne()
    {
        UeHostSpread spread = new UeHostSpread();
        using (new HostScope(spread))
        {
            Assert.Null(spread.GetFollowers());
            GetSpreadInfo_Re re = new GetSpreadInfo_Re();
            re.info.leader.roleid = 100;
            foreach (long role in new long[] { 201, 202 })
            {
                SpreadMember member = new SpreadMember();
                member.roleid = role;
                member.level = 30;
                re.info.followers.Add(member);
            }
            re.online_members.Add(202L);
            Receive(re);
            Assert.Equal(100, spread.mInfo.leader.roleid);
            Assert.Equal(2, spread.GetFollowers().Count);
            Assert.Equal(202, ((SpreadMember)spread.GetFollowers()[1]).roleid);
            Assert.Equal(new object[] { 202L }, spread.GetOnlineMember().ToArray());

            GetSpreadInfo_Re failed = new GetSpreadInfo_Re();
            failed.retcode = 1;
            Receive(failed);
            Assert.Equal(100, spread.mInfo.leader.roleid);
            Assert.Equal(2, spread.GetFollowers().Count);
        }
    }
}
