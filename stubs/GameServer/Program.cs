// Stand-in for the game's servers, so that the client's own code can run: the update server and
// the server list over HTTP on 127.0.0.1:N (UpdateFiles), and the link server over TCP on
// 127.0.0.1:N+1 (LinkServer, with the replies under Replies/). Its state is in memory only; it
// prints each request it answers. A line "drop" on its console closes every client's link (the
// state stays). It is not the game's server, only enough of one for the client.
using System;
using System.Threading;

namespace GameServer
{
	static class Program
	{
		static int Main(string[] args)
		{
			int port = 29000;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port)) i++;
				else { Console.Error.WriteLine("usage: GameServer [--port N]   (HTTP on N, the link server on N+1)"); return 2; }
			}
			LANRAREL.ProtocolList.RegisterProtocols();
			UpdateFiles files = UpdateFiles.Build(port + 1);
			HttpServer http = new HttpServer(port, files);
			LinkServer link = new LinkServer(port + 1);
			http.Start();
			link.Start();
			Log("http on 127.0.0.1:" + port + ", link on 127.0.0.1:" + (port + 1) + " (Ctrl+C stops; a line drop closes every client's link)");
			// The console: a line "drop" closes the clients' links and keeps the state. When the input
			// ends (or there is none), the server runs on.
			string line;
			while ((line = Console.ReadLine()) != null)
				if (line.Trim() == "drop")
					Link.Drop();
			new ManualResetEvent(false).WaitOne();
			return 0;
		}

		static readonly object logLock = new object();

		public static void Log(string line)
		{
			lock (logLock)
				Console.WriteLine("server: " + line);
		}
	}
}
