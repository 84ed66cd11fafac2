// Stand-in for the game's servers: the templates the game server knows, read from the app package's
// Data&data_base by the game's own DataMan (its records as the client reads them).
using System.IO;
using UnityEngine;

namespace GameServer
{
	static class AppData
	{
		static readonly DataMan data = Load();

		static DataMan Load()
		{
			DataMan d = new DataMan();
			string file = Path.Combine(Application.streamingAssetsPath, "Data.bundle", "Data", "data_base.bytes");
			using (BinaryReader br = new BinaryReader(File.OpenRead(file)))
			{
				br.ReadUInt32();
				br.ReadUInt32();
				for (DATA_TYPE dt = DATA_TYPE.DT_PROPERTY_ADDON; dt < DATA_TYPE.DT_MAX; dt++)
					d.LoadCompressedArray(br, dt);
			}
			return d;
		}

		/// <summary>The record of that id in the space, or null.</summary>
		public static T Get<T>(uint id, ID_SPACE space = ID_SPACE.ID_SPACE_CONFIG) where T : DATA_BASE
		{
			lock (data)
			{
				DATA_TYPE type;
				return data.GetData(id, space, out type) as T;
			}
		}
	}
}
