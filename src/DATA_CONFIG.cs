/*
 * Config record base: load reads the id, looks up name in dataman's config ID space, lets the
 * subclass read its fields, then throws if any bytes remain.
 */
using System;
using System.IO;
public abstract class DATA_CONFIG : DATA_BASE
{
	public uint id;

	public string name;

	public abstract void load_data(BinaryReader br);

	public void load_id_name(BinaryReader br)
	{
		this.id = br.ReadUInt32();
		uint data_id = br.ReadUInt32();
		this.name = this.dataman.GetNameByID(ID_SPACE.ID_SPACE_CONFIG, data_id);
	}

	public override void load(Stream s)
	{
		BinaryReader binaryReader = new BinaryReader(s);
		this.load_id_name(binaryReader);
		this.load_data(binaryReader);
		if (s.Position != s.Length)
		{
			throw new Exception();
		}
	}
}
