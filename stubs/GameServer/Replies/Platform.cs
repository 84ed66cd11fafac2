// Stand-in for the game's servers: the client's telemetry. The client's upload log (UEUploadLog: what
// it records, sent a minute at a time or ten lines at a time) comes as ClientLogReport, its lines packed
// as a count and the strings; the server prints each line.
using LANRAREL;
using LANRAREL.Common;

namespace GameServer
{
	static class Platform
	{
		[Protocol(LANRAREL.ClientLogReport.PROTOCOL_TYPE)]
		static void ClientLogReport(Link link, ClientLogReport p)
		{
			OctetsStream os = new OctetsStream(p.data);
			int count = os.unmarshal_int();
			for (int i = 0; i < count; i++)
				link.Log("client log: " + os.unmarshal_String());
		}
	}
}
