using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Carrier of every game-server command: command_data holds one UEGSCmd, little-endian, starting
	/// with its two-byte id (UESession.SendGameData, ProtocolHandler.On_Protocol_GameDataSend).
	/// </summary>
	public class LineData : Protocol
	{
		public const int PROTOCOL_TYPE = 100;
		public OctetsStreamLE command_data;

		public LineData() : base(100)
		{
			command_data = new OctetsStreamLE();
		}

		public override object Clone()
		{
			return new LineData()
			{
				command_data = new OctetsStreamLE(command_data)
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(command_data);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(command_data);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 1024 * 1024;
		}
	}
}
