/*
 * Tests for the game's data loading and its chat manager. One test writes tab-separated text under
 * a temporary Resources folder and checks the string lookups, and another loads the tables from
 * the app package through HostScope. A third builds one compressed MARRIED_CONFIG block by hand
 * and checks that DataMan reads each field back. The last two drive UEChatMan's world-chat
 * cool-down, its friend-message cache and its link-to-text conversion.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Xunit;

public class GameDataTests
{
    // Writes the text under a fresh Resources/ folder and points Resources.Load at it.
    private static string WriteResource(string path, string text)
    {
        // A new GUID folder on each call keeps tests from reading one another's files; the caller
        // must clear Resources.root again afterwards.
        string root = Path.Combine(Path.GetTempPath(), "gamedata-" + Guid.NewGuid().ToString("N"));
        string file = Path.Combine(root, "Resources", path + ".txt");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        // This encoding writes a byte order mark before the first key, and the UPDATE_TITLE lookup
        // succeeding shows that the loader reads past it.
        File.WriteAllText(file, text, new UTF8Encoding(true));
        UnityEngine.Resources.root = root;
        return root;
    }

    [Fact]
    public void StringsMapAnswersByKeyAndNullForAMissingKey()
    {
        // CRLF line ends, two key-tab-value rows, an empty line and a line with no tab, so the
        // table copes with blank and malformed rows.
        WriteResource("Update/UpdateText", "UPDATE_TITLE\tUpdating\r\nUPDATE_FAIL\tDownload failed: {0}\r\n\r\nno tab here\r\n");
        try
        {
            var map = new StringsMap();
            Assert.True(map.LoadFromResource("Update/UpdateText"));
            Assert.Equal("Updating", map.GetString("UPDATE_TITLE"));
            Assert.Equal("Download failed: {0}", map.GetString("UPDATE_FAIL"));
            // UEGlobal.GetString falls back to the key when the table answers null.
            Assert.Null(map.GetString("NOT_THERE"));
            // A line without a tab gives no entry, not even under its whole text.
            Assert.Null(map.GetString("no tab here"));

            // A resource that does not exist makes the load report false instead of giving an
            // empty table.
            Assert.False(new StringsMap().LoadFromResource("Update/Missing"));
        }
        finally
        {
            // Cleared so that later Resources.Load calls stop looking under this test's temporary
            // folder.
            UnityEngine.Resources.root = null;
        }
    }

    [Fact]
    public void GameLoginLoadsEveryKindOfTableFromTheAppPackage()
    {
        // GAMEINIT reads the bundle index and pre-loads the tables; the new game on the main frame
        // loads them in UEGame.Init, as GAMELOGIN does (HostScope).
        using (HostScope host = new HostScope())
        {
            UEGame game = host.Game;

            // Data&data_base: zlib records, with their names (data_name_*) and paths (data_path).
            DATA_TYPE dt;
            // Id 101 is a class config in the config space; the same id in the essence space
            // returns null below, so ids are looked up per space.
            var warrior = game.DataMan.GetData(101, ID_SPACE.ID_SPACE_CONFIG, out dt) as CHARACTER_CLASS_CONFIG;
            Assert.Equal(DATA_TYPE.DT_CHARRACTER_CLASS_CONFIG, dt);
            Assert.Equal("Warrior", warrior.name);
            Assert.Equal(201u, warrior.default_skin_id);
            Assert.Equal(120f, warrior.lvl_prop_data[0].hp);
            var sword = game.DataMan.GetData(1001, ID_SPACE.ID_SPACE_ESSENCE, out dt) as EQUIPMENT_ESSENCE;
            Assert.Equal("Training Sword", sword.name);
            Assert.Equal("Model&Weapon&TrainingSword.mod", game.DataMan.GetPathByID(sword.file_model_male));
            Assert.Null(game.DataMan.GetData(101, ID_SPACE.ID_SPACE_ESSENCE, out dt));

            // Data&skills and Data&tasks.
            SkillExpTypes.SKILL_ESSENCE slash = game.SkillDataMan.GetEssence((uint)warrior.attack_skill_id);
            Assert.Equal("Slash", slash.name);
            Assert.Equal("Slash", game.DataMan.GetSkillTextByID(slash.display_name));
            Assert.Equal(101u, game.TaskMan.version);

            // The string tables, the XML configs and the UI tables.
            Assert.Equal("Mage", game.GlobalStrMap.GetString("MAGE"));
            Assert.Equal("This account is locked.", game.NetErrorMsgMap.GetString("ERR_ACCOUNT_LOCKED"));
            // A key from the global string table is absent here, so each string table is loaded
            // separately.
            Assert.Null(game.GSErrorMsgMap.GetString("MAGE"));
            var roles = UEXmlConfigMan.GetInstance().GetConfig<UELoginRoleConf>(UEXmlConfigMan.ConfigType.LoginRole);
            UELoginRoleConf.CreateRoleInfo mage = roles.GetCreateRoleInfo(3, 1);
            Assert.Equal(UELoginRoleConf.ROLE_OPEN.OPEN, mage.open);
            // DlgCreateRole offers a profession only when its open value is ProfGenderOpenState.OPEN.
            Assert.Equal(ProfGenderOpenState.OPEN, UEPlayerUtil.GetProfGenderOpenState(3, 1));
            Assert.Equal(1003u, mage.weapon);
            // The pair (3, 1) has an entry but (2, 0) has none, and a missing pair returns null.
            Assert.Null(roles.GetCreateRoleInfo(2, 0));
            var instances = UEXmlConfigMan.GetInstance().GetConfig<UEInstance>(UEXmlConfigMan.ConfigType.Instance);
            Assert.Equal("Scene&Login&Login", instances.GetInstanceInfo(0).Path);
            var tips = game.UIDataMan.GetDataList<UIDataLoadingTip>(UIDataType.LoadingTip);
            // Both tips are loaded in order, so index 1 is the second row.
            Assert.Equal(2, tips.Count);
            Assert.Equal("Tip: your skills grow stronger as you level up.", tips[1].Tip);
        }
    }

    // One MARRIED_CONFIG record as DataMan stores it: template id, name id, then the fields.
    private static byte[] MarriedRecord(uint tid)
    {
        // The record is 248 bytes: 8 for the two ids, 56 for two weddings of seven ints, 80 for
        // ten min/max pairs, 40 for ring ids, 40 for ten ints and 24 for two float triples.
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        w.Write(tid);
        w.Write(0u);
        for (int i = 0; i < 2; i++)
        {
            w.Write(1 + i);         // cost_type
            w.Write(1000 * (i + 1)); // cost_num
            w.Write(2);             // upgrade_type
            w.Write(500);           // upgrade_num
            w.Write(20 + i);        // invitation_cost
            w.Write(9000 + i);      // invitation_str
            w.Write(300 + i);       // facede
        }
        for (int i = 0; i < 10; i++)
        {
            w.Write(i * 100);       // min
            // Only the first three stages get a max, so stage 2 reads 299 and stage 3 reads 0.
            w.Write(i < 3 ? i * 100 + 99 : 0); // max
        }
        for (int i = 0; i < 10; i++)
        {
            w.Write(7000 + i);      // ring_id
        }
        w.Write(4321);  // engage_item_id
        w.Write(2);     // engage_item_num
        w.Write(30);    // engage_role_lv
        w.Write(60);    // engage_timeout
        w.Write(90);    // marry_timeout
        w.Write(555);   // marry_dressId
        w.Write(777);   // marry_task_id
        w.Write(12);    // path_id
        w.Write(101);   // world_tid
        w.Write(600);   // cruise_duration
        w.Write(1.5f); w.Write(2.5f); w.Write(3.5f);    // male_path_end_pos
        w.Write(-1.5f); w.Write(0f); w.Write(8f);       // female_path_end_pos
        w.Flush();
        return ms.ToArray();
    }

    [Fact]
    public void DataManReadsAMarriedConfigRecordFieldByField()
    {
        const uint tid = 8157;
        byte[] record = MarriedRecord(tid);
        var zipped = new MemoryStream();
        // The stream is left open so that disposing the zlib writer flushes its trailer while the
        // bytes stay readable for ToArray.
        using (var z = new ZLibStream(zipped, CompressionLevel.Optimal, true))
        {
            z.Write(record, 0, record.Length);
        }
        byte[] packed = zipped.ToArray();

        // The type block: record count, record size, the index (id and packed size), the payloads.
        var block = new MemoryStream();
        var w = new BinaryWriter(block);
        // Count 1, then the uncompressed record length; the packed length is written twice, once
        // as ushort and once as uint, in the layout LoadCompressedArray accepts.
        w.Write(1u);
        w.Write(record.Length);
        w.Write(tid);
        w.Write((ushort)packed.Length);
        w.Write((uint)packed.Length);
        w.Write(packed);
        w.Flush();
        // Rewound so that the reader starts at the record count.
        block.Position = 0;

        var dataMan = new DataMan();
        Assert.True(dataMan.LoadCompressedArray(new BinaryReader(block), DATA_TYPE.DT_MARRIED_CONFIG));

        DATA_TYPE dt;
        var conf = dataMan.GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out dt) as MARRIED_CONFIG;
        Assert.NotNull(conf);
        Assert.Equal(DATA_TYPE.DT_MARRIED_CONFIG, dt);
        Assert.Equal(tid, conf.id);
        // With i = 1: cost_type 1+1=2, cost_num 1000*2=2000, invitation_str 9001 and facede 301.
        Assert.Equal(2, conf.weddings[1].cost_type);
        Assert.Equal(2000, conf.weddings[1].cost_num);
        Assert.Equal(9001, conf.weddings[1].invitation_str);
        Assert.Equal(301, conf.weddings[1].facede);
        Assert.Equal(200, conf.marryStages[2].min);
        Assert.Equal(299, conf.marryStages[2].max);
        Assert.Equal(0, conf.marryStages[3].max);
        Assert.Equal(7009, conf.stages[9].ring_id);
        Assert.Equal(4321, conf.engage_item_id);
        Assert.Equal(777, conf.marry_task_id);
        Assert.Equal(600, conf.cruise_duration);
        Assert.Equal(3.5f, conf.male_path_end_pos[2]);
        Assert.Equal(8f, conf.female_path_end_pos[2]);
    }

    [Fact]
    public void ChatManRefusesAWorldMessageInsideItsCoolDown()
    {
        var chat = new UEChatMan();
        Assert.True(chat.Init());
        // With no cool-down started, the time left is 0.
        Assert.Equal(0, chat.GetSendLeftTime());

        // Sending to the world starts this cool-down.
        chat.BeginChatCD(false);
        Assert.Equal(UEChatMan.WORLD_CHAT_CD_TIME, chat.GetSendLeftTime());
        Assert.False(chat.CanSendWorldMsg(false));
        Assert.False(chat.SendMsg("hello", UENetDef.ChatChannel.WORLD, -1, -1));

        // The later tick multiplies seconds by 1000, so ticks are in milliseconds: 1.5 s gone
        // leaves CD-1.5 s, reported as CD-1, so partial seconds count upward.
        chat.Tick(1500);
        Assert.Equal(UEChatMan.WORLD_CHAT_CD_TIME - 1, chat.GetSendLeftTime());
        Assert.False(chat.CanSendWorldMsg(false));

        // A tick as long as the whole cool-down ends it, and the time left stops at 0.
        chat.Tick((uint)(UEChatMan.WORLD_CHAT_CD_TIME * 1000));
        Assert.Equal(0, chat.GetSendLeftTime());
        Assert.True(chat.CanSendWorldMsg(false));
    }

    [Fact]
    public void ChatCacheKeepsFriendMessagesAndPlainTextOfLinks()
    {
        ChatMsg sent = UEChatMan.AddFriendChatMessage("hi there", MsgOrientation.OUT, 42);
        Assert.NotNull(sent);
        Assert.True(sent.isFromSelf);
        var chat = new UEChatMan();
        // The message was added statically and is found through a new instance, so the friend
        // cache is shared by every UEChatMan.
        Assert.True(chat.IsFriendMsg(42, sent));
        Assert.False(chat.IsFriendMsg(43, sent));
        chat.ClearFriendMsg(42);
        // After clearing friend 42, that friend's message is gone.
        Assert.False(chat.IsFriendMsg(42, sent));

        // The url and underline markup is dropped, and only the bracketed display text stays in
        // the plain text.
        Assert.Equal("take [Sword] now", UEChatMan.ChangeMsgToText("take [url=<1><><Sword>][u][Sword][/u][/url] now"));
        Assert.Equal(USER_CHANNEL_TYPE.LEAGUE, UEChatMan.GetUserChannel(UENetDef.ChatChannel.LEAGUE));
        // The world channel has no user channel of its own and maps to COMPLEX.
        Assert.Equal(USER_CHANNEL_TYPE.COMPLEX, UEChatMan.GetUserChannel(UENetDef.ChatChannel.WORLD));
    }
}
