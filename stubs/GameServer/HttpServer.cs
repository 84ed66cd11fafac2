// Stand-in for the game's update server and server-list host: a plain HTTP server on
// 127.0.0.1:N that answers GET with the files UpdateFiles made, and 404 for anything else.
using System;
using System.Net;
using System.Threading;

namespace GameServer
{
	sealed class HttpServer
	{
		readonly HttpListener listener = new HttpListener();
		readonly UpdateFiles files;

		public HttpServer(int port, UpdateFiles files)
		{
			this.files = files;
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public void Start()
		{
			listener.Start();
			new Thread(Serve) { IsBackground = true, Name = "http" }.Start();
		}

		void Serve()
		{
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				string path = context.Request.Url.AbsolutePath;
				byte[] data = context.Request.HttpMethod == "GET" ? files.Get(path) : null;
				HttpListenerResponse response = context.Response;
				try
				{
					if (data == null)
					{
						response.StatusCode = 404;
						Program.Log("http " + context.Request.HttpMethod + " " + path + ": 404");
					}
					else
					{
						response.ContentLength64 = data.Length;
						response.OutputStream.Write(data, 0, data.Length);
						Program.Log("http GET " + path + ": " + data.Length + " bytes");
					}
					response.Close();
				}
				catch (Exception e)
				{
					Program.Log("http " + path + ": " + e.Message);
				}
			}
		}
	}
}
