// Stand-in for the game's game server: the role's wings. The full data brings the wings it has unlocked
// with their stage and the training of each value (WING_INFO). Unlocking (WING_UNLOCK) needs the role's
// level and the wing before it complete; training (WING_TRAIN) takes a feather and gold and trains the
// first open value not full; wearing (PLAYER_WING) is told back as PLAYER_WING. The templates are the
// WING_CONFIG and WING_UPGRADE_CONFIG records of data_base.txt.
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Common;

namespace GameServer
{
	sealed class WingState
	{
		/// <summary>1 while training, 2 once complete.</summary>
		public byte Stage = 1;
		public readonly int[] Trained = new int[10];
	}

	sealed partial class Role
	{
		public readonly SortedDictionary<int, WingState> Wings = new SortedDictionary<int, WingState>();
		public int WornWing;
	}

	static class Wings
	{
		/// <summary>Each wing's wing before it (WING_CONFIG unlock_front_id), 0 for none; the level both need is 1.</summary>
		static readonly Dictionary<int, int> Front = new Dictionary<int, int> { { 18501, 0 }, { 18502, 18501 } };
		const int Feather = 18012, TrainMoney = 10;
		/// <summary>The values open (WING_UPGRADE_CONFIG attr_item) and the trainings that fill one (attr_max_num / incr_attr_each_up).</summary>
		const int OpenValues = 2, MaxTrained = 10;
		const short TrainCoolDown = 13;

		static void Write(OctetsStreamLE os, int tid, WingState w)
		{
			os.marshal(tid).marshal(w.Stage);
			foreach (int t in w.Trained)
				os.marshal(t);
			os.marshal(0).marshal(0);	// blessing, the feather chosen
		}

		public static void SendAll(Link link)
		{
			Role r = link.Role;
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.WING_INFO).marshal(r.WornWing).marshal((byte)1).marshal((short)r.Wings.Count);
			foreach (KeyValuePair<int, WingState> w in r.Wings)
				Write(os, w.Key, w.Value);
			link.SendCommand(os);
		}

		static void Refuse(Link link, GS_ERROR error)
		{
			link.SendCommand(Replies.Command(UEGSCmdS2C.ERROR_MESSAGE).marshal((int)error).marshal((byte)0));
		}

		[Command(UEGSCmdC2S.WING_UNLOCK)]
		static void WingUnlock(Link link, OctetsStreamLE cmd)
		{
			int tid = (int)cmd.unmarshal_uint();
			Role r = link.Role;
			int front;
			WingState before;
			if (!Front.TryGetValue(tid, out front) || r.Wings.ContainsKey(tid)
				|| (front > 0 && (!r.Wings.TryGetValue(front, out before) || before.Stage < 2)))
			{
				Refuse(link, GS_ERROR.ERR_WING_UNLOCK_FAILED);
				return;
			}
			WingState w = new WingState();
			r.Wings[tid] = w;
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.WING_INFO).marshal(r.WornWing).marshal((byte)1).marshal((short)1);
			Write(os, tid, w);
			link.SendCommand(os);
		}

		/// <summary>Trains the first open value not full: a feather and 10 gold (refused without them).</summary>
		[Command(UEGSCmdC2S.WING_TRAIN)]
		static void WingTrain(Link link, OctetsStreamLE cmd)
		{
			int tid = (int)cmd.unmarshal_uint();
			Role r = link.Role;
			WingState w;
			if (!r.Wings.TryGetValue(tid, out w))
			{
				Refuse(link, GS_ERROR.ERR_WING_NOT_FIND);
				return;
			}
			Item feather = r.Items.Find(i => i.Pack == Items.NormalPack && i.Tid == Feather);
			int slot = System.Array.FindIndex(w.Trained, 0, OpenValues, t => t < MaxTrained);
			GS_ERROR error = slot < 0 ? GS_ERROR.ERR_WING_TRAIN_FINISHED : feather == null ? GS_ERROR.ERR_NOT_ENOUGH_MATERIAL
				: r.Money < TrainMoney ? GS_ERROR.ERR_NOT_ENOUGH_MONEY : GS_ERROR.ERR_SUCCESS;
			if (error != GS_ERROR.ERR_SUCCESS)
			{
				Refuse(link, error);
				return;
			}
			Economy.TakeFrom(link, feather, 1);
			r.Money -= TrainMoney;
			link.SendCommand(Replies.Command(UEGSCmdS2C.SPEND_MONEY).marshal((long)TrainMoney).marshal((byte)0));
			w.Trained[slot]++;
			link.SendCommand(Replies.Command(UEGSCmdS2C.SET_COOLDOWN).marshal(TrainCoolDown).marshal(500));
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.WING_TRAIN_RE).marshal(tid).marshal((byte)slot);
			foreach (int t in w.Trained)
				os.marshal(t);
			link.SendCommand(os.marshal(0));
		}

		/// <summary>Wears a wing (1) or takes it off (0).</summary>
		[Command(UEGSCmdC2S.PLAYER_WING)]
		static void PlayerWing(Link link, OctetsStreamLE cmd)
		{
			int tid = (int)cmd.unmarshal_uint();
			byte oper = cmd.unmarshal_byte();
			Role r = link.Role;
			if (oper == 1 && !r.Wings.ContainsKey(tid))
			{
				Refuse(link, GS_ERROR.ERR_PLAYER_WING_FAILED);
				return;
			}
			r.WornWing = oper == 1 ? tid : 0;
			link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_WING).marshal(r.Id).marshal(r.WornWing).marshal(oper));
		}
	}
}
