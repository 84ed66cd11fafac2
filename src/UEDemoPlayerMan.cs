/*
 * Keeps demo players keyed by DemoPlayerID values, creates, replaces and releases them, and
 * parents each one under a shared root object. Tick advances every player. Then, if other code has
 * set HostEquipDirty or HostSkinDirty, it copies the host player's equipment or skin into a fixed
 * set of host-mirroring demos and clears the flag. Several requests between two ticks therefore
 * cost a single sync.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// These are dictionary keys for demo slots. INVALID is 0, and CreateDemoPlayer rejects it along
/// with negative ids.
/// </summary>
public class DemoPlayerID
{
	public const long INVALID = 0;
	public const long CREATE_WARRIOR_MALE = 1;
	public const long CREATE_WARRIOR_FEMALE = 2;
	public const long CREATE_DEMON_MALE = 3;
	public const long CREATE_DEMON_FEMALE = 4;
	public const long CREATE_MAGE_MALE = 5;
	public const long CREATE_MAGE_FEMALE = 6;
	public const long CREATE_DANCER_MALE = 7;
	public const long CREATE_DANCER_FEMALE = 8;
    public const long CREATE_ARCHER_MALE = 9;
    public const long CREATE_ARCHER_FEMALE = 10;
	public const long LOGIN_SELECT_1 = 11;
	public const long LOGIN_SELECT_2 = 12;
	public const long LOGIN_SELECT_3 = 13;

	public const long FULLSCREEN_TALK = 20;
	public const long NORMAL_TALK = 21;
	public const long EQUIP_SHOW_DEMO = 22;
	public const long SKIN_PREVIEW_MALE = 23;
	public const long SKIN_PREVIEW_FEMALE = 24;
	
	public const long SKILL_UI_PLAYER = 25;
	public const long SKILL_UI_TARGET = 26;
	
	public const long SWITCH_PROF_LEFT = 27;
	public const long SWITCH_PROF_RIGHT = 28;
	
	public const long OBSERVE_SHOW_DEMO = 29;
}

public class UEDemoPlayerMan
{
	private Dictionary<long, UEDemoPlayer> mDictDemoPlayer = new Dictionary<long, UEDemoPlayer>();

	public bool HostEquipDirty { get; set; }
	public bool HostSkinDirty { get; set; }
	
	public UnityEngine.GameObject ManObj { get; set; }

	public UEDemoPlayerMan()
	{

	}
	
	public void Tick(uint deltime)
	{
		foreach (var pair in mDictDemoPlayer)
		{
			var player = pair.Value;
			if (player != null)
			{
				player.Tick(deltime);
			}
		}
		
		if (HostEquipDirty)
		{
			SyncHostEquipment();
			HostEquipDirty = false;
		}
		
		if (HostSkinDirty)
		{
			SyncHostSkin();
			HostSkinDirty = false;
		}
	}
	
	public UEDemoPlayer GetDemoPlayer(long pid)
	{
		UEDemoPlayer player = null;
		mDictDemoPlayer.TryGetValue(pid, out player);
		return player;
	}
	
	public UEDemoPlayer CreateDemoPlayer(DemoPlayerInfo info)
	{
		// Ids of zero or below are rejected, so INVALID never enters the dictionary.
		if(info == null || info.pid <= 0)
		{
			return null;
		}
		var player = GetDemoPlayer(info.pid);
		if (player != null)
		{
			// The old player is released and removed first, so the Add below never throws on a
			// duplicate key.
			RemoveDemoPlayer(info.pid);
		}
		
		player = new UEDemoPlayer(null);
		// Init runs with isLoadModel true, so model loading starts before the player is parented
		// and registered.
		player.Init(info);
		SetChild(player);
		mDictDemoPlayer.Add(info.pid, player);
		return player;
	}

	public void RemoveDemoPlayer(long pid)
	{
		UEDemoPlayer player = null;
		if (mDictDemoPlayer.TryGetValue(pid, out player))
		{
			if (player != null)
			{
				player.Release();
				player = null;
			}
			mDictDemoPlayer.Remove(pid);
		}
	}

	public void Release()
	{
		// Each player is released before the dictionary is cleared, and the root's child objects
		// are destroyed after that.
		foreach (var key in mDictDemoPlayer.Keys)
		{
			var player = mDictDemoPlayer[key];
			player.Release();
			player = null;
		}
		mDictDemoPlayer.Clear();
		UEMonoTools.DestroyAllChildren(ManObj, true);
	}

	/// <summary>
	/// Pushes the host's equipment and effect level into five ids: the equipment show, both skin
	/// previews and both talk demos. Absent demos are skipped, and with no host the method does
	/// nothing.
	/// </summary>
	public void SyncHostEquipment()
	{
		var hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer == null)
		{
			return;
		}
		
		var demo = GetDemoPlayer(DemoPlayerID.EQUIP_SHOW_DEMO);
		if (demo != null)
		{
			demo.UpdateEquipment(hostPlayer.Equips, hostPlayer.ServerEffectLvl);
		}
		
		demo = GetDemoPlayer(DemoPlayerID.SKIN_PREVIEW_MALE);
		if (demo != null)
		{
			demo.UpdateEquipment(hostPlayer.Equips, hostPlayer.ServerEffectLvl);
		}
		
		demo = GetDemoPlayer(DemoPlayerID.SKIN_PREVIEW_FEMALE);
		if (demo != null)
		{
			demo.UpdateEquipment(hostPlayer.Equips, hostPlayer.ServerEffectLvl);
		}
		
		demo = GetDemoPlayer(DemoPlayerID.FULLSCREEN_TALK);
		if (demo != null)
		{
			demo.UpdateEquipment(hostPlayer.Equips, hostPlayer.ServerEffectLvl);
		}
		
		demo = GetDemoPlayer(DemoPlayerID.NORMAL_TALK);
		if (demo != null)
		{
			demo.UpdateEquipment(hostPlayer.Equips, hostPlayer.ServerEffectLvl);
		}
	}

	/// <summary>
	/// The same five demos get the host skin. The skin and engaged-dress dialogs are refreshed
	/// after the preview demos but before the talk demos.
	/// </summary>
	public void SyncHostSkin()
	{
		var hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer == null)
		{
			return;
		}
		
		var demo = GetDemoPlayer(DemoPlayerID.EQUIP_SHOW_DEMO);
		if (demo != null)
		{
			demo.SetNewSkin(hostPlayer.SkinID);
		}
		
		demo = GetDemoPlayer(DemoPlayerID.SKIN_PREVIEW_MALE);
		if (demo != null)
		{
			demo.SetNewSkin(hostPlayer.SkinID);
		}
		
		demo = GetDemoPlayer(DemoPlayerID.SKIN_PREVIEW_FEMALE);
		if (demo != null)
		{
			demo.SetNewSkin(hostPlayer.SkinID);
		}
		
		DlgSkin skinDialog = UEGlobal.GetUIMan().GetDialog<DlgSkin>();
		if (skinDialog != null)
		{
			skinDialog.UpdateView();
		}
		
		DlgMarriageInfoEngagedDress dlgEngagedDress = UEGlobal.GetUIMan().GetDialog<DlgMarriageInfoEngagedDress>();
		if (dlgEngagedDress != null)
		{
			dlgEngagedDress.RefreshSync();
		}
		
		demo = GetDemoPlayer(DemoPlayerID.FULLSCREEN_TALK);
		if (demo != null)
		{
			demo.SetNewSkin(hostPlayer.SkinID);
		}
		
		demo = GetDemoPlayer(DemoPlayerID.NORMAL_TALK);
		if (demo != null)
		{
			demo.SetNewSkin(hostPlayer.SkinID);
		}
	}

	public void SetChild(UEDemoPlayer demoPlayer)
	{
		// The root is made on first use and marked DontDestroyOnLoad, so demo players survive
		// scene loads until Release destroys its children.
		if ( ManObj == null )
		{
			ManObj = UEMonoTools.NewGameObject( "DemoPlayers" );
			GameObject.DontDestroyOnLoad(ManObj);
		}
		if( demoPlayer != null && ManObj != null )
		{
			demoPlayer.SetParent( ManObj.transform );
		}
	}
}
