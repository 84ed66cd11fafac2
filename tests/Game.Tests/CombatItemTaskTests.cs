using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using BelraVex;
using LANRAREL;
using LANRAREL.Common;
using Xunit;

/// <summary>
/// Combat, items, equipment, profile, titles and tasks: what the game server sends comes in as a
/// command built by UEGSCmd.CreateS2CCmd from its id and is dispatched by the game's command table
/// (UEGSCmdHandler), and the tests check the host's state the handler keeps; what the client asks
/// for is read, as the game server would receive it, from a server socket on this machine that the
/// game's link is connected to.
/// </summary>
public class CombatItemTaskTests
{
    /// <summary>
    /// The game's link (GLinkClient) connected to a server socket on this machine and moved to the
    /// world stage, where UESession.SendGameData lets game commands out; Dispose closes the link.
    /// </summary>
    private sealed class ServerLink : IDisposable
    {
        private readonly GLinkClient link = GLinkClient.GetInstance();
        private readonly Socket server;

        public ServerLink(UESession session)
        {
            ProtocolList.RegisterProtocols();
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Assert.Equal(GLinkClient.LinkState.CLOSED, link.linkState);
            Assert.True(link.Connect("127.0.0.1", (ushort)((IPEndPoint)listener.LocalEndpoint).Port));
            server = listener.AcceptSocket();
            listener.Stop();
            try
            {
                Assert.True(System.Threading.SpinWait.SpinUntil(() => link.session != null, 5000));
                link.ChangeState(link.session, StateDef.State_DataExchgClient);
                Assert.Same(link, session.NetManager);
                server.ReceiveTimeout = 5000;
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        public void Stage(LANRAREL.IO.State state)
        {
            link.ChangeState(link.session, state);
        }

        /// <summary>The game command the next LineData the client sent carries.</summary>
        public byte[] NextCommand()
        {
            LineData line = Assert.IsType<LineData>(Next());
            return line.command_data.getBytes();
        }

        /// <summary>The next protocol the client sent.</summary>
        public Protocol Next()
        {
            var got = new System.Collections.Generic.List<byte>();
            byte[] buf = new byte[4096];
            while (true)
            {
                OctetsStream os = new OctetsStream(new Octets(got.ToArray()));
                try
                {
                    int type = (int)os.uncompact_uint32();
                    Octets body = new Octets();
                    os.unmarshal(body);
                    Protocol p = Protocol.Create(type);
                    p.unmarshal(new OctetsStream(body));
                    return p;
                }
                catch (MarshalException)
                {
                }
                int n = server.Receive(buf);
                Assert.True(n > 0);
                for (int i = 0; i < n; i++)
                    got.Add(buf[i]);
            }
        }

        public void Dispose()
        {
            if (link.session != null)
                link.CloseSession(link.session);
            System.Threading.SpinWait.SpinUntil(() => link.linkState == GLinkClient.LinkState.CLOSED, 5000);
            server.Close();
        }
    }

    private static readonly UEGSCmdHandler Dispatch = new UEGSCmdHandler();

    /// <summary>
    /// What ProtocolHandler.On_Protocol_GameDataSend does with a command's bytes: the id picks the
    /// command class, which reads the whole message, and the handler table runs it.
    /// </summary>
    private static int Deliver(OctetsStreamLE data)
    {
        data.position(0);
        ushort id = data.unmarshal_ushort();
        UEGSCmd cmd = UEGSCmd.CreateS2CCmd(id);
        Assert.NotNull(cmd);
        data.position(0);
        cmd.UnMarshal(data);
        return Dispatch.ProcessCmd(cmd);
    }

    private static OctetsStreamLE Cmd(int id)
    {
        OctetsStreamLE os = new OctetsStreamLE();
        os.marshal((ushort)id);
        return os;
    }

    [Fact]
    public void CooldownsFromTheServerAreKeptByIndexAndRunDownWithTheGameClock()
    {
        using (HostScope host = new HostScope(new UEHostCoolTime()))
        {
            // COOLDOWN_DATA: a common cooldown (5), a skill cooldown (1024 + 6), and an index in
            // the unused range 100..1023.
            OctetsStreamLE data = Cmd((int)UEGlobal.GS_COMMAND.GS_CMD_COOLDOWN_DATA);
            data.marshal((short)3);
            data.marshal((short)5).marshal(1500).marshal(3000);
            data.marshal((short)1030).marshal(800).marshal(1000);
            data.marshal((short)500).marshal(9).marshal(9);
            Assert.Equal(0, Deliver(data));

            UEHostCoolTime cd = host.User.CoolTimeMan;
            Assert.Equal(1500, cd.GetCoolTime(5).CurTime);
            Assert.Equal(3000, cd.GetCoolTime(5).MaxTime);
            Assert.Equal(800, cd.GetCoolTime(1030).CurTime);
            Assert.Equal(1000, cd.GetCoolTime(1030).MaxTime);
            Assert.Null(cd.GetCoolTime(500));

            // SET_COOLDOWN starts a cooldown full.
            OctetsStreamLE set = Cmd((int)UEGlobal.GS_COMMAND.GS_CMD_SET_COOLDOWN);
            set.marshal((short)1031).marshal(2000);
            Assert.Equal(0, Deliver(set));
            Assert.Equal(2000, cd.GetCoolTime(1031).CurTime);
            Assert.Equal(2000, cd.GetCoolTime(1031).MaxTime);

            // A tick takes the game's real frame time off every running cooldown, down to zero.
            host.Game.RealTickTime = 1000;
            cd.Tick(0);
            Assert.Equal(500, cd.GetCoolTime(5).CurTime);
            Assert.Equal(0, cd.GetCoolTime(1030).CurTime);
            Assert.Equal(1000, cd.GetCoolTime(1031).CurTime);
            Assert.Equal(3000, cd.GetCoolTime(5).MaxTime);
        }
    }

    [Fact]
    public void DeliveredMoneyIsAddedThenTheServersTotalIsKept()
    {
        using (HostScope host = new HostScope(new UEHostTreasure()))
        {
            UEHostTreasure treasure = host.User.HostTreasure;
            treasure.Money = 100;
            treasure.MoneyCapacity = 1000;
            // A loss of 30 is applied to the purse, then the server's total (160) is kept over
            // the client's sum.
            OctetsStreamLE data = Cmd((int)LANRAREL.OPCODE.DELIVER_MONEY);
            data.marshal(-30L).marshal(160L).marshal(0);
            Assert.Equal(0, Deliver(data));
            Assert.Equal(160, treasure.Money);
        }
    }

    /// <summary>
    /// SELF_INVENTORY_DETAIL_DATA for one pack: its size, then each item with its slot, template,
    /// expiry, bind state, count and no item info.
    /// </summary>
    private static OctetsStreamLE PackDetail(IVTR_TYPE pack, int size, params int[] slotTidCount)
    {
        var content = new MemoryStream();
        var w = new BinaryWriter(content);
        w.Write(slotTidCount.Length / 3);
        for (int i = 0; i < slotTidCount.Length; i += 3)
        {
            w.Write(slotTidCount[i]); w.Write(slotTidCount[i + 1]); w.Write(0u); w.Write(0u); w.Write(slotTidCount[i + 2]); w.Write((short)0);
        }
        w.Flush();
        OctetsStreamLE data = Cmd((int)UEGSCmdS2C.SELF_INVENTORY_DETAIL_DATA);
        data.marshal((byte)pack).marshal((ushort)size).marshal((byte)0).marshal((byte)0).marshal((byte)0);
        data.marshal((uint)content.Length);
        foreach (byte b in content.ToArray())
            data.marshal(b);
        return data;
    }

    [Fact]
    public void PackDataFillsTheHostsPackThenArrangingSellingAndUnlockingChangeIt()
    {
        UEHostPackSet packs = new UEHostPackSet();
        Assert.True(packs.Init());
        using (HostScope host = new HostScope(packs, new UEHostTreasure()))
        {
            // The items pack as the server sends it: herbs (18003) in slots 0 and 5, pelts (18004)
            // in slot 1, templates and names from the shipped tables.
            Assert.Equal(0, Deliver(PackDetail(IVTR_TYPE.IVTR_NORMAL_PACK, 48, 0, 18003, 10, 1, 18004, 3, 5, 18003, 4)));
            UEInventory pack = packs.NormalPack;
            Assert.Equal(48, pack.GetSize());
            Assert.Equal("Healing Herb", pack.GetItem(0).Name);
            Assert.Equal("Wolf Pelt", pack.GetItem(1).Name);
            Assert.Equal(5, pack.GetItem(0).SellPrice);

            // MOVE_MULTI_ITEM: the four herbs of slot 5 merged into slot 0.
            OctetsStreamLE merge = Cmd((int)UEGSCmdS2C.MOVE_MULTI_ITEM);
            merge.marshal((byte)IVTR_TYPE.IVTR_NORMAL_PACK).marshal((ushort)1).marshal((ushort)1)
                .marshal((ushort)5).marshal((ushort)0).marshal((ushort)4);
            Assert.Equal(0, Deliver(merge));
            Assert.Equal(14, pack.GetItem(0).Count);
            Assert.Null(pack.GetItem(5));

            // SORT_INVENTORY swaps the two stacks (source and destination, by destination as the
            // client asks).
            OctetsStreamLE sort = Cmd((int)UEGSCmdS2C.SORT_INVENTORY);
            sort.marshal((byte)IVTR_TYPE.IVTR_NORMAL_PACK).marshal((ushort)2)
                .marshal((ushort)1).marshal((ushort)0).marshal((ushort)0).marshal((ushort)1);
            Assert.Equal(0, Deliver(sort));
            Assert.Equal(18004u, pack.GetItem(0).Tid);
            Assert.Equal(18003u, pack.GetItem(1).Tid);

            // Selling the herbs: the stack leaves the pack (PLAYER_DROP_ITEM), the price is added
            // to the money the host had (ITEM_TO_MONEY).
            UEHostTreasure treasure = host.User.HostTreasure;
            treasure.Money = 30;
            treasure.MoneyCapacity = 1000;
            OctetsStreamLE drop = Cmd((int)UEGSCmdS2C.PLAYER_DROP_ITEM);
            drop.marshal((byte)IVTR_TYPE.IVTR_NORMAL_PACK).marshal((ushort)1).marshal((ushort)14).marshal(18003).marshal((byte)0).marshal(0L);
            Assert.Equal(0, Deliver(drop));
            OctetsStreamLE sold = Cmd((int)UEGSCmdS2C.ITEM_TO_MONEY);
            sold.marshal(18003u).marshal(14).marshal(70L);
            Assert.Equal(0, Deliver(sold));
            Assert.Null(pack.GetItem(1));
            Assert.Equal(100, treasure.Money);

            // An unlocked slot resizes the pack and keeps its items.
            OctetsStreamLE size = Cmd((int)UEGSCmdS2C.PLAYER_CHANGE_INVENTORY_SIZE);
            size.marshal((byte)IVTR_TYPE.IVTR_NORMAL_PACK).marshal(49);
            Assert.Equal(0, Deliver(size));
            Assert.Equal(49, pack.GetSize());
            Assert.Equal(3, pack.GetItem(0).Count);
        }
    }

    [Fact]
    public void PickupMergesIntoTheStackAndAPackOutOfStepAsksForTheWholePackAgain()
    {
        UEHostPackSet packs = new UEHostPackSet();
        Assert.True(packs.Init());
        using (HostScope host = new HostScope(packs))
        using (ServerLink server = new ServerLink(host.Game.GameSession))
        {
            UEInventory pack = packs.NormalPack;
            pack.Resize(1);
            Assert.True(pack.MergeItem(18004, 0, false, 2, 0));

            // PICKUP_ITEM: tid, expiry, amount, the slot's new total, pack, slot, bind.
            OctetsStreamLE pick = Cmd(79);
            pick.marshal(18004u).marshal(0u).marshal((ushort)3).marshal((ushort)5)
                .marshal((byte)IVTR_TYPE.IVTR_NORMAL_PACK).marshal((short)0).marshal((byte)0);
            Assert.Equal(0, Deliver(pick));
            Assert.Equal(5, pack.GetItem(0).Count);

            // The server puts another item into slot 4 of a pack the client holds full with one
            // slot: the pack is asked for again, once the cache's counter allows.
            OctetsStreamLE lost = Cmd(79);
            lost.marshal(18003u).marshal(0u).marshal((ushort)1).marshal((ushort)1)
                .marshal((byte)IVTR_TYPE.IVTR_NORMAL_PACK).marshal((short)4).marshal((byte)0);
            Assert.Equal(0, Deliver(lost));
            Assert.Equal(18004u, pack.GetItem(0).Tid);
            host.Game.RealTickTime = 1000;
            UEC2SCmd.GetCmdCache().Tick(0);
            // Command 19 with the pack type.
            Assert.Equal(new byte[] { 19, 0, 0 }, server.NextCommand());
        }
    }

    [Fact]
    public void AMaterialTakesItsNameAndPileLimitFromItsEssence()
    {
        using (new HostScope())
        {
            UEIvtrMaterial potion = new UEIvtrMaterial(21001, 0);
            Assert.NotNull(potion.DBEssence);
            Assert.Equal(potion.DBEssence.name, potion.Name);
            Assert.False(string.IsNullOrEmpty(potion.Name));
            Assert.Equal(99, potion.PileLimit);
        }
    }

    [Fact]
    public void SwappingItemsFreezesBothSlotsAndSendsTheSwapCommand()
    {
        UEHostPackSet packs = new UEHostPackSet();
        Assert.True(packs.Init());
        using (HostScope host = new HostScope(packs))
        using (ServerLink server = new ServerLink(host.Game.GameSession))
        {
            UEInventory pack = packs.NormalPack;
            pack.Resize(300);
            Assert.True(pack.MergeItem(18003, 0, false, 5, 0));
            Assert.True(pack.MergeItem(18003, 0, false, 1, 260));

            // Both slots wait for the server's answer.
            UEC2SCmd.CmdSwapItem(IVTR_TYPE.IVTR_NORMAL_PACK, IVTR_TYPE.IVTR_NORMAL_PACK, 0, 260);
            Assert.True(pack.GetItem(0).Frozen);
            Assert.True(pack.GetItem(260).Frozen);
            // Command 16, the two pack types as bytes, the slots as 16-bit little-endian.
            Assert.Equal(new byte[] { 16, 0, 0, 0, 0, 0, 4, 1 }, server.NextCommand());

            // UNLOCK_INVENTORY_SLOT frees a slot again.
            OctetsStreamLE unlock = Cmd(86);
            unlock.marshal((byte)IVTR_TYPE.IVTR_NORMAL_PACK).marshal((ushort)260);
            Assert.Equal(0, Deliver(unlock));
            Assert.False(pack.GetItem(260).Frozen);
            Assert.True(pack.GetItem(0).Frozen);
        }
    }

    /// <summary>
    /// An equipment's info as the server sends it: two records, EQUIP (its reinforce level among
    /// 80 bytes) and INLAY (its open slots and four gems).
    /// </summary>
    private static byte[] EquipInfo(sbyte level, byte slots, uint gem)
    {
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        w.Write((ushort)2); w.Write((ushort)0);
        w.Write((sbyte)1); w.Write((sbyte)80); w.Write((sbyte)0); w.Write((sbyte)80);
        w.Write((sbyte)0); w.Write(level); w.Write(new byte[78]);
        w.Write((sbyte)3); w.Write((sbyte)17); w.Write((sbyte)0); w.Write((sbyte)17);
        w.Write(slots); w.Write(gem); w.Write(0u); w.Write(0u); w.Write(0u);
        w.Flush();
        return ms.ToArray();
    }

    [Fact]
    public void ReinforcingGoesOutInTheWorldStageAndTheItemInfoBackRaisesTheLevelAndInlaysTheGem()
    {
        UEHostPackSet packs = new UEHostPackSet();
        Assert.True(packs.Init());
        using (HostScope host = new HostScope(packs))
        using (ServerLink server = new ServerLink(host.Game.GameSession))
        {
            // SELF_ITEM_INFO: the worn Steel Sword (18005), level 0, one open gem slot.
            byte[] info = EquipInfo(0, 1, 0);
            OctetsStreamLE worn = Cmd((int)UEGSCmdS2C.SELF_ITEM_INFO);
            worn.marshal((byte)IVTR_TYPE.IVTR_EQUIPMENT).marshal((ushort)0).marshal(18005).marshal((byte)0)
                .marshal(0).marshal(0).marshal(1u).marshal((ushort)0).marshal((ushort)info.Length);
            foreach (byte b in info)
                worn.marshal(b);
            Assert.Equal(0, Deliver(worn));
            UEIvtrEquip sword = Assert.IsType<UEIvtrEquip>(packs.Equipment.GetItem(0));
            // What the next level costs comes from the shipped enhance configs: a stone, 10 gold.
            Assert.Equal(0, sword.EquipProp.level);
            Assert.Equal(18007u, sword.EquipProp.needTid);
            Assert.Equal(10u, sword.EquipProp.needMoney);
            Assert.Equal(1, sword.GetSlotNum());

            // Before the world is entered (role selection) no game command goes out.
            server.Stage(StateDef.State_SelectRoleClient);
            UEC2SCmd.UEGSC2SReinforce(9, 99);
            server.Stage(StateDef.State_DataExchgClient);
            // Command 26, the equipment slot, the equipment's template id.
            UEC2SCmd.UEGSC2SReinforce(0, 18005);
            Assert.Equal(new byte[] { 26, 0, 0, 0, 0x55, 0x46, 0, 0 }, server.NextCommand());
            // Gem inlay (77): the equipment's pack, its slot, the gem's slot, the socket.
            UEC2SCmd.GemInlay(IVTR_TYPE.IVTR_EQUIPMENT, 0, 11, 0);
            Assert.Equal(new byte[] { 77, 0, 3, 0, 0, 11, 0, 0 }, server.NextCommand());

            // The server's answer: the same sword's info at level 1 with the ruby (18008) inlaid.
            info = EquipInfo(1, 1, 18008);
            OctetsStreamLE after = Cmd((int)UEGSCmdS2C.SELF_ITEM_INFO);
            after.marshal((byte)IVTR_TYPE.IVTR_EQUIPMENT).marshal((ushort)0).marshal(18005).marshal((byte)0)
                .marshal(0).marshal(0).marshal(1u).marshal((ushort)0).marshal((ushort)info.Length);
            foreach (byte b in info)
                after.marshal(b);
            Assert.Equal(0, Deliver(after));
            Assert.Same(sword, packs.Equipment.GetItem(0));
            Assert.Equal(1, sword.EquipProp.level);
            Assert.Equal(0.05f, sword.EquipProp.ratio);
            Assert.Equal(20u, sword.EquipProp.needMoney);
            Assert.Equal(18008u, sword.GetInlayGem()[0]);
            Assert.Equal(1, sword.GetNowGemNum());
        }
    }

    [Fact]
    public void ComposeListsTheShippedPiecesCountsTheOreOfTheEquipmentPackAndItsLogIsReported()
    {
        UEHostPackSet packs = new UEHostPackSet();
        Assert.True(packs.Init());
        using (HostScope host = new HostScope(packs))
        using (ServerLink server = new ServerLink(host.Game.GameSession))
        {
            // The Compose table's tier: the warrior's Steel Sword and Iron Helm.
            UEEqiupForgeMan forge = UEEqiupForgeMan.GetInstance();
            UEEqiupForgeMan.EQUIP_LEVEL_ID tier = Assert.Single(forge.EquipList);
            Assert.Equal(new[] { 18005, 18014 }, tier.warriorEquipTids);
            // The sword's compose config asks two iron ore (18009), counted in the equipment pack.
            packs.EquipPack.Resize(48);
            Assert.True(packs.EquipPack.MergeItem(18009, 0, false, 4, 0));
            DATA_TYPE dt;
            EQUIPMENT_ESSENCE sword = Assert.IsType<EQUIPMENT_ESSENCE>(host.Game.DataMan.GetData(18005, ID_SPACE.ID_SPACE_ESSENCE, out dt));
            System.Collections.Generic.List<UEEqiupForgeMan.COMPOSE_MATERIAL> materials = null;
            bool enough = false, alternative = false, money = false;
            forge.CheckComposeCondition(sword, false, true, ref materials, ref enough, ref alternative, ref money);
            Assert.True(enough);
            UEEqiupForgeMan.COMPOSE_MATERIAL ore = Assert.Single(materials);
            Assert.Equal(18009u, ore.requireItem.Tid);
            Assert.Equal(4, ore.bagCount);
            Assert.Equal(2, ore.needCount);

            // Command 24: the piece, the count and the materials; the upload log, kept through the
            // scene's profiler, reports it when its minute is full.
            new UnityEngine.GameObject("UERoot").AddComponent<UEProfiler>();
            UnityEngine.PlayerLoop.RunFrame(1f / 30f);
            UEC2SCmd.CmdEquipCompose(18005, new[] { ore.requireItem.Tid });
            Assert.Equal(new byte[] { 24, 0, 0x55, 0x46, 0, 0, 1, 0x59, 0x46, 0, 0 }, server.NextCommand());
            UEUploadLog.Get().Tick(60000);
            ClientLogReport report = Assert.IsType<ClientLogReport>(server.Next());
            OctetsStream lines = new OctetsStream(report.data);
            Assert.Equal(1, lines.unmarshal_int());
            Assert.EndsWith("compose equip 18005 using 18009 ", lines.unmarshal_String());
        }
    }

    [Fact]
    public void WarriorSkillScreenAndCastsComeFromTheShippedSkillsAndItsRequestsGoOutOnce()
    {
        using (HostScope host = new HostScope())
        using (ServerLink server = new ServerLink(host.Game.GameSession))
        {
            // The warrior's skill screen (branch 0): the normal attack's three strikes on button 0,
            // then four rune positions on each of the four skill buttons, as DlgSkillActive's cells
            // need them.
            SkillShortcutSet screen = UEGlobal.GetXmlConfigMan().GetConfig<UESkillShortcutConfig>(UEXmlConfigMan.ConfigType.SkillShortcut)
                .GetSkillShortcutByProfessionAndBranch(1, 0);
            Assert.Equal(3, screen.GetSkillMacro(0).GetRuneSkill(0).skillCellList.Count);
            for (int btn = 1; btn <= 4; btn++)
                for (int pos = 0; pos < 4; pos++)
                    Assert.NotEmpty(screen.GetSkillMacro(btn).GetRuneSkill(pos).skillCellList);
            int cleave = screen.GetSkillMacro(1).GetRuneSkill(0).defaultSkillId;
            Assert.Equal(1701, cleave);

            // Cleave: its name and description, the cost of its next level, its reach (a Lua
            // formula of the skill expressions) and the stage the server's perform reply plays.
            UESkill skill = UESkill.CreateSkill(cleave);
            string desc, compDesc, name, attackType, action, position;
            UESkill.GetDesc(cleave, 1, out desc, out compDesc, out name, out attackType, out action, out position);
            Assert.Equal("Cleave", name);
            Assert.Equal("Cleaves the target for 28 damage.", desc);
            Assert.Equal(50, UESkillUtility.GetSkillLearn((uint)cleave).upgradeMoney[0]);
            Assert.Equal(4f, skill.GetCastMaxDist());
            Assert.NotNull(skill.GetProcessByIndex(0));

            // Command 50: skill id, 1 to unlock (2 otherwise), 1 to pay with contribution. The same
            // skill again is dropped; another goes out at once; the first again after the cache's
            // 100 ms.
            UEC2SCmd.CmdLearnSkill(cleave, false, false);
            Assert.Equal(new byte[] { 50, 0, 0xA5, 0x06, 2, 0 }, server.NextCommand());
            UEC2SCmd.CmdLearnSkill(cleave, false, false);
            UEC2SCmd.CmdLearnSkill(1702, true, false);
            Assert.Equal(new byte[] { 50, 0, 0xA6, 0x06, 1, 0 }, server.NextCommand());
            host.Game.RealTickTime = 100;
            UEC2SCmd.GetCmdCache().Tick(0);
            UEC2SCmd.CmdLearnSkill(cleave, false, false);
            Assert.Equal(new byte[] { 50, 0, 0xA5, 0x06, 2, 0 }, server.NextCommand());

            // The revive dialog's config (its id fixed in DlgRevive): a price and a revive item for
            // each of the ten death counts. Revive at once (56, free) and the PK mode (111).
            DATA_TYPE type;
            RESURRECT_TIME_CONFIG revive = UEGlobal.GetDataMan().GetData(2583, ID_SPACE.ID_SPACE_CONFIG, out type) as RESURRECT_TIME_CONFIG;
            Assert.Equal(0.3f, revive.resurrect_free_hp_recover);
            foreach (RESURRECT_TIME_CONFIG.ResurrectData price in revive.ResurrectList)
                Assert.True(price.resurrect_item_num > 0 && UEGlobal.GetDataMan().GetData(price.resurrect_item_tid, ID_SPACE.ID_SPACE_ESSENCE, out type) != null);
            UEC2SCmd.UEGSC2SRessurect(1);
            Assert.Equal(new byte[] { 56, 0, 1 }, server.NextCommand());
            UEC2SCmd.CmdSetPvPModel(UENetDef.PVP_ATTACK_MODEL.PVPMODEL_CONSORTIA);
            Assert.Equal(new byte[] { 111, 0, (byte)UENetDef.PVP_ATTACK_MODEL.PVPMODEL_CONSORTIA }, server.NextCommand());
        }
    }

    [Fact]
    public void RenameRefusesBadNamesThenGoesOutAndStaminaBoughtComesBack()
    {
        using (HostScope host = new HostScope(new UEHostTreasure()))
        using (ServerLink server = new ServerLink(host.Game.GameSession))
        {
            // The shipped bad names refuse a name that holds one; a plain name passes.
            Assert.False(UEGlobal.CheckNameBadWords("gm"));
            Assert.False(UEGlobal.CheckNameBadWords(""));
            Assert.True(UEGlobal.CheckNameBadWords("Aldric"));
            // Command 57: the random-name flag, then the name's UTF-16 byte count and bytes.
            UEC2SCmd.UEGSC2SRename("Ari", false);
            Assert.Equal(new byte[] { 57, 0, 0, 6, 0, 0, 0, (byte)'A', 0, (byte)'r', 0, (byte)'i', 0 }, server.NextCommand());
            // Command 48: stamina bought with an item (1) or with cash (0).
            UEC2SCmd.CmdBuyVital(true);
            Assert.Equal(new byte[] { 48, 0, 1 }, server.NextCommand());
            UEC2SCmd.CmdBuyVital(false);
            Assert.Equal(new byte[] { 48, 0, 0 }, server.NextCommand());

            // VITAL_INFO: the stamina now, the purchases today, what was added and why (2: an item).
            OctetsStreamLE data = Cmd((int)UEGlobal.GS_COMMAND.GS_CMD_VITAL_INFO);
            data.marshal(80).marshal((short)1).marshal(20).marshal((byte)2);
            Assert.Equal(0, Deliver(data));
            Assert.Equal(80, host.User.HostTreasure.CurVital);
            Assert.Equal(1, host.User.HostTreasure.VitalBuyTimes);
        }
    }

    [Fact]
    public void TitleListMarksTheHeldTitlesOfTheTableAndTheChosenOneGoesOut()
    {
        using (HostScope host = new HostScope())
        using (ServerLink server = new ServerLink(host.Game.GameSession))
        {
            // The titles come from the shipped Title table and their TITLE_PROP_CONFIG records.
            UETitleMan titles = UETitleMan.Get();
            titles.Init();
            Assert.Equal(3, titles.titleInfo.Count);
            Assert.Equal("Dragon Slayer", titles.getTitleInfo(18203).name);

            // TITLE_LIST: none shown, two held (never running out), the first not yet seen.
            OctetsStreamLE list = Cmd((int)UEGSCmdS2C.PLAYER_TITLE_LIST);
            list.marshal(0).marshal(2u).marshal(18201).marshal(0L).marshal(false).marshal(18202).marshal(0L).marshal(true);
            Assert.Equal(0, Deliver(list));
            Assert.True(titles.getTitleInfo(18201).CanUse);
            Assert.True(titles.getTitleInfo(18201).isRed);
            Assert.False(titles.getTitleInfo(18202).isRed);
            Assert.False(titles.getTitleInfo(18203).CanUse);
            // The held title of most fight power (the table's) is the recommended one.
            Assert.True(titles.getTitleInfo(18202).isHighestpower);

            // Command 73: the operation byte, then the title id.
            UEC2SCmd.TitleSelect(0, 18202);
            Assert.Equal(new byte[] { 73, 0, 0, 0x1A, 0x47, 0, 0 }, server.NextCommand());
            // Command 74: a 16-bit count, then each title id.
            UEC2SCmd.TitleView(new[] { 18201 });
            Assert.Equal(new byte[] { 74, 0, 1, 0, 0x19, 0x47, 0, 0 }, server.NextCommand());
        }
    }

    /// <summary>A TASK_VAR_DATA command of that reason for the task (its payload follows).</summary>
    private static OctetsStreamLE TaskVar(UETaskDef.ServerNotification reason, uint tid)
    {
        return Cmd((int)LANRAREL.OPCODE.TASK_VAR_DATA).marshal((byte)reason).marshal(tid);
    }

    [Fact]
    public void TheElderTaskIsGivenWithItsTalkThenDoneHandedInAndCountedOnce()
    {
        using (HostScope host = new HostScope())
        using (ServerLink server = new ServerLink(host.Game.GameSession))
        {
            UEHostTask tasks = host.User.UserTask;
            // The shipped task 19011 (the elder's watch) is given: it starts the elder's talk.
            OctetsStreamLE given = TaskVar(UETaskDef.ServerNotification.TASK_SVR_NOTIFY_NEW, 19011);
            given.marshal(100u).marshal(0u).marshal((byte)1).marshal((byte)0);
            Assert.Equal(0, Deliver(given));
            Assert.NotNull(tasks.GetActiveTaskByID(19011));
            Assert.Equal(19001u, host.Game.GameRun.DialogMan.talkList[0].curDialog.dialogTID);
            Assert.False(tasks.CanGetTaskAward(19011));

            // Done with success: its award can be asked for, which goes out as command 55 reason 1.
            OctetsStreamLE done = TaskVar(UETaskDef.ServerNotification.TASK_SVR_NOTIFY_FINISHED, 19011);
            done.marshal(103u).marshal(3);
            Assert.Equal(0, Deliver(done));
            Assert.True(tasks.CanGetTaskAward(19011));
            UEC2SCmd.UEGSC2STaskNotify(1, 19011);
            Assert.Equal(new byte[] { 55, 0, 1, 0x43, 0x4A, 0, 0 }, server.NextCommand());

            // Handed in and counted: it is no longer held, and being done once it cannot be taken again.
            Assert.Equal(0, Deliver(TaskVar(UETaskDef.ServerNotification.TASK_SVR_NOTIFY_COMPLETE, 19011)));
            OctetsStreamLE counted = TaskVar(UETaskDef.ServerNotification.TASK_SVR_NOTIFY_FINISH_TIME, 19011);
            counted.marshal(110u).marshal(110u).marshal(1u).marshal(110u);
            Assert.Equal(0, Deliver(counted));
            Assert.Null(tasks.GetActiveTaskByID(19011));
            Assert.Equal(1, tasks.GetTaskCompleteCount(19011));
            Assert.True(tasks.IsTaskComplete(19011));
        }
    }

    [Fact]
    public void ATasksExpAwardMovesTheLevelAndBarByTheLevelUpAndHostExpThatFollowIt()
    {
        bool sdk = UEPlatform.Platform.ForceNoSDK;
        UEPlatform.Platform.ForceNoSDK = true;
        try
        {
            using (HostScope host = new HostScope())
            {
                UEHostPlayer player = new UEHostPlayer(null);
                player.CID = 7;
                player.Level = 1;
                host.Game.GameRun.HostPlayer = player;
                long exp, need;
                // 19011's 500 exp (TASK_DELIVER_EXP) alone leaves the level and the bar (the shipped level table).
                Assert.Equal(0, Deliver(Cmd((int)LANRAREL.OPCODE.TASK_DELIVER_EXP).marshal(500L).marshal(0)));
                UEPlayerUtil.GetExp(out exp, out need);
                Assert.Equal(new long[] { 1, 0, 30 }, new long[] { player.Level, exp, need });

                // The level-up and the exp left that follow it, as a kill's: level 6, 50 of 180.
                Assert.Equal(0, Deliver(Cmd(33).marshal(7L).marshal((ushort)6)));
                Assert.Equal(0, Deliver(Cmd(32).marshal(50L)));
                UEPlayerUtil.GetExp(out exp, out need);
                Assert.Equal(new long[] { 6, 50, 180 }, new long[] { player.Level, exp, need });
            }
        }
        finally
        {
            UEPlatform.Platform.ForceNoSDK = sdk;
        }
    }

    /// <summary>
    /// Loads a config the way UEXmlConfigMan.LoadAll does for one table: the asset named by the
    /// manager's path, read as XML and parsed by the table's own class. The XML is written under a
    /// fresh Resources/ folder.
    /// </summary>
    private static bool LoadConfig(UEXmlConfigBase config, string assetPath, string xml)
    {
        string root = Path.Combine(Path.GetTempPath(), "tests2-" + Guid.NewGuid().ToString("N"));
        string file = Path.Combine(root, "Resources", BelraVexFileUtil.GetPathByName(assetPath) + ".xml");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, xml, new UTF8Encoding(false));
        UnityEngine.Resources.root = root;
        try
        {
            var asset = UnityEngine.Resources.Load<UnityEngine.TextAsset>(BelraVexFileUtil.GetPathByName(assetPath));
            Assert.NotNull(asset);
            return config.LoadData(asset);
        }
        finally
        {
            UnityEngine.Resources.root = null;
            Directory.Delete(root, true);
        }
    }

