/*
 * Sets up an Rpc of type 884 whose argument is a GetMarriedNotifyReq and whose result is a
 * GetMarriedNotifyRes.
 */
using System;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL.IO
{
	internal class GetMarriedNotify : Rpc
	{
		public const Int32 PROTOCOL_TYPE = 884;

		public GetMarriedNotify()
		{
			this.type = 884;
			this.argument = new GetMarriedNotifyReq();
			this.result = new GetMarriedNotifyRes();
		}

		public override object Clone()
		{
			// The constructor runs first and sets type and fresh objects, which the initializer
			// then replaces with clones of this instance's argument and result.
			return new GetMarriedNotify
			{
				argument = (MarshalData)this.argument.Clone(),
				result = (MarshalData)this.result.Clone()
			};
		}
	}
}
