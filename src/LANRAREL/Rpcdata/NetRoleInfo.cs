/*
 * Gathers a role's record of thirty-four fields into one object, including a nested RoleItem, a
 * vector of RoleForbid entries, two Octets and three float coordinates. marshal writes the fields
 * in declaration order and recurses into the nested RoleItem and vector, and unmarshal reads them
 * back in exactly that sequence. Adding, removing or retyping any field shifts every field after
 * it for a reader that expects the old layout.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
public class NetRoleInfo : MarshalData
{
	public long id;
	public Octets name;
	public int create_time;
	public ushort rename_time;
	public byte gender;
	public byte prof;
	public byte branch;
	public byte level;
	public ushort skin_id;
	public byte effect_level;
	/// <summary>
	/// weapon is a complete RoleItem written inline, so any change to RoleItem's own layout changes
	/// this record's layout too.
	/// </summary>
	public RoleItem weapon;
	/// <summary>
	/// status is an sbyte while the neighbouring small fields are byte, so the signed overload is
	/// used; the same holds for spread_status further down.
	/// </summary>
	public sbyte status;
	public int delete_time;
	public int last_login_time;
	/// <summary>
	/// Each RoleForbid entry carries its own Octets; Clone calls the vector's Clone instead of
	/// copying the reference.
	/// </summary>
	public RpcDataVector<RoleForbid> forbid;
	public long spouse_id;
	public long league_id;
	public int league_join_time;
	public byte league_caste;
	public uint league_contribution;
	public uint league_contribution_total;
	public Octets game_config;
	public int world_tid;
	/// <summary>
	/// posx, posy and posz use the float overload and are written one after another as x, y, z.
	/// </summary>
	public float posx;
	public float posy;
	public float posz;
	public long team_id;
	public int instance_line_id;
	public int src_cluster_id;
	public int data_timestamp;
	public sbyte spread_status;
	public uint fight_value;
	public byte auction_bar_unlocked;
	public long marry_id;
	public NetRoleInfo()
	{
		id = 0L;
		name = new Octets();
		create_time = 0;
		rename_time = 0;
		gender = 0;
		prof = 0;
		branch = 0;
		level = 0;
		skin_id = 0;
		effect_level = 0;
		weapon = new RoleItem();
		status = 0;
		delete_time = 0;
		last_login_time = 0;
		forbid = new RpcDataVector<RoleForbid>();
		spouse_id = 0L;
		league_id = 0L;
		league_join_time = 0;
		league_caste = 0;
		league_contribution = 0u;
		league_contribution_total = 0u;
		game_config = new Octets();
		world_tid = 0;
		posx = 0f;
		posy = 0f;
		posz = 0f;
		team_id = 0L;
		instance_line_id = 0;
		src_cluster_id = 0;
		data_timestamp = 0;
		spread_status = 0;
		fight_value = 0u;
		auction_bar_unlocked = 0;
		marry_id = 0L;
	}
	public override object Clone()
	{
		// The four reference fields (name, weapon, forbid, game_config) each get their own Clone
		// result; the other thirty fields are value types copied by assignment.
		return new NetRoleInfo{ id = id,name = (Octets)name.Clone(),create_time = create_time,rename_time = rename_time,gender = gender,prof = prof,branch = branch,level = level,skin_id = skin_id,effect_level = effect_level,weapon = (RoleItem)weapon.Clone(),status = status,delete_time = delete_time,last_login_time = last_login_time,forbid = (RpcDataVector<RoleForbid>)forbid.Clone(),spouse_id = spouse_id,league_id = league_id,league_join_time = league_join_time,league_caste = league_caste,league_contribution = league_contribution,league_contribution_total = league_contribution_total,game_config = (Octets)game_config.Clone(),world_tid = world_tid,posx = posx,posy = posy,posz = posz,team_id = team_id,instance_line_id = instance_line_id,src_cluster_id = src_cluster_id,data_timestamp = data_timestamp,spread_status = spread_status,fight_value = fight_value,auction_bar_unlocked = auction_bar_unlocked,marry_id = marry_id };
	}
	public override OctetsStream marshal(OctetsStream os)
	{
		os.marshal(id);
		os.marshal(name);
		os.marshal(create_time);
		os.marshal(rename_time);
		os.marshal(gender);
		os.marshal(prof);
		os.marshal(branch);
		os.marshal(level);
		os.marshal(skin_id);
		os.marshal(effect_level);
		os.marshal(weapon);
		os.marshal(status);
		os.marshal(delete_time);
		os.marshal(last_login_time);
		os.marshal(forbid);
		os.marshal(spouse_id);
		os.marshal(league_id);
		os.marshal(league_join_time);
		os.marshal(league_caste);
		os.marshal(league_contribution);
		os.marshal(league_contribution_total);
		os.marshal(game_config);
		os.marshal(world_tid);
		os.marshal(posx);
		os.marshal(posy);
		os.marshal(posz);
		os.marshal(team_id);
		os.marshal(instance_line_id);
		os.marshal(src_cluster_id);
		os.marshal(data_timestamp);
		os.marshal(spread_status);
		os.marshal(fight_value);
		os.marshal(auction_bar_unlocked);
		os.marshal(marry_id);
		return os;
	}
	public override OctetsStream unmarshal(OctetsStream os)
	{
		// Reads mirror marshal one for one. Value fields are passed by ref and overwritten, while
		// name, weapon, forbid and game_config are passed as the existing instances, which
		// unmarshal cannot replace.
		os.unmarshal(ref id);
		os.unmarshal(name);
		os.unmarshal(ref create_time);
		os.unmarshal(ref rename_time);
		os.unmarshal(ref gender);
		os.unmarshal(ref prof);
		os.unmarshal(ref branch);
		os.unmarshal(ref level);
		os.unmarshal(ref skin_id);
		os.unmarshal(ref effect_level);
		os.unmarshal(weapon);
		os.unmarshal(ref status);
		os.unmarshal(ref delete_time);
		os.unmarshal(ref last_login_time);
		os.unmarshal(forbid);
		os.unmarshal(ref spouse_id);
		os.unmarshal(ref league_id);
		os.unmarshal(ref league_join_time);
		os.unmarshal(ref league_caste);
		os.unmarshal(ref league_contribution);
		os.unmarshal(ref league_contribution_total);
		os.unmarshal(game_config);
		os.unmarshal(ref world_tid);
		os.unmarshal(ref posx);
		os.unmarshal(ref posy);
		os.unmarshal(ref posz);
		os.unmarshal(ref team_id);
		os.unmarshal(ref instance_line_id);
		os.unmarshal(ref src_cluster_id);
		os.unmarshal(ref data_timestamp);
		os.unmarshal(ref spread_status);
		os.unmarshal(ref fight_value);
		os.unmarshal(ref auction_bar_unlocked);
		os.unmarshal(ref marry_id);
		return os;
	}
}
}
