/*
 * Decodes servant data. InfoServant reads one servant record, ending in a short-counted skill
 * list, and the servant info change command reuses it. UEGSS2CServantData reads three sections in
 * order: a short-counted list of servant records, a short-counted list of active shape ids, and a
 * location byte followed by a byte-counted list of summon entries.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class InfoServant
{
	public struct SKILL 
	{
		public ushort skill;
		public int point;
	}
	public uint tid;
	public byte star_num;
	public byte level;
	public long exp;
	public int fight_power;
	public int attack;
	public int defence;
	public int hp;
	public short skill_num;
	public InfoServant.SKILL[] skill_point;
	public void UnMarshal( OctetsStreamLE os )
	{
		tid = os.unmarshal_uint();
		star_num = os.unmarshal_byte();
		level = os.unmarshal_byte();
		exp = os.unmarshal_long();
		fight_power = os.unmarshal_int();
		attack = os.unmarshal_int();
		defence = os.unmarshal_int();
		hp = os.unmarshal_int();
		skill_num = os.unmarshal_short();
		// skill_point is allocated only for a positive skill_num; with 0 it stays null or keeps an
		// earlier value.
		if( skill_num > 0 )
		{
			skill_point = new InfoServant.SKILL[skill_num];
			for(int count=0; count < skill_num; ++count)
			{
				// SKILL is a struct, so array elements are usable without new and are written in
				// place.
				skill_point[count].skill = os.unmarshal_ushort();
				skill_point[count].point = os.unmarshal_int();
			}
		}
	}
}
public class SummonServant
{
	public uint tid;
	public sbyte location;
}
public class UEGSS2CServantData : UEGSCmd
{
	public short servant_count;
	public InfoServant[] servant;
	public short shape_count;
	public uint[] active_shape;
	public byte summon_location_num;
	public byte summon_count;
	public SummonServant[] summon_info;
	public UEGSS2CServantData()
		: base(211)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		servant_count = os.unmarshal_short();
		// Each list here is allocated only when its count is positive, leaving that array null
		// otherwise.
		if( servant_count > 0 )
		{
			servant = new InfoServant[servant_count];
			for(int count=0; count < servant_count; ++count)
			{
				servant[count] = new InfoServant();
				servant[count].UnMarshal(os);
			}
		}
		shape_count = os.unmarshal_short();
		if( shape_count > 0 )
		{
			active_shape = new uint[shape_count];
			for(int count=0; count < shape_count; ++count)
			{
				active_shape[count] = os.unmarshal_uint();
			}
		}
		// summon_location_num is read whether or not any summons follow.
		summon_location_num = os.unmarshal_byte();
		summon_count = os.unmarshal_byte();
		if( summon_count > 0 )
		{
			summon_info = new SummonServant[summon_count];
			for(int count=0; count < summon_count; ++count)
			{
				summon_info[count] = new SummonServant();
				summon_info[count].tid = os.unmarshal_uint();
				summon_info[count].location = os.unmarshal_sbyte();
			}
		}
	}

}
