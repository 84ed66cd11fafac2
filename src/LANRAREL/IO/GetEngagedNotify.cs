/*
 * An Rpc of type 872 whose constructor installs a fresh GetEngagedNotifyReq as argument and a
 * GetEngagedNotifyRes as result. Clone builds a new instance, which sets type again, then replaces
 * both with the Clone results of this instance's argument and result.
 */
namespace LANRAREL.IO
{
    internal class GetEngagedNotify : LANRAREL.Common.Rpc
	{
        public const int PROTOCOL_TYPE = 872;


        public GetEngagedNotify(): base()
        {
          type   = PROTOCOL_TYPE;
          argument = new LANRAREL.Rpcdata.GetEngagedNotifyReq();
          result   = new LANRAREL.Rpcdata.GetEngagedNotifyRes();
	    }

		public override object Clone()
		{
			return new GetEngagedNotify()
{
				argument = (LANRAREL.Common.MarshalData)this.argument.Clone(),
				result = (LANRAREL.Common.MarshalData)this.result.Clone(),
			};
		}

	}

}
