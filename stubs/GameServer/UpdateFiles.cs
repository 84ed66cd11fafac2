// Stand-in for the game's update server and server-list host: the files the client fetches over
// HTTP (UESkipGrabCtrl, UEUpdate, UEServerMan), made at start from the app package beside it.
// Under /jymf/<GameID>_7/: skipgrab.txt (the server's switches), version.txt (one version above
// the app package's StreamingAssets/version.txt, listing the update's files with size and MD5) and
// jymf.txt (the server list, naming this machine and the link port); under
// /jymf/<GameID>_7_<version>/: the update's files, a bundle index and one bundle (a zip of the app
// package's bundle folder). The files the client checks with UESignature end with the signature
// block it verifies, made with the server's own key (ServerKey.pem; its public half ships as
// Resources/ServerList/public.txt).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace GameServer
{
	sealed class UpdateFiles
	{
		/// <summary>Update.UEUpdate.GameName, the folder of the game's files on the servers.</summary>
		const string GameName = "jymf";
		/// <summary>The bundle the update brings, as a zip of its folder in StreamingAssets.</summary>
		const string UpdateBundle = "Interface.bundle";
		const string BundleIndex = "BundleInfo.bytes";

		readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

		/// <summary>The file served at path (from "/"), or null.</summary>
		public byte[] Get(string path)
		{
			byte[] data;
			return files.TryGetValue(path, out data) ? data : null;
		}

		/// <summary>
		/// Builds the files for the default game id (UEPlatform.Platform.GameID, without a channel
		/// SDK) and the client's code version 7, as UEUpdate.GetGameIDByChannel names the folder.
		/// </summary>
		public static UpdateFiles Build(int linkPort)
		{
			UpdateFiles u = new UpdateFiles();
			string folder = "/" + GameName + "/" + (int)UEPlatform.GAME_ID.VIETNAM_ANDROID + "_7";
			string package = Application.streamingAssetsPath;
			string[] appVersion = File.ReadAllLines(Path.Combine(package, "version.txt"))[0].Split(' ');
			int version = int.Parse(appVersion[0]) + 1;
			int sepVersion = appVersion.Length > 1 ? int.Parse(appVersion[1]) : 0;

			u.files[folder + "/skipgrab.txt"] = Encoding.UTF8.GetBytes("SKIPGRAB_SIX:false\nCBT_ALLOW:true\n");

			// The update: the index and one bundle, each listed with its size and MD5.
			Dictionary<string, byte[]> update = new Dictionary<string, byte[]>();
			update[BundleIndex] = File.ReadAllBytes(Path.Combine(package, BundleIndex));
			update[UpdateBundle] = Zip(Path.Combine(package, UpdateBundle));
			StringBuilder list = new StringBuilder();
			int total = 0;
			foreach (KeyValuePair<string, byte[]> f in update)
			{
				u.files[folder + "_" + version + "/" + f.Key] = f.Value;
				list.Append(f.Key + ":" + f.Value.Length + ":" + BelraVex.UESysUtil.GetMD5Str(new MemoryStream(f.Value)) + "\n");
				total += f.Value.Length;
			}
			u.files[folder + "/version.txt"] = Sign(version + " " + sepVersion + " False\n" + total + "\n" + update.Count + "\n" + list);

			// Two header lines, then: (unused), name, cluster id, original id, zone id, zone name,
			// inter-service, hidden, state, new, recommended, address, ports.
			StringBuilder servers = new StringBuilder("servers of the stand-in\nno\tname\tcluster\torig\tzone\tzone name\tinter\thide\tstate\tnew\trecommend\taddress\tports\n");
			// Zone 1 is the client's recommend zone, which it fills itself with the player's recent
			// servers and the recommended ones (UEServerMan.LoadServerSelectRecord): a line with no
			// server (cluster id 0) makes it; the servers are in zones 2 and 3.
			string[][] lines = {
				new[] { "Recommended", "0", "1", "Recommended", "0", "false", "false" },
				new[] { "East-1", "101", "2", "East", "0", "true", "true" },
				new[] { "East-2", "102", "2", "East", "1", "false", "false" },
				new[] { "West-1", "201", "3", "West", "0", "false", "false" },
				new[] { "West-2", "202", "3", "West", "0", "true", "true" },
			};
			for (int i = 0; i < lines.Length; i++)
			{
				string[] s = lines[i];
				servers.Append(string.Join("\t", (i + 1).ToString(), s[0], s[1], s[1], s[2], s[3], "false", "false", s[4], s[5], s[6], "127.0.0.1", linkPort.ToString()) + "\n");
			}
			u.files[folder + "/" + GameName + ".txt"] = Sign(servers.ToString());
			return u;
		}

		/// <summary>
		/// The text followed by the block BelraVex.UERSA verifies: the RSA (PKCS#1 v1.5) signature of
		/// the SHA-1 of every byte before it, in base64.
		/// </summary>
		static byte[] Sign(string text)
		{
			byte[] data = Encoding.UTF8.GetBytes(text);
			using (RSA rsa = RSA.Create())
			{
				rsa.ImportFromPem(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ServerKey.pem")));
				string signature = Convert.ToBase64String(rsa.SignData(data, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
				return Encoding.UTF8.GetBytes(text + BelraVex.UERSA.SIGN_BEGIN + signature + "\n" + BelraVex.UERSA.SIGN_END + "\n");
			}
		}

		/// <summary>
		/// A bundle folder as one file: a zip of its contents with the same inner paths, in name order
		/// and with a fixed time, so the same folder always gives the same bytes (and MD5).
		/// </summary>
		static byte[] Zip(string folder)
		{
			string[] paths = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
			Array.Sort(paths, StringComparer.Ordinal);
			using (MemoryStream ms = new MemoryStream())
			{
				using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
				{
					foreach (string path in paths)
					{
						ZipArchiveEntry entry = zip.CreateEntry(Path.GetRelativePath(folder, path).Replace('\\', '/'));
						entry.LastWriteTime = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
						using (Stream s = entry.Open())
						{
							byte[] content = File.ReadAllBytes(path);
							s.Write(content, 0, content.Length);
						}
					}
				}
				return ms.ToArray();
			}
		}
	}
}
