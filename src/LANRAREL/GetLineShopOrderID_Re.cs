/*
 * Carries protocol type 509: retcode, accountid, roleid, goods_id and order_id, where accountid,
 * goods_id and order_id are Octets. Fields are written and read in that order, so a change to one
 * method needs the same change in the other.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL
{
	public class GetLineShopOrderID_Re : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 509;
		public Int32 retcode;
		public Octets accountid;
		public Int64 roleid;
		public Octets goods_id;
		public Octets order_id;

		public GetLineShopOrderID_Re() : base(509)
		{
			this.retcode = 0;
			this.accountid = new Octets();
			this.roleid = 0L;
			this.goods_id = new Octets();
			// All three Octets fields are created here because unmarshal fills them in place
			// rather than by ref.
			this.order_id = new Octets();
		}

		public override object Clone()
		{
			// Each Octets field is given its own Clone() result; retcode and roleid are copied
			// directly.
			return new GetLineShopOrderID_Re
			{
				retcode = this.retcode,
				accountid = (Octets)this.accountid.Clone(),
				roleid = this.roleid,
				goods_id = (Octets)this.goods_id.Clone(),
				order_id = (Octets)this.order_id.Clone()
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(this.retcode);
			os.marshal(this.accountid);
			os.marshal(this.roleid);
			os.marshal(this.goods_id);
			os.marshal(this.order_id);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref this.retcode);
			os.unmarshal(this.accountid);
			os.unmarshal(ref this.roleid);
			os.unmarshal(this.goods_id);
			os.unmarshal(this.order_id);
			return os;
		}

		internal override bool SizePolicy(Int32 size)
		{
			// Sizes up to 1024 pass; 1025 fails.
			return size <= 0 || size <= 1024;
		}
	}
}
