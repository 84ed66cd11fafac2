/*
 * Mail attribute flags, each a distinct power of two from 1 to 64 held in a byte, so they can be
 * combined with OR and tested with AND.
 */
using LANRAREL.IO;


namespace LANRAREL
{
	public class MAIL_ATTRIBUTE
	{
		public static readonly byte UNREAD = 1; 	//邮件被打开过
		public static readonly byte ATTACH_OBJ = 2; 	//附件存在
		public static readonly byte ATTACH_MONEY = 4; 	//存在钱附件
		public static readonly byte ATTACH_BIND_CASH = 8; 	//存在绑定元宝附件
		public static readonly byte ATTACH_EXP = 16;       //经验附件
		public static readonly byte ATTACH_CASH = 32;       //非绑定元宝附件
		public static readonly byte ATTACH_REPUTATION = 64;       //声望附件

		public MAIL_ATTRIBUTE(){}
	}
}
