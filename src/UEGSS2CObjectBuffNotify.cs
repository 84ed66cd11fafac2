/*
 * Decodes an object's buff list. It reads the object's 64-bit id and a short count, then that many
 * buff records of buff id, level, persist time, end time and sender id.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CObjectBuffNotify : UEGSCmd
{
	public long id;
	public short count;
	public UEGSS2CObjectBuffNotify.Buff_T[] buffList;
	public UEGSS2CObjectBuffNotify()
		: base(50)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		id = os.unmarshal_long();
		count = os.unmarshal_short();
		buffList = new UEGSS2CObjectBuffNotify.Buff_T[count];
		// Here count is the local loop index and hides the short count field. The array length
		// bounds the loop, and a count of 0 leaves buffList empty.
		for(int count=0; count < buffList.Length; ++count)
		{
			buffList[count] = new UEGSS2CObjectBuffNotify.Buff_T();
			buffList[count].buff = os.unmarshal_ushort();
			buffList[count].level = os.unmarshal_ushort();
			buffList[count].persistTime = os.unmarshal_int();
			buffList[count].buffEndTime = os.unmarshal_int();
			buffList[count].sender = os.unmarshal_long();
		}
	}

	public class Buff_T
	{
		public ushort buff;
		public ushort level;
		public int persistTime;
		public int buffEndTime;
		public long sender;
	}

}
