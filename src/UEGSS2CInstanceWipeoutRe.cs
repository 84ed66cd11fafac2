/*
 * Decodes the result of an instance wipeout. It reads a template id and a signed times value, then
 * one WipeResult holding four 64-bit exp and money totals and an int-counted item list. Each item
 * is read as id, count, pack and slot and appended to the result's list. That list starts empty on
 * every UnMarshal because a new WipeResult is built first.
 */
using System.Collections.Generic;
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CInstanceWipeoutRe : UEGSCmd
{
	public uint wipeout_tid;
	public sbyte times;
	public UEGSS2CInstanceWipeoutRe.WipeResult result;
	public UEGSS2CInstanceWipeoutRe()
		: base(111)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		wipeout_tid = os.unmarshal_uint();
		times = os.unmarshal_sbyte();
		result = new UEGSS2CInstanceWipeoutRe.WipeResult();
		result.battle_exp = os.unmarshal_long();
		result.battle_money = os.unmarshal_long();
		result.evaluate_exp = os.unmarshal_long();
		result.evaluate_money = os.unmarshal_long();
		result.item_count = os.unmarshal_int();
		// A zero or negative item_count reads no items and leaves items empty.
		for( int i = 0; i < result.item_count; ++i )
		{
			UEGSS2CInstanceWipeoutRe.ItemInfo tmpLocal = new UEGSS2CInstanceWipeoutRe.ItemInfo();
			tmpLocal.id = os.unmarshal_uint();
			tmpLocal.count = os.unmarshal_int();
			tmpLocal.pack = os.unmarshal_byte();
			// slot is read as a 16-bit value and stored in a uint field.
			tmpLocal.slot = os.unmarshal_ushort();
			result.items.Add(tmpLocal);
		}
	}

	public class ItemInfo
	{
		public uint id;
		public int count;
		public byte pack;
		public uint slot;
	}

	public class WipeResult
	{
		public long battle_exp;
		public long battle_money;
		public long evaluate_exp;
		public long evaluate_money;
		public int item_count;
		public List<UEGSS2CInstanceWipeoutRe.ItemInfo> items =new List<UEGSS2CInstanceWipeoutRe.ItemInfo>();
	}

}