    [Fact]
    public void WeaponEnhanceConfigIsReadPerProfessionAndLevelAndABadTableFails()
    {
        var conf = new UEWeaponEnhanceConf();
        Assert.True(LoadConfig(conf, UEXmlConfigMan.WEAPON_ENHANCE_CONF,
            "<root>" +
            "<prof id=\"2\">" +
            "<level lv=\"3\" effectTex=\"fx_glow\" weaponTintColor=\"1,0.5,0\" tillingX1=\"2\" tillingY1=\"4\" heatTime=\"1.5\" bindEffectName=\"fx_bind\"/>" +
            "<level lv=\"5\" weaponTintColor=\"1,1\"/>" +
            "</prof>" +
            "<!-- a comment between professions is skipped -->" +
            "<prof id=\"4\"><level lv=\"1\"/></prof>" +
            "</root>"));

        UEWeaponEnhanceConf.WeaponEnhanceSetting s = conf.GetSettingByProfAndLv(2, 3);
        Assert.NotNull(s);
        Assert.Equal("fx_glow", s.effectTex);
        Assert.Equal(new UnityEngine.Color(1f, 0.5f, 0f, 1f), s.weaponTintColor);
        Assert.Equal(new UnityEngine.Vector2(2, 4), s.tilling1);
        Assert.Equal(1.5f, s.heatTime);
        Assert.Equal("fx_bind", s.bindEffectName);
        // A colour without three parts falls back to black; a missing one is black as well.
        Assert.Equal(UnityEngine.Color.black, conf.GetSettingByProfAndLv(2, 5).weaponTintColor);
        Assert.Equal(UnityEngine.Color.black, conf.GetSettingByProfAndLv(4, 1).weaponTintColor);
        Assert.Null(conf.GetSettingByProfAndLv(2, 4));
        Assert.Null(conf.GetProfEnhanceSettings(3));
        Assert.Equal(2, conf.GetProfEnhanceSettings(2).Count);

        // A level given twice for one profession fails the whole table.
        Assert.False(LoadConfig(new UEWeaponEnhanceConf(), UEXmlConfigMan.WEAPON_ENHANCE_CONF,
            "<root><prof id=\"1\"><level lv=\"2\"/><level lv=\"2\"/></prof></root>"));
    }

