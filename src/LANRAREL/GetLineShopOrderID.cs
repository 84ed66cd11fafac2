/*
 * Carries protocol type 508: an accountid Octets, a roleid, game_id, channel_id and cluster_id as
 * Int32 values, and a goods_id Octets. The two Octets fields bracket the numeric ones on the
 * stream, and unmarshal reads them back in the same order, filling the Octets instances in place.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL
{
	public class GetLineShopOrderID : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 508;
		public Octets accountid;
		public Int64 roleid;
		public Int32 game_id;
		public Int32 channel_id;
		public Int32 cluster_id;
		public Octets goods_id;

		public GetLineShopOrderID() : base(508)
		{
			// Both Octets fields start empty so that unmarshal can fill them without ref.
			this.accountid = new Octets();
			this.roleid = 0L;
			this.game_id = 0;
			this.channel_id = 0;
			this.cluster_id = 0;
			this.goods_id = new Octets();
		}

		public override object Clone()
		{
			// Each Octets field takes its own Clone() result; the four numeric fields are copied
			// directly.
			return new GetLineShopOrderID
			{
				accountid = (Octets)this.accountid.Clone(),
				roleid = this.roleid,
				game_id = this.game_id,
				channel_id = this.channel_id,
				cluster_id = this.cluster_id,
				goods_id = (Octets)this.goods_id.Clone()
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(this.accountid);
			os.marshal(this.roleid);
			os.marshal(this.game_id);
			os.marshal(this.channel_id);
			os.marshal(this.cluster_id);
			os.marshal(this.goods_id);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(this.accountid);
			os.unmarshal(ref this.roleid);
			os.unmarshal(ref this.game_id);
			os.unmarshal(ref this.channel_id);
			os.unmarshal(ref this.cluster_id);
			os.unmarshal(this.goods_id);
			return os;
		}

		internal override bool SizePolicy(Int32 size)
		{
			// Up to 2048 is accepted; 2049 is not.
			return size <= 0 || size <= 2048;
		}
	}
}
