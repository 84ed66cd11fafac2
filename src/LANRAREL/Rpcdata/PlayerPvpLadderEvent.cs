/*
 * Records one ladder event for a player: two sbyte fields, a target id and name, new and old
 * ranks, a uint timestamp, a level, a fight value and a prof. The fields are serialized in
 * declaration order and read back in the same order.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
public class PlayerPvpLadderEvent : MarshalData
{
	/// <summary>
	/// isattacker and iswin are sbyte rather than byte, so the signed overload is used for both;
	/// this pair leads the stream.
	/// </summary>
	public sbyte isattacker;
	public sbyte iswin;
	public long target_id;
	public Octets target_name;
	public int newrank;
	public uint timestamp;
	public byte level;
	public uint fight_value;
	/// <summary>
	/// oldrank is declared and serialized after fight_value, not next to newrank, so the wire order
	/// is newrank, timestamp, level, fight_value, oldrank.
	/// </summary>
	public int oldrank;
	public byte prof;
	public PlayerPvpLadderEvent()
	{
		isattacker = 0;
		iswin = 0;
		target_id = 0L;
		target_name = new Octets();
		newrank = 0;
		timestamp = 0u;
		level = 0;
		fight_value = 0u;
		oldrank = 0;
		prof = 0;
	}
	public override object Clone()
	{
		return new PlayerPvpLadderEvent{ isattacker = isattacker,iswin = iswin,target_id = target_id,target_name = (Octets)target_name.Clone(),newrank = newrank,timestamp = timestamp,level = level,fight_value = fight_value,oldrank = oldrank,prof = prof };
	}
	public override OctetsStream marshal(OctetsStream os)
	{
		os.marshal(isattacker);
		os.marshal(iswin);
		os.marshal(target_id);
		os.marshal(target_name);
		os.marshal(newrank);
		os.marshal(timestamp);
		os.marshal(level);
		os.marshal(fight_value);
		os.marshal(oldrank);
		os.marshal(prof);
		return os;
	}
	public override OctetsStream unmarshal(OctetsStream os)
	{
		os.unmarshal(ref isattacker);
		os.unmarshal(ref iswin);
		os.unmarshal(ref target_id);
		os.unmarshal(target_name);
		os.unmarshal(ref newrank);
		os.unmarshal(ref timestamp);
		os.unmarshal(ref level);
		os.unmarshal(ref fight_value);
		os.unmarshal(ref oldrank);
		os.unmarshal(ref prof);
		return os;
	}
}
}
