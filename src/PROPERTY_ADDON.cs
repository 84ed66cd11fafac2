/*
 * Addon carrying one typed parameter, loaded through DATA_ADDON.load as six four-byte values after
 * the id and name.
 */
using System.IO;
public class PROPERTY_ADDON : DATA_ADDON
{
	/// <summary>
	/// Named values for param_type; load_data stores both int_value and float_value whatever
	/// param_type holds.
	/// </summary>
	public const int PARAM_INT = 0;

	public const int PARAM_FLOAT = 1;

	public int addon_type;

	public uint desc_text;

	public int param_type;

	public int int_value;

	public float float_value;

	public int reserved;

	public override void load_data(BinaryReader br)
	{
		this.addon_type = br.ReadInt32();
		this.desc_text = br.ReadUInt32();
		this.param_type = br.ReadInt32();
		this.int_value = br.ReadInt32();
		this.float_value = br.ReadSingle();
		this.reserved = br.ReadInt32();
	}
}