    [Fact]
    public void ASkillWithNoLearnRecordCountsAsAtItsMaxLevelWithNoUpgradeCost()
    {
        using (HostScope host = new HostScope())
        {
            // 99999 has no skill essence, so no learn record; at level 1 it has no level to go to.
            Assert.Null(UESkillUtility.GetSkillLearn(99999));
            Assert.True(UESkillUtility.IsUpgradeToMaxLevel(99999, 1));
            Assert.Equal(0, UESkillUtility.GetUpgradeCostItemNum(99999, 1));
        }
    }

    [Fact]
    public void InTheBattlefieldAMonsterWithThe16CampBitKeepsItsUsualNameColour()
    {
        using (HostScope host = new HostScope())
        {
            host.Game.GameRun.HostPlayer = new UEHostPlayer(null);
            host.User.Dungeon.CurTemplID = 6779;
            Assert.Equal(UEDungeon.DUNGEON_TYPE.BATTLE, host.User.Dungeon.GetDungeonType());
            UENPCMonster npc = new UENPCMonster(null);
            npc.CampMask = 16u;
            Assert.Equal(UEUtility.GetObjectNameColor((int)UEDef.OBJ_NAME_COLOR_TYPE.OBJ_NAME_COLOR_SAMELEVEL), npc.GetNameColor());
            npc.CampMask = 0u;
            Assert.Equal(UEUtility.GetObjectNameColor((int)UEDef.OBJ_NAME_COLOR_TYPE.OBJ_NAME_COLOR_CAMP_OTHER), npc.GetNameColor());
        }
    }
}
