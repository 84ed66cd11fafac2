/*
 * Essence record base: load reads the id and a name key resolved through dataman's essence ID
 * space, then the subclass's own fields, then a fixed block of twelve four-byte item properties,
 * and throws unless the stream ends exactly there.
 */
using System;
using System.IO;
public abstract class DATA_ESSENCE : DATA_BASE
{
	public uint id;

	public string name;

	public ITEM_PROP item_prop;

	public abstract void load_data(BinaryReader br);

	public void load_id_name(BinaryReader br)
	{
		this.id = br.ReadUInt32();
		uint data_id = br.ReadUInt32();
		this.name = this.dataman.GetNameByID(ID_SPACE.ID_SPACE_ESSENCE, data_id);
	}

	public void load_item_prop(BinaryReader br)
	{
		this.item_prop.item_quality = br.ReadInt32();
		this.item_prop.drop_model = br.ReadUInt32();
		this.item_prop.icon_path = br.ReadUInt32();
		this.item_prop.sell_price = br.ReadInt32();
		this.item_prop.pile_num_max = br.ReadInt32();
		this.item_prop.max_hold = br.ReadInt32();
		this.item_prop.proc_type = br.ReadUInt32();
		this.item_prop.auction_type0 = br.ReadInt32();
		this.item_prop.auction_type1 = br.ReadInt32();
		this.item_prop.auction_type2 = br.ReadInt32();
		this.item_prop.auction_price_min = br.ReadUInt32();
		this.item_prop.auction_price_max = br.ReadUInt32();
	}

	public override void load(Stream s)
	{
		BinaryReader binaryReader = new BinaryReader(s);
		this.load_id_name(binaryReader);
		this.load_data(binaryReader);
		// This block comes after load_data, so a subclass that reads too few or too many bytes
		// leaves item_prop filled from the wrong offsets.
		this.load_item_prop(binaryReader);
		if (s.Position != s.Length)
		{
			throw new Exception();
		}
	}
}
