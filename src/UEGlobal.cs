/*
 * Static access point to the running client's objects and shared helpers. Almost every getter
 * walks a null-checked chain that starts at UEMainFrame.Get(): main frame, then Game, then
 * GameRun, then either the current world (player, NPC, matter and sub-object managers) or the host
 * user (most per-character managers). Any missing link yields null, 0, -1 or an empty string, so
 * callers must expect those results before login or while a world is loading. Beyond lookups, the
 * class resolves localized strings with a fallback to the key itself, raises tips and message
 * boxes, checks names and chat text against bad-word lists, and gates loading of UI textures,
 * models and effects on config flags. It also runs the logout sequence and starts channel SDK
 * purchases. Its only mutable static state is a lazily filled bounty-task cache.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;
using LANRAREL;
using LANRAREL.Rpcdata;

/// <summary>
/// 全局变量类,方便外部调用指定功能
/// </summary>
public partial class UEGlobal
{
	/// <summary>
	/// Sentinel position with all three axes set to INVALID_POSVALUE. The constant it reads is a
	/// compile-time constant, so it is already valid even though it is declared on the next line.
	/// </summary>
	public readonly static Vector3 INVALID_POS = new Vector3(INVALID_POSVALUE, INVALID_POSVALUE, INVALID_POSVALUE);
	public const float INVALID_POSVALUE = 9000000f;

	/// <summary>
	/// As a const, this value is copied into each caller when they compile, so branches that test
	/// it are fixed at build time.
	/// </summary>
	public const bool g_bAppActive = true;

	/// <summary>
	/// Path prefix that CanLoadAsset uses with StartsWith to pick out UI texture assets that may be
	/// held back by the texture-loading setting.
	/// </summary>
	const string TEXTURES_PATH = "Interface&Atlas&Textures";

	/// <summary>
	/// Get game obj
	/// </summary>
	/// <returns>Game obj</returns>
	public static UEGame GetGame()
	{
		// Root of every getter chain below. A null main frame makes the whole chain return null.
		var mf = UEMainFrame.Get();
		return mf == null ? null : mf.Game;
	}

	/// <summary>
	/// 获取GameRun对象
	/// </summary>
	/// <returns>GameRun obj</returns>
	public static UEGameRun GetGameRun()
	{
		var game = GetGame();
		return game != null ? game.GameRun : null;
	}

	/// <summary>
	/// 获取Session对象
	/// </summary>
	/// <returns>Session obj</returns>
	public static UESession GetSession()
	{
		var game = GetGame();
		return game != null ? game.GameSession : null;
	}

	/// <summary>
	/// Get host player
	/// </summary>
	/// <returns>Host player obj</returns>
	public static UEHostPlayer GetHostPlayer()
	{
		var gr = GetGameRun();
		return gr != null ? gr.HostPlayer : null;
	}

	/// <summary>
	/// Get host player name
	/// </summary>
	/// <returns>Host player name</returns>
	public static string GetHostPlayerName()
	{
		var host = GetHostPlayer();
		return host != null ? host.Name : string.Empty;
	}
	/// <summary>
	/// Returns -1 when there is no host player, whereas GetHostPlayerLevel returns 0 in the same
	/// case. Pick the one whose sentinel the caller checks for.
	/// </summary>
	public static int GetPlayerLevel()
	{
		var host = UEGlobal.GetHostPlayer();
		if (host == null)
		{
			return -1;
		}
		
		return host.Level;
	}
	/// <summary>
	/// Get host player id
	/// </summary>
	/// <returns>Host player id</returns>
	public static long GetHostPlayerID()
	{
		var host = GetHostPlayer();
		// Returns 0 when there is no host. GetPlayerName and GetHostPlayerServerInfo compare
		// against or decode this value.
		return host != null ? host.CID : 0;
	}

	/// <summary>
	/// 获取宿主玩家等级
	/// </summary>
	/// <returns>宿主玩家等级</returns>
	public static int GetHostPlayerLevel()
	{
		var player = GetHostPlayer();
		// IsLimited relies on this 0 fallback: with no host player, any limit level above 0 counts
		// as not reached.
		return player != null ? player.Level : 0;
	}

	/// <summary>
	///  获取游戏配置对象
	/// </summary>
	/// <returns>游戏配置对象</returns>
	public static UEConfig GetConfig()
	{
		var game = GetGame();
		return game != null ? game.Config : null;
	}

	/// <summary>
	///  获取玩家管理器
	/// </summary>
	/// <returns>玩家管理器</returns>
	public static UEPlayerMan GetPlayerMan()
	{
		// World-scoped managers such as this one exist only while GameRun holds a world, so they
		// are null between scenes even when the host user exists.
		var world = GetCurWorld();
		return world != null ? world.GetPlayerMan() : null;
	}

	/// <summary>
	/// 获取Npc管理器
	/// </summary>
	/// <returns>Npc管理器</returns>
	public static UENPCMan GetNPCMan()
	{
		var world = GetCurWorld();
		return world != null ? world.GetNPCMan() : null;
	}

	/// <summary>
	/// 获取Matter管理器
	/// </summary>
	/// <returns>Matter管理器</returns>
	public static UEMatterMan GetMatterMan()
	{
		var world = GetCurWorld();
		return world != null ? world.GetMatterMan() : null;
	}

	/// <summary>
	///  获取SubObj管理器
	/// </summary>
	/// <returns>SubObj管理器</returns>
	public static UESubObjMan GetSubObjMan()
	{
		var world = GetCurWorld();
		return world != null ? world.GetSubObjMan() : null;
	}

	public static UEWeddingCarMan GetWeddingCarMan()
	{
		var world = GetCurWorld();
		return world != null ? world.GetWeddingCarMan() : null;
	}

	/// <summary>
	/// 获取当前世界对象
	/// </summary>
	/// <returns>当前世界对象</returns>
	public static UEWorld GetCurWorld()
	{
		var gr = GetGameRun();
		return gr != null ? gr.GameWorld : null;
	}

	/// <summary>
	/// Get object.
	/// </summary>
	/// <param name="idobj">requested id.</param>
	/// <param name="bornStamp">born time stamp.</param>
	/// <param name="onlyAlive">if is only alive.</param>
	/// <returns>requested object.</returns>
	public static UEObject GetObject(long idobj, uint bornStamp = 0, bool onlyAlive = false)
	{
		// Looks the id up through the world for any kind of object. GetObj instead routes by id
		// category to the typed managers.
		var world = GetCurWorld();
		return world != null ? world.GetObject(idobj, bornStamp, onlyAlive) : null;
	}

	/// <summary>
	/// Get Npc by npc id
	/// </summary>
	/// <param name="nid">NPC ID</param>
	/// <param name="bornStamp">生成时间戳</param>
	/// <param name="onlyAlive">是否只返回活着NPC</param>
	/// <returns>请求类型</returns>
	public static UENPC GetNPC(long nid, uint bornStamp = 0, bool onlyAlive = false)
	{
		// bornStamp and onlyAlive are passed through unchanged to the NPC manager, which decides
		// how they filter the lookup.
		var npc = GetNPCMan();
		return npc != null ? npc.GetNPC(nid, bornStamp, onlyAlive) : null;
	}

	/// <summary>
	/// 查找NPC
	/// </summary>
	/// <param name="nid">id</param>
	/// <returns>查找的Obj</returns>
	public static UENPC SeekOutNPC(long nid)
	{
		var npc = GetNPCMan();
		return npc != null ? npc.SeekOutNPC(nid) : null;
	}

	/// <summary>
	/// Get host user
	/// </summary>
	/// <returns>Host user obj</returns>
	public static UEHostUser GetHostUser()
	{
		var gr = GetGameRun();
		return gr != null ? gr.HostUser : null;
	}

	/// <summary>
	/// Get host interact manager
	/// </summary>
	/// <returns>Host interat manager obj</returns>
	public static UEHostInteratorMan GetHostInteratorMan()
	{
		var host = GetHostUser();
		return host != null ? host.InteratorMan : null;
	}

	/// <summary>
	/// Get cool time manager
	/// </summary>
	/// <returns>Cool time manager obj</returns>
	public static UEHostCoolTime GetCoolTimeMan()
	{
		var host = GetHostUser();
		return host != null ? host.CoolTimeMan : null;
	}
	
	//技能相关动态数据管理器
	public static SkillsMan GetSkillMan()
	{
		var game = GetGame();
		return game != null ? game.SkillDataMan : null;
	}

	//具体某项表达式
	public static SkillExpressionMan GetSkillExpMan()
	{
		return SkillExpressionMan.Instance;
	}
	
	public static DataMan GetDataMan()
	{
		var game = GetGame();
		return game != null ? game.DataMan : null;
	}

	public static UIDataMan GetUIDataMan()
	{
		var game = GetGame();
		return game != null ? game.UIDataMan : null;
	}

	/// <summary>
	/// 根据玩家ID获取玩家对象
	/// </summary>
	/// <param name="cid">玩家ID</param>
	/// <param name="bornStamp">生成时间戳</param>
	/// <param name="onlyAlive">是否只返回活着的玩家</param>
	/// <returns>请求类型</returns>
	public static UEPlayer GetPlayer(long cid, uint bornStamp = 0, bool onlyAlive = false)
	{
		var pm = GetPlayerMan();
		return pm != null ? pm.GetPlayer(cid, bornStamp, onlyAlive) : null;
	}

	/// <summary>
	/// 根据玩家ID获取else玩家对象
	/// </summary>
	/// <param name="cid">玩家ID</param>
	/// <param name="bornStamp">生成时间戳</param>
	/// <param name="onlyAlive">是否只返回活着的玩家</param>
	/// <returns>请求类型</returns>
	public static UEElsePlayer GetElsePlayer(long cid, uint bornStamp = 0, bool onlyAlive = false)
	{
		var pm = GetPlayerMan();
		return pm != null ? pm.GetElsePlayer(cid, bornStamp, onlyAlive) : null;
	}

	public static UEElsePlayer SeekOutElsePlayer(long cid)
	{
		var pm = GetPlayerMan();
		return pm != null ? pm.SeekOutElsePlayer(cid) : null;
	}

	//用户技能集
	public static UEHostUserSkill GetHostUserSkill()
	{
		var host = GetHostUser();
		return host != null ? host.UserSkillMan : null;
	}

	/// <summary>
	/// 根据默认ID获取Matter
	/// </summary>
	/// <param name="mid">Matter ID</param>
	/// <param name="bornStamp">生成时间戳</param>
	/// <returns>请求类型</returns>
	public static UEMatter GetMatter(long mid, uint bornStamp = 0)
	{
		var mm = GetMatterMan();
		return mm != null ? mm.GetMatter(mid, bornStamp) : null;
	}

	//消息中心
	public static UEMessageCenterMan GetMessageCenter()
	{
		var host = GetHostUser();
		return host != null ? host.MessageCenterMan : null;
	}

	/// <summary>
	/// 根据默认ID获取SubObj
	/// </summary>
	/// <param name="sid">SubObj ID</param>
	/// <param name="bornStamp">生成时间戳</param>
	/// <returns>请求类型</returns>
	public static UESubObj GetSubObj(long sid, uint bornStamp = 0)
	{
		var som = GetSubObjMan();
		return som != null ? som.GetSubObj(sid, bornStamp) : null;
	}

	/// <summary>
	/// 根据ID获取对象
	/// </summary>
	/// <param name="id">对象ID</param>
	/// <param name="bornStamp">生成时间戳</param>
	/// <returns>请求类型</returns>
	public static UEObject GetObj(long id, uint bornStamp = 0)
	{
		// The id's category decides which manager is asked, checked in the order player, NPC,
		// matter, sub-object. An id that fits none of them returns null. The typed lookups here
		// use their default bornStamp, so the bornStamp argument is not forwarded.
		UEObject obj = null;
		if (UENetDef.IsPlayerID(id))
		{
			obj = GetPlayer(id);
		}
		else if (UENetDef.IsNPCID(id))
		{
			obj = GetNPC(id);
		}
		else if (UENetDef.IsMatterID(id))
		{
			obj = GetMatter(id);
		}
		else if (UENetDef.IsSubObjID(id))
		{
			obj = GetSubObj(id);
		}

		return obj;
	}

	//宿主玩家TargetObject
	public static UEObject GetHostPlayerTarget()
	{
		UEHostPlayer hostPlayer = GetHostPlayer();
		UEObject target = null;
		if (hostPlayer != null)
		{
			// A target id of 0 or below means nothing is selected, so no world lookup is made.
			long targetId = hostPlayer.GetSelTarget();
			if (targetId > 0)
			{
				target = GetObject(targetId);
			}
		}
		return target;
	}

	/// <summary>
	/// Apply skill shortcut.
	/// </summary>
	/// <param name="idSkill">ID skill.</param>
	/// <param name="showHint">If set to <c>true</c> show hint.</param>
	public static bool ApplySkillShortcut(int idSkill, bool showHint)
	{
		// Returns false when there is no host user; otherwise the result comes from the skill set.
		var skill = GetHostUserSkill();
		if (skill == null)
		{
			return false;
		}

		return skill.ApplySkillShortcut(idSkill, showHint);
	}

	/// <summary>
	/// Get equip pack
	/// </summary>
	/// <returns>Equip pack object</returns>
	public static UEInventory GetHostEquipPack()
	{
		var packSet = GetHostPackSet();
		return packSet != null ? packSet.EquipPack : null;
	}

	/// <summary>
	/// Get localized string.
	/// </summary>
	/// <param name="str">string id</param>
	/// <returns>localized string</returns>
	public static string GetString(string str)
	{
		// Looks up the key in the global string map. When the map is missing or has no entry, the
		// key itself is returned, so a missing translation shows the raw key, e.g. "COMMA".
		string str_l = null;

		var game = GetGame();
		if (game != null && game.GlobalStrMap != null)
		{
			str_l = game.GlobalStrMap.GetString(str);
		}

		if (str_l == null)
		{
			str_l = str;
		}

		return str_l;
	}

	/// <summary>
	/// Same lookup-with-fallback as GetString, but reads LuaTableMap.
	/// </summary>
	public static string GetLuaTableString(string str)
	{
		string str_l = null;

		var game = GetGame();
		if (game != null && game.LuaTableMap != null)
		{
			str_l = game.LuaTableMap.GetString(str);
		}

		if (str_l == null)
		{
			str_l = str;
		}

		return str_l;
	}

	/// <summary>
	/// Get localized net error message string.
	/// </summary>
	/// <param name="error">net error id</param>
	/// <returns>localized net error string</returns>
	public static string GetNetErrorMsg(NET_ERROR error)
	{
		string str_l = null;

		var game = GetGame();
		if (game != null && game.NetErrorMsgMap != null)
		{
			// The enum member name is the lookup key. If no translation exists, that same name is
			// returned as the message.
			str_l = game.NetErrorMsgMap.GetString(error.ToString());
		}

		if (str_l == null)
		{
			str_l = error.ToString();
		}

		return str_l;
	}

	/// <summary>
	/// Get localized gs error message string.
	/// </summary>
	/// <param name="error">gs error id</param>
	/// <returns>localized gs error string</returns>
	public static string GetGSErrorMsg(GS_ERROR error)
	{
		string str_l = null;

		var game = GetGame();
		if (game != null && game.GSErrorMsgMap != null)
		{
			// Same name-as-key scheme as GetNetErrorMsg, applied to GS_ERROR with GSErrorMsgMap.
			str_l = game.GSErrorMsgMap.GetString(error.ToString());
		}

		if (str_l == null)
		{
			str_l = error.ToString();
		}

		return str_l;
	}

	/// <summary>
	/// Show notify message.
	/// </summary>
	/// <param name="msg">message string</param>
	/// <param name="tyep">message type</param>
	/// <param name="showImmediately">if show message immediately</param>
	public static void ShowNotify(string msg, DlgTipMan.MessageType tyep = DlgTipMan.MessageType.ERROR, bool showImmediately = false)
	{
		// Delegates to the tip manager singleton. Errors are the default message type.
		UETipMan.Instance.ShowNotify(msg, tyep, showImmediately);
	}

	/// <summary>
	/// Notify that have get a amount of strength.
	/// </summary>
	/// <param name="amount">amount of strength</param>
	public static void NotifyGetStrength(long amount)
	{
		// OpenDialog is called with false and the tip is shown only when a dialog instance comes
		// back.
		var dlgTipMan = GetUIMan().OpenDialog<DlgTipMan>(false);
		if (dlgTipMan != null)
		{
			dlgTipMan.ShowStrengthTip(amount);
		}
	}

	/// <summary>
	/// Nofity that have get a item.
	/// </summary>
	/// <param name="item">item object</param>
	/// <param name="count">item count</param>
	public static void NotifyGetItem(UEIvtrItem item, int count = 1)
	{
		var dlgTipMan = GetUIMan().OpenDialog<DlgTipMan>(false);
		if (dlgTipMan != null)
		{
			dlgTipMan.ShowItemTip(item, count);
		}
	}

	/// <summary>
	/// Notify net error if is not co-op error.
	/// </summary>
	/// <param name="error">net operation error.</param>
	/// <param name="popup">if popup the notify.</param>
	public static void NotifyNetError(NET_ERROR error, bool popup = false)
	{
		// Without popup, only a transient error tip is shown and the session is untouched.
		if (!popup)
		{
			ShowNotify(GetNetErrorMsg(error), DlgTipMan.MessageType.ERROR);
		}
		else
		{
			// Ends the login wait before the box appears, then builds the message by joining the
			// localized error, a localized comma and the back-to-login hint.
			UELogin.Get().EndLoginWait();
			
			string msg = GetNetErrorMsg(error) + GetString("COMMA") + GetString("CLICK_BACK_TO_LOGIN");
			PopupMsgBox(DlgMsgBox.MB_STYLE.OK, msg, string.Empty, delegate(DlgMsgBox.MB_BUTTON whichBtn, object info1, object info2, object info3)
			{
			    // The callback ignores which button was pressed. Any dismissal sends the session
			    // back to login, if a session still exists.
			    var session = GetSession();
			    if (session != null)
			    {
			        session.DoBackToLogin();
			    } 
			});
		}
	}

	/// <summary>
	/// Notify game site error.
	/// </summary>
	/// <param name="error">game site operation error.</param>
	/// <param name="arrParam">array parameter</param>
	/// <param name="popup">if popup the notify.</param>
	/// <param name="style">dialog style</param>
	/// <param name="callback">call back function delegate</param>
	/// <param name="info1"> info object1</param>
	/// <param name="info2"> info object2</param>
	/// <param name="info3"> info object3</param>
	public static void NotifyGSError(GS_ERROR error, int[] arrParam = null, bool popup = false, DlgMsgBox.MB_STYLE style = DlgMsgBox.MB_STYLE.OK, DlgMsgBox.DelegateMsgBox callback = null, object info1 = null, object info2 = null, object info3 = null)
	{
		// The localized text is used as a string.Format template when parameters are given.
		// Example: template "{0} of {1}" with arrParam [3, 5] gives "3 of 5".
		string msg = UEGlobal.GetGSErrorMsg(error);
		if (arrParam != null && arrParam.Length > 0)
		{
			try
			{
				// Each int is boxed into its own object slot, so string.Format receives the values
				// as separate arguments rather than one array.
				var objs = new object[arrParam.Length];
				for (int i = 0; i < arrParam.Length; i++)
				{
					objs[i] = new object();
					objs[i] = arrParam[i];
				}
				msg = string.Format(msg, objs);
			}
			catch (Exception error1)
			{
				// When formatting throws, for example because the template has fewer placeholders
				// or braces that do not match, the unformatted message is used again and the
				// exception is logged.
				msg = UEGlobal.GetGSErrorMsg(error);

				UELogMan.LogError("NotifyGSError error, " + error1.ToString());
			}
		}

		if (!popup)
		{
			ShowNotify(msg, DlgTipMan.MessageType.ERROR);
		}
		else
		{
			// In popup mode the caller's style, callback and info objects are handed to the
			// message box unchanged.
			PopupMsgBox(style, msg, string.Empty, callback, info1, info2, info3);
		}
	}

	/// <summary>
	/// Get pack item object
	/// </summary>
	/// <param name="packType">Pack type id</param>
	/// <param name="slot">Slot number</param>
	/// <returns>Item object</returns>
	public static UEIvtrItem GetPackItem(IVTR_TYPE packType, int slot)
	{
		var pt = GetHostPack(packType);
		// Returns null if the pack set or the pack for this type is missing; otherwise the pack
		// decides what an unknown slot yields.
		return pt != null ? pt.GetItem(slot) : null;
	}

	/// <summary>
	/// Get host equipment.
	/// </summary>
	/// <returns>Host equipment object</returns>
	public static UEInventory GetHostEquipment()
	{
		var pack = GetHostPackSet();
		return pack != null ? pack.Equipment : null;
	}

	/// <summary>
	/// Get host pack set.
	/// </summary>
	/// <returns>host package set object</returns>
	public static UEHostPackSet GetHostPackSet()
	{
		var host = GetHostUser();
		return host != null ? host.PackSet : null;
	}

	/// <summary>
	/// Get host pack.
	/// </summary>
	/// <param name="packType">pack type</param>
	/// <returns>host pack object</returns>
	public static UEInventory GetHostPack(IVTR_TYPE packType)
	{
		var pack = GetHostPackSet();
		return pack != null ? pack.GetPack(packType) : null;
	}

	/// <summary>
	/// Get host dungeon object
	/// </summary>
	/// <returns>host dungeon object</returns>
	public static UEDungeon GetDungeon()
	{
		var host = GetHostUser();
		return host != null ? host.Dungeon : null;
	}

	/// <summary>
	/// Get host skill rune man
	/// </summary>
	/// <returns>host skill rune man</returns>
	public static UESkillRuneMan GetSkillRuneMan()
	{
		var host = GetHostUser();
		return host != null ? host.SkillRuneMan : null;
	}

	/// <summary>
	/// Get host passive skill man
	/// </summary>
	/// <returns>host passive skill man</returns>
	public static UEPassiveSkillMan GetPassiveSkillMan()
	{
		var host = GetHostUser();
		return host != null ? host.PassiveSkillMan : null;
	}

	/// <summary>
	/// Get host servant object
	/// </summary>
	/// <returns>host servant object</returns>
	public static UEHostServant GetHostServant()
	{
		var host = GetHostUser();
		return host != null ? host.HostServant : null;
	}

	public static UEHostMount GetHostMount()
	{
		var host = GetHostUser();
		return host != null ? host.HostMount : null;
	}

	/// <summary>
	/// Get host help hint man
	/// </summary>
	/// <returns>host help hint man</returns>
	public static UEHelpHintMan GetHelpMan()
	{
		var host = GetHostUser();
		return host != null ? host.HelpHintMan : null;
	}

	/// <summary>
	/// Get UI manager
	/// </summary>
	/// <returns>UI manager object</returns>
	public static UIManager GetUIMan()
	{
		return UIManager.Instance;
	}

	/// <summary>
	/// Get tick time
	/// </summary>
	/// <returns>tick time</returns>
	public static uint GetTickTime()
	{
		var game = GetGame();
		return game != null ? game.TickTime : 0;
	}
	
	public static uint GetRealTickTime()
	{
		var game = GetGame();
		return game != null ? game.RealTickTime : 0;
	}

	/// <summary>
	/// Get User skin user.
	/// </summary>
	/// <returns>User skin user object</returns>
	public static UEHostUserSkin GetUserSkin()
	{
		var host = GetHostUser();
		return host != null ? host.UserSkin : null;
	}
	/// <summary>
	/// Get image effect for current camera
	/// </summary>
	/// <returns>Current image effect</returns>
	public static UEImageEffect GetCurImageEffect()
	{
		// Needs a scene, a UECamera and its Unity Camera. When any of them is missing, null is
		// returned.
		if (BelraVexRoot.Scene != null && BelraVexRoot.UECamera != null && BelraVexRoot.UECamera.Camera != null)
		{
			var imageEffect = BelraVexRoot.UECamera.Camera.gameObject.GetComponent<UEImageEffect>();
			if (imageEffect == null)
			{
				// When the camera has no effect component yet, one is added. Calling this getter
				// can therefore change the camera object.
				imageEffect = BelraVexRoot.UECamera.Camera.gameObject.AddComponent<UEImageEffect>();
			}
			return imageEffect;
		}

		return null;
	}

	/// <summary>
	/// Popup message box.
	/// </summary>
	public static void PopupMsgBox(DlgMsgBox.MB_STYLE type, string text, string tittle,
							       DlgMsgBox.DelegateMsgBox msgBoxCallBack = null,
							       object info1 = null, object info2 = null, object info3 = null,
								   bool btnPosChange = false, bool isTopest = false, bool showImmediately=false)
	{
		// Forwards every argument to the message box manager singleton. tittle is the box title.
		UEMsgBoxMan.Instance.PopupMsgBox(type, text, tittle, msgBoxCallBack, info1, info2, info3, btnPosChange, isTopest, showImmediately);
	}

	public static UEAutoMoveAgent GetAutoMoveAgent()
	{
		var host = GetHostUser();
		if (host == null) return null;
		return host.AutoMoveAgent;
	}
	
	public static UEHostTask GetHostTaskMan()
	{
		var host = GetHostUser();
		return host != null ? host.UserTask : null;
	}
	
	public static UETaskUIMan GetTaskUIMan()
	{
		var host = GetHostUser();
		return host != null ? host.UITask : null;
	}

	public static UETaskMan GetTaskMan()
	{
		var game = GetGame();
		return game != null ? game.TaskMan : null;
	}

	public static UEXmlConfigMan GetXmlConfigMan()
	{
		// GetClientSpecialConf and GetUIMiscConf null-check this instance. GetInsanceConf,
		// GetItemPriceConf and the weapon-enhance helpers call it directly.
		return UEXmlConfigMan.GetInstance();
	}

	public static UEClientSpecialConf GetClientSpecialConf()
	{
		if (GetXmlConfigMan() != null)
		{
			return GetXmlConfigMan().GetConfig<UEClientSpecialConf>(UEXmlConfigMan.ConfigType.UEClientSpecialConf);
		}

		return null;
	}

	public static UEUIMiscConf GetUIMiscConf()
	{
		if (GetXmlConfigMan() != null)
		{
			return GetXmlConfigMan().GetConfig<UEUIMiscConf>(UEXmlConfigMan.ConfigType.UIMiscConf);
		}

		return null;
	}

	public static UEActionNames GetActionNames()
	{
		var game = GetGame();
		return game != null ? game.ActionNames : null;
	}

	public static UEDialogMan GetDialogMan()
	{
		var gr = GetGameRun();
		return gr != null ? gr.DialogMan : null;
	}

	public static UECamera GetCamera()
	{
		var camera = BelraVexRoot.UECamera;
		return camera;
	}

	public static UESkill GetActiveSkillID(int btnID, int skillSetType = 0)
	{
		UESkill activeSkill = null;
		UEShortcutSet ss = null;
		// skillSetType 0 reads the normal shortcut set and 1 the changed set. Any other value
		// leaves the set null, so null is returned.
		if (0 == skillSetType)
		{
			ss = UEShortcutMan.Get().GetNormalSCSet();
		}
		else if (1 == skillSetType)
		{
			ss = UEShortcutMan.Get().GetChangedSCSet();
		}
		// A shortcut at btnID that is not a skill shortcut casts to null, so null is returned for
		// it as well.
		UEShortcutSkill retShortcut = ss != null ? ss.GetShortcut(btnID) as UEShortcutSkill : null;
		if (null != retShortcut)
		{
			return retShortcut.GetSkill();
		}
		return activeSkill;
	}

	//设置动态脚本阴影等级
	public static void SetShadowLv(int lv)
	{
		var world = GetCurWorld();
		var config = GetConfig();
		// The level is stored in the config and applied to the live world independently. Either
		// step still runs when the other object is missing.
		if (config != null)
		{
			config.SysSet.ShadowLevel = lv;
		}
		if (world != null)
		{
			world.SetShadowLv(lv);
		}
	}

	public static UECamCtrlMan GetCamCtrlMan()
	{
		var gr = GetGameRun();
		return gr != null ? gr.CamCtrlMan : null;
	}

	public static UEChatMan GetChatMan()
	{
		var host = GetHostUser();
		return host != null ? host.ChatMan : null;
	}

	public static UEFriendMan GetFriendMan()
	{
		var host = GetHostUser();
		return host != null ? host.FriendMan : null;
	}

	public static UEMailMan GetMailMan()
	{
		var host = GetHostUser();
		return host != null ? host.MailMan : null;
	}

	public static UEDemoPlayerMan GetDemoPlayerMan()
	{
		var host = GetHostUser();
		return host != null ? host.DemoPlayerMan : null;
	}

	public static UELottery GetLottery()
	{
		var host = GetHostUser();
		return host != null ? host.LuckyDraw : null;
	}

	public static UELeagueMan GetLeagueMan()
	{
		var host = GetHostUser();
		return host != null ? host.LeagueMan : null;
	}

	public static UEHostTreasure GetHostTreasure()
	{
		var host = GetHostUser();
		return host != null ? host.HostTreasure : null;
	}

	public static UETeamMan GetTeamMan()
	{
		var host = GetHostUser();
		return host != null ? host.TeamMan : null;
	}

	public static UEArenaMan GetArenaMan()
	{
		var host = GetHostUser();
		return host != null ? host.ArenaMan : null;
	}

	public static UEBattleMan GetBattleMan()
	{
		var host = GetHostUser();
		return host != null ? host.BattleMan : null;
	}

	public static UEChaorsWarMan GetChaorsWarMan()
	{
		var host = GetHostUser();
		return host != null ? host.ChaorsWarMan : null;
	}

	public static UETeamDungeonMan GetTeamDungeonMan()
	{
		var host = GetHostUser();
		return host != null ? host.TeamDungeonMan : null;
	}

	public static int GetHostVipLevel()
	{
		var vip = GetVipInfo();
		return vip != null ? vip.VipLevel : 0;
	}

	public static UEHostVip GetVipInfo()
	{
		var host = GetHostUser();
		return host != null ? host.VipInfo : null;
	}

	public static UeHostSpread GetSpreadInfo()
	{
		var host = GetHostUser();
		return host != null ? host.HostSpread : null;
	}

	public static UEServerMan GetServerListMan()
	{
		var login = UELogin.Get();
		return login != null ? login.ServerListMan : null;
	}

	public static string GetCurServerName()
	{
		string serverName = string.Empty;
		var serverMan = GetServerListMan();
		// Empty string when the server list manager is missing or no server is selected.
		if (serverMan != null && serverMan.SelectInfo != null)
		{
			serverName = serverMan.SelectInfo.ServerName;
		}
		return serverName;
	}

	public static string GetPlayerName(long cid, bool autoGen = false)
	{
		// The host's name comes straight from the host player. Other ids go through the player
		// info cache, with autoGen forwarded. With no cache the result is null. With no host,
		// GetHostPlayerID is 0, so a cid of 0 returns an empty string.
		if (cid == GetHostPlayerID())
		{
			return GetHostPlayerName();
		}

		if (GetPlayerInfoCache() != null)
		{
			return GetPlayerInfoCache().GetPlayerName(cid, autoGen);
		}

		return null;
	}

	public static void AddChannelMsgByKey(UENetDef.ChatChannel channel, string key, params object[] args)
	{
		if (!string.IsNullOrEmpty(key))
		{
			// The localized text for key is the format template. When the key has no translation,
			// the key itself becomes the template. A null or empty key adds nothing.
			string msg = string.Format(GetString(key), args);
			AddChatMessage(msg, channel);
		}
	}

	public static void AddChatMessage(string msg, UENetDef.ChatChannel channel, long idPlayer = -1, string playerName = null, byte flag = 0, byte caste = 0, UEIvtrItem item = null, long time = -1, int vip = 0)
	{
		if (string.IsNullOrEmpty(msg))
		{
			return;
		}

		// LOCAL channel messages are dropped unless the debug setting showLocalChat is on.
		if (!GetConfig().DebugSet.showLocalChat && channel == UENetDef.ChatChannel.LOCAL)
		{
			return;
		}

		// For the host's own messages, a message whose embedded edit-item URL decodes to a voice
		// item is dropped here. Other senders' voice messages pass through.
		if (idPlayer == GetHostPlayerID())
		{
			string url = UEEditItemBase.GetUrl(msg);
			if (!string.IsNullOrEmpty(url))
			{
				UEEditItemType itemType = UEEditItemBase.UnserializeItemType(url);
				if (itemType == UEEditItemType.Voice)
				{
					return;
				}
			}
		}

		// The trailing true is a fixed flag passed to the chat manager for every message added
		// through this method.
		UEChatMan.AddChatMessage(msg, channel, idPlayer, playerName, flag, caste, item, time, vip, true);
	}

	public static ChatMsg AddFriendChatMessage(string msg, MsgOrientation dir, long idPlayer = -1, bool isLastSavedMsg = false, byte emotion = 0, UEIvtrItem item = null, long time = -1, int vip = 0)
	{
		// Empty messages return null and add nothing. Otherwise the chat manager's returned
		// ChatMsg is passed back.
		if (string.IsNullOrEmpty(msg))
		{
			return null;
		}

		return UEChatMan.AddFriendChatMessage(msg, dir, idPlayer, isLastSavedMsg, emotion, item, time, vip);
	}

	public static UEInstance GetInsanceConf()
	{
		// The name is spelled GetInsanceConf; GetInstanceInfo calls it by that name.
		return GetXmlConfigMan().GetConfig<UEInstance>(UEXmlConfigMan.ConfigType.Instance);
	}

	public static InstanceInfo GetInstanceInfo(int instanceId)
	{
		var instance = GetInsanceConf();
		return instance != null ? instance.GetInstanceInfo(instanceId) : null;
	}

	public static UEItemPriceConf GetItemPriceConf()
	{
		return GetXmlConfigMan().GetConfig<UEItemPriceConf>(UEXmlConfigMan.ConfigType.ItemPrice);
	}

	public static int GetItemPrice(int itemID)
	{
		// Returns 0 when the price config is not loaded, so a price of 0 cannot be told apart from
		// a missing config.
		var price = 0;
		var itemPriceConf = GetItemPriceConf();
		if (itemPriceConf != null)
		{
			price = itemPriceConf.GetPrice(itemID);
		}
		return price;
	}

	//道具的最大叠加值
	public static int GetItemMaxCount(int itemID)
	{
		// Returns 0 when the price config is missing, as GetItemPrice does.
		var maxCount = 0;
		var itemPriceConf = GetItemPriceConf();
		if (itemPriceConf != null)
		{
			maxCount = itemPriceConf.GetMaxCount(itemID);
		}
		return maxCount;
	}
	
	public static UEWeaponEnhanceConf.WeaponEnhanceSetting GetWeaponEnhanceSetting(int prof, int lv)
	{
		var weaponEnahcneConf = GetXmlConfigMan().GetConfig<UEWeaponEnhanceConf>(UEXmlConfigMan.ConfigType.WeaponEnhance);
		if (weaponEnahcneConf != null)
		{
			// Returns the setting for this profession and level, or null when the weapon-enhance
			// config is not loaded.
			var setting = weaponEnahcneConf.GetSettingByProfAndLv(prof, lv);
			return setting;
		}

		return null;
	}

	public static List<UEWeaponEnhanceConf.WeaponEnhanceSetting> GetProfWeaponEnhanceSetting(int prof)
	{
		var weaponEnahcneConf = GetXmlConfigMan().GetConfig<UEWeaponEnhanceConf>(UEXmlConfigMan.ConfigType.WeaponEnhance);
		if (weaponEnahcneConf != null)
		{
			// Returns the list the config gives for the profession, or null when the config is not
			// loaded.
			var settings = weaponEnahcneConf.GetProfEnhanceSettings(prof);
			return settings;
		}
		return null;
	}

	/// <summary>
	/// 检查名字中的脏字
	/// </summary>
	/// <returns>true - 名字合法; false - 名字包含脏字符</returns>
	public static bool CheckNameBadWords(string name)
	{
		// Returns false, meaning the name is invalid, for a null or empty name.
		if (string.IsNullOrEmpty(name))
		{
			return false;
		}

		// The character class holds a space, several control characters (vertical tab, bell,
		// backspace, form feed, newline, carriage return, tab) and some punctuation. Match returns
		// only the first offending character.
		var matchResult = Regex.Match(name, "[ \v\a\b\f\n\r\t%+%-%.%?%^]").Value;
		// The blank-name tip appears only when the first matched character is a space. For "a+ b"
		// the match is "+", so the name is rejected without that tip.
		if (matchResult == " ")
		{
			ShowNotify(GetString("INVALID_NAME_BLANK"), DlgTipMan.MessageType.ERROR);
		}

		if (!string.IsNullOrEmpty(matchResult))
		{
			return false;
		}

		// A name fails if it contains any non-empty entry from the bad-name list as a substring.
		// Empty entries are skipped so they cannot match every name.
		var lstBadNames = GetGame() != null ? GetGame().LstBadNames : null;
		if (lstBadNames != null && lstBadNames.Count > 0)
		{
			for (int i = 0; i < lstBadNames.Count; i++)
			{
				if (string.IsNullOrEmpty(lstBadNames[i]))
				{
					continue;
				}

				if(name.Contains(lstBadNames[i]))
				{
					return false;
				}
			}
		}

		// The same substring test is then run against the general bad-word list. The name passes
		// only if both lists find nothing.
		var lstBadWords = GetGame() != null ? GetGame().LstBadWords : null;
		if (lstBadWords != null && lstBadWords.Count > 0)
		{
			for (int i = 0; i < lstBadWords.Count; i++)
			{
				if (string.IsNullOrEmpty(lstBadWords[i]))
				{
					continue;
				}

				if(name.Contains(lstBadWords[i]))
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// filter sensitive/bad works in input.
	/// </summary>
	public static string FilterBadWords(string input)
	{
		// Null or empty input returns null, not the input, as does input that is empty after
		// newlines are removed.
		if (string.IsNullOrEmpty(input))
		{
			return null;
		}

		input = UEUITools.RemoveNewLine(input);
		if (string.IsNullOrEmpty(input))
		{
			return null;
		}

		var lstBadWords = GetGame() != null ? GetGame().LstBadWords : null;
		// With no bad-word list loaded, the input is returned with only its newlines removed.
		if (lstBadWords == null || lstBadWords.Count <= 0)
		{
			return input;
		}

		// Masking is collected in charInput while each word is matched against the unmasked input.
		// Overlapping words therefore all get masked, and earlier masks do not hide later matches.
		var charInput = input.ToCharArray();
		string star = string.Empty;
		for (int i = 0; i < lstBadWords.Count; i++)
		{
			if (string.IsNullOrEmpty(lstBadWords[i]))
			{
				continue;
			}

			if (input.Contains(lstBadWords[i]))
			{
				star = string.Empty;
				// Builds one asterisk per character of the bad word, so the replacement has the
				// same length as the word.
				for (int lenStar = 0; lenStar < lstBadWords[i].Length; lenStar++)
				{
					star += "*";
				}

				// Because the replacement keeps the same length, positions in the replaced string
				// line up with the input. Every '*' is copied onto charInput. Example: input
				// "abcab" with bad word "ab" gives "**c**". An asterisk already in the input is
				// copied as well, which leaves it unchanged.
				star = input.Replace(lstBadWords[i], star);
				for (int replaceIndex = 0; replaceIndex < star.Length; replaceIndex++)
				{
					if (star[replaceIndex] == '*')
					{
						charInput[replaceIndex] = '*';
					}
				}
			}
		}

		return new string(charInput);
	}

	/// <summary>
	/// Lazily filled cache of fake bounty tasks, shared by all callers for the life of the process
	/// and never refreshed.
	/// </summary>
	static List<UIDataBountyTaskFake> bountyFakeData = null;
	/// <summary>
	/// check whether is bounty task.
	/// </summary>
	public static bool IsFakeBountyTask(uint taskID)
	{
		// A null result from UIDataUtil leaves the cache null, so the next call tries to load it
		// again.
		if (bountyFakeData == null)
		{
			bountyFakeData = UIDataUtil.GetLstBountyTaskFake();
		}

		if (bountyFakeData != null)
		{
			for(int i = 0; i < bountyFakeData.Count; ++i)
			{
				// The uint id is cast to int to compare with the table's int taskId.
				if (bountyFakeData[i].taskId == (int)taskID)
				{
					return true;
				}
			}
		}

		return false;
	}

	public static UERobot GetRobot()
	{
		var host = GetHostUser();
		if (host != null) return host.Robot;
		return null;
	}

	public static bool IsRobotRunning()
	{
		var robot = GetRobot();
		// False when there is no robot, otherwise the robot's own running state.
		if (robot != null) return robot.IsRunning();
		return false;
	}

	public static UELatestGame GetLatestGame()
	{
		var host = GetHostUser();
		return host != null ? host.LatestGame : null;
	}

	public static UELeague GetHostLeague()
	{
		var host = GetHostPlayer();
		return host != null ? host.GetLeague() : null;
	}

	public static bool IsCamGame2DMode()
    {
        var gameCam = GetCamCtrlMan() != null ? GetCamCtrlMan().GetCurCtrlAsGame() : null;
        if (gameCam != null)
        {
            // The 2D flag is read only when the current camera controller is the game controller.
            // Any other controller returns false whatever the setting says.
            return UEGlobal.GetGame().Config.GameSet.isGameCam2DMode;
        }
        return false;
    }

    public static UEHostDef.HostProp GetHostProp()
    {
        var host = GetHostPlayer();
        return host != null ? host.ExtProp : null;
    }

    public static UERedPointMan GetRedPointMan()
    {
        var host = GetHostUser();
        return host != null ? host.RedPointMan : null ;
    }

    public static UELinkOperateMan GetLinkOperateMan()
    {
        var host = GetHostUser();
        return host != null ? host.LinkOperateMan : null;
    }

    public static UEExpCompensationMan GetExpCompensation()
    {
        var host = GetHostUser();
        return host != null ? host.ExpCompensation : null;
    }

    public static int GetHostAdventureLv()
    {
        var host = GetHostPlayer();
        if (host != null)
        {
            // Adventure level is stored as a reputation slot. Returns 0 when there is no host
            // player.
            return host.GetReputaionByIndex(UEHostDef.ReputationIndex.PLAYER_REPU_ADVENTURE_LEVEL);
        }

        return 0;
    }

    public static int GetHostUsingContribute()
    {
        var host = GetHostPlayer();
        if (host != null)
        {
            return host.GetReputaionByIndex(UEHostDef.ReputationIndex.PLAYER_REPU_CONTRIBUTION);
        }

        return 0;
    }

    public static string GetBountyTaskFinishState()
    {
        // Collects the fake bounty tasks whose adventureLV equals the host's adventure level.
        // Unlike IsFakeBountyTask, this reloads the list from UIDataUtil on every call.
        List<uint> bountyTasks = new List<uint>();
        int lv = UEGlobal.GetHostAdventureLv();
        var lst1 = UIDataUtil.GetLstBountyTaskFake();
        if (lst1 != null)
        {
            for (int i = 0; i < lst1.Count; ++i)
            {
                if (lst1[i].adventureLV == lv)
                {
                    bountyTasks.Add((uint)lst1[i].taskId);
                }
            }
        }
        // When no fake task matches the level, the full bounty-task list is used instead.
        if (bountyTasks.Count < 1)
        {
            var lst2 = UIDataUtil.GetLstBountyTask();
            if (lst2 != null)
            {
                for (int i = 0; i < lst2.Count; i++)
                {
                    bountyTasks.Add((uint)lst2[i].taskID);
                }
            }
        }

        var taskMan = GetHostTaskMan();
        if (taskMan != null)
        {
            int finishedCount = 0;
            for (int i = 0; i < bountyTasks.Count; i++)
            {
                if (taskMan.IsTaskComplete(bountyTasks[i], 1))
                {
                    finishedCount++;
                }
            }

            // Formats as "finished/total", e.g. 2 of 5 complete gives "2/5". Returns an empty
            // string when there is no task manager.
            return finishedCount.ToString() + "/" + bountyTasks.Count.ToString();
        }

        return string.Empty;
    }

    public static bool IsBountyTaskFinished()
    {
        // Builds the same task list as GetBountyTaskFinishState, with the fake tasks for the
        // current level and the full list as fallback.
        List<uint> bountyTasks = new List<uint>();
        int lv = UEGlobal.GetHostAdventureLv();
        var lst1 = UIDataUtil.GetLstBountyTaskFake();
        if (lst1 != null)
        {
            for (int i = 0; i < lst1.Count; ++i)
            {
                if (lst1[i].adventureLV == lv)
                {
                    bountyTasks.Add((uint)lst1[i].taskId);
                }
            }
        }
        if (bountyTasks.Count < 1)
        {
            var lst2 = UIDataUtil.GetLstBountyTask();
            if (lst2 != null)
            {
                for (int i = 0; i < lst2.Count; i++)
                {
                    bountyTasks.Add((uint)lst2[i].taskID);
                }
            }
        }
        
        var taskMan = GetHostTaskMan();
        if (taskMan != null)
        {
            int finishedCount = 0;
            for (int i = 0; i < bountyTasks.Count; i++)
            {
                if (taskMan.IsTaskComplete(bountyTasks[i], 1))
                {
                    finishedCount++;
                }
            }

            // An empty task list gives 0 >= 0, so it counts as finished. Without a task manager
            // the result is false.
            return finishedCount >= bountyTasks.Count;
        }

        return false;
    }

    public static int[] GetAdventureLVFinishedStates()
    {
        // Three counters. Each adventure entry adds to exactly one of them, so their sum equals
        // the entry count.
        int[] won = new int[3];
        for(int i = 0; i < won.Length; ++i)
            won[i] = 0;

        System.Collections.Generic.List<UIDataAdventure> lst = UIDataUtil.GetLstAdventure();
        if (lst == null)
            return won;

        var task = GetHostTaskMan();
        if (task == null)
            return won;

        for (int i = 0; i < lst.Count; ++i)
        {
            // The local named hard holds the simple_id result and simple holds the hard_id result.
            // The entry's hard_id being complete increments won[0]. Otherwise its simple_id being
            // complete increments won[1]. Otherwise won[2] is incremented.
            bool hard = task.IsTaskComplete((uint)lst[i].simple_id, 1);
            bool simple = task.IsTaskComplete((uint)lst[i].hard_id, 1);
            if (simple)
                won[0] ++;
            else if (hard)
                won[1] ++;
            else
                won[2] ++;
        }

        return won;
    }

    public static UIAtlasMan GetAtlasMan()
    {
        return UIAtlasMan.Instance;
    }

    public static string GetHostMatsterStr(int branch)
    {
        string str = string.Empty;
        var host = GetHostPlayer();
        // The branch must index into the master array. A missing host, property block or array, or
        // an out-of-range branch, gives an empty string.
        if (host != null && host.ExtProp != null && host.ExtProp.master != null && branch < host.ExtProp.master.Length && branch >= 0)
        {
            return GetMasterOrResistString(host.ExtProp.master[branch]);
        }
        return str;
    }

    public static string GetHostResistStr(int branch)
    {
        string str = string.Empty;
        var host = GetHostPlayer();
        if (host != null && host.ExtProp != null && host.ExtProp.resist != null && branch < host.ExtProp.resist.Length && branch >= 0)
        {
            // Same bounds rule as the master lookup, applied to the resist array.
            return GetMasterOrResistString(host.ExtProp.resist[branch]);
        }
        return str;
    }

    public static string GetMasterOrResistString(int val)
    {
        // Appends "%" to the scaled value, e.g. 200 gives "10%".
        return GetMasterOrResistFloat(val).ToString() + "%";
    }

    public static float GetMasterOrResistFloat(int val)
    {
        // Computes val * 100 * 0.0005, which is val * 0.05: 200 gives 10 and 1 gives 0.05. The
        // multiplication by 100 is done in int, so val must stay within about ±21,474,836 to avoid
        // overflow. The result is rounded to 4 decimals to hide float noise.
        val *= 100;
        float floatResult = val * 0.0005f;
        floatResult = (float)System.Math.Round(floatResult, 4);
        return floatResult;
    }

    public static bool IsMasterOrResist(int index)
    {
        // Only indexes 20 to 29 and 62 to 63 inclusive count as mastery or resist properties.
        if ((index >= 20 && index <= 29) || (index >= 62 && index <= 63))
        {
            return true;
        }
        return false;
    }

    public static void ClearAllPlatformInfo()
    {
        UETeamDungeonMan teamDungeonMan = UEGlobal.GetTeamDungeonMan();
        if (teamDungeonMan != null)
        {
            // Each manager is cleared only if it exists. A missing team-dungeon manager does not
            // stop the arena manager from being cleared.
            teamDungeonMan.ClearAllInfo();
        }

        UEArenaMan arenaMan = UEGlobal.GetArenaMan();
        if (arenaMan != null)
        {
            arenaMan.ClearAllInfo();
        }
    }

    public static DlgTarget GetCurTargetUI()
    {
        if (UEGlobal.GetUIMan() != null)
        {
            // Null when the target dialog is not open, otherwise whatever target that dialog
            // currently shows.
            DlgTargetMain okTarget = GetUIMan().GetDialog<DlgTargetMain>();
            if(okTarget!=null)
                return okTarget.GetCurTarget();
        }
        return null;
    }

    public static UETipTweenMan GetTipTweenMan()
    {
        var host = GetHostUser();
        return host != null ? host.TipTweenMan : null;
    }
	
    public static bool IsSessionGameState()
    {
        var session = GetSession();
        if (session != null)
        {
            return session.IsSessionGameState();
        }
        return false;
    }

    public static bool IsInBlackList(long playerID)
    {
        // Ids that are not player ids are never reported as blacklisted.
        if (UENetDef.IsPlayerID(playerID))
        {
            UEFriendMan friendMgr = UEGlobal.GetFriendMan();
            return friendMgr != null ? friendMgr.IsInBlackList(playerID) : false;
        }
        return false;
    }

    public static UEAuctionMan GetAuctionMan()
    {
        var host = GetHostUser();
        return host != null ? host.AuctionMan : null;
    }
    public static UEWelfareMan GetWelfareMan()
    {
        var host = GetHostUser();
        return host != null ? host.WelfareMan : null;
    }
    public static UEQuickActionMan GetQuickActionMan()
    {
        var host = GetHostUser();
        return host != null ? host.QuickActionMan : null;
    }
    public static UEActivityMan GetActivityMan()
    {
        var host = GetHostUser();
        return host != null ? host.ActivityMan : null;
    }
	public static UELeagueActivityMan GetLeagueActivityMan()
	{
		var host = GetHostUser();
		return host != null ? host.LeagueActivityMan : null;
	}
	
    public static UESceneInfoMan GetSceneInfoMan()
    {
        var host = GetHostUser();
        return host != null ? host.SceneInfoMan : null;
    }

    public static UEPlayerInfoCache GetPlayerInfoCache()
    {
        var host = GetHostUser();
        return host != null ? host.PlayerInfoCache : null;
    }

    public static UEHelpHintMan GetHelpHintMan()
    {
        UEHostUser host = GetHostUser();
        return host != null ? host.HelpHintMan : null;
    }

	public static UEHangUpTick GetUEHangUpTick()
	{
		var host = GetHostUser();
		return host!=null?host.HangupTick:null;
	}
	
	// 称号
	public static UETitleMan GetTitleMan()
	{
		return UETitleMan.Get();
	}

	// 战斗力界面
	public static UEFightPowerMan GetFightPowerMan()
	{
		var host = GetHostUser();
		return host != null ? host.FightPower : null;
	}

    public static void ExitGame()
    {
        // Destroys the MainFramework object immediately, which tears down everything under it. The
        // LogError after the destroy runs on success, despite its wording.
        UELogMan.LogMsg("ExitGame!!!!");
        GameObject mainf = GameObject.Find("MainFramework");
        if (mainf != null)
        {
            GameObject.DestroyImmediate(mainf);
            UELogMan.LogError("Mainframe is null!");
        }
        else
        {
            UELogMan.LogError("Can not find MainFramework obj!");
        }
    }

	/// <summary>
	/// 是否是渠道服，如果是才会用第三方提供的支付系统
	/// </summary>
	public static bool IsUseChannelSDK()
	{
        // ForceNoSDK overrides everything else. Otherwise a GameID of 100 or more selects the
        // channel SDK.
        if (UEPlatform.Platform.ForceNoSDK)
		{
			return false;
		} 
		return (int)UEPlatform.Platform.GameID >= 100;
	}
	
    /// <summary>
    /// 回到登录界面，redirect客户端需要，避免重复登录问题，断开链接重新进入
    /// </summary>
    public static void BackToLogin()
    {
        // The login state is set first, and then the relogin is requested with false passed
        // through.
        UELogin.Get().SetLoginState(UELogin.LoginState.LOGIN);
        UEC2SDlv.ReLogin(false);
    }

    /// <summary>
    /// 根据限制配置ID判断是否受限
    /// </summary>
    public static bool IsLimited(int limitId)
    {
        // Unknown limit ids are treated as unrestricted.
        var uiGeneralLimit = UIDataUtil.GetGeneralLimit(limitId);
        if (uiGeneralLimit == null) return false;

        return IsLimited(uiGeneralLimit);
    }

    public static bool IsLimited(UIDataGeneralLimit limitConfig)
    {
        if (limitConfig == null) return false;

        // Conditions are checked in order, and the first one not met returns true: player level,
        // then the required task (skipped when limitTask is 0 or there is no task manager), then
        // the adventure level (skipped when no host player or the limit is 0 or below).
        if (limitConfig.limitLv > UEGlobal.GetHostPlayerLevel())
        {
            return true;
        }
        else if (limitConfig.limitTask != 0 && UEGlobal.GetHostTaskMan() != null && !UEGlobal.GetHostTaskMan().IsTaskComplete((uint)limitConfig.limitTask, 1))
        {
            return true;
        }
        else if (UEGlobal.GetHostPlayer() != null && limitConfig.limitAdventureLevel > 0)
        {
            // Same reputation slot that GetHostAdventureLv reads.
            var nowLv = UEGlobal.GetHostPlayer().GetReputaionByIndex(UEHostDef.ReputationIndex.PLAYER_REPU_ADVENTURE_LEVEL);
            if (limitConfig.limitAdventureLevel > nowLv)
            {
                return true;
            }
        }
        return false;
    }

    public static string GetLimitedErrorTip(int limitId)
    {
        var errorTip = string.Empty;
        var lstTemp = UIDataUtil.GetLstUnLock();
        // The loop does not break, so when several unlock rows share the limitId, the last one's
        // tip wins. Returns an empty string when none match.
        for (int i = 0; i < lstTemp.Count; i++)
        {
            if (lstTemp[i].limitId == limitId)
            {
                errorTip = lstTemp[i].errorTip;
            }
        }

        return errorTip;
    }

	public static void BuyItem(string itemId)
	{
	    // Purchases go through this path only when IsUseChannelSDK is true. Otherwise the call
	    // does nothing.
	    if (!IsUseChannelSDK()) return; //只有渠道服才会调用

        UEWelfareMan welfareMan = UEGlobal.GetWelfareMan();
        if (welfareMan == null) return;

        UEChargeConf.ItemConf item = null;
        UEChargeConf chargeConf = UEGlobal.GetXmlConfigMan().GetConfig<UEChargeConf>(UEXmlConfigMan.ConfigType.Charge);
        // The charge item is looked up by its string id. A missing config or unknown id ends the
        // call quietly.
        if (chargeConf != null) item = chargeConf.GetChargeItemData(itemId);
        if (item == null) return;
        UELogMan.LogError("Try To Get The Activtiy with ID: " + item.activityID);
		UEWelfareActivity activity = welfareMan.GetActivityByID(item.activityID);
		if (null != activity && activity.GetState() == UEWelfareActivity.ActivityState.Doing)
		{
			int nCardLeftDays = activity.GetCardLeftDays();
			// When the item's linked welfare activity is in the Doing state and reports 0 or more
			// card days left, the purchase is not started.
			if (nCardLeftDays >= 0) 
			{
                UELogMan.LogError("The activity left days is >= 0. The activity ID is: " + item.activityID + "The left days is: " + nCardLeftDays);
                return;
			}
		}
        if (activity != null) { UELogMan.LogError("The Activity has ID: " + item.activityID + " and Name: " + activity.GetName()); }
        
        var session = GetSession();
        var host = GetHostPlayer();
        var treasure = GetHostTreasure();
        // The session, host player and treasure all feed values to the SDK, so the call stops if
        // any one is missing.
        if (session == null || host == null || treasure == null)
        {
            return;
        }

		// Zone is the current server's cluster id, role is the session's character id, and cash is
		// the treasure's current cash, each converted to a string.
		string strZoneID = session.curSever.ServerClusterId.ToString();
		string strRoleID = session.CharacterID.ToString();
		string strCurCash = treasure.Cash.ToString();
		string cashName = GetString("CASH");

		BelraVex.UELogMan.LogError("Parameters passed into SDKPurchase. zoneID:" + strZoneID + " roleID: " + strRoleID + " curCash: ");
		// Hands off to the SDK singleton. The purchase outcome is not returned here.
		SDKMan.GetInstance().Purchase(strRoleID, strZoneID, item.itemID, item.itemName, item.itemDes, item.itemPrice, item.cashAdd, cashName, item.priceRate, strCurCash);
	}

    public static bool IsServerCentral()
    {
        var game = GetGame();
        if (game != null)
        {
            // Only the two central-server online types count. All other types, and no game, give
            // false.
            if (game.OnlineType == UEGame.ONLINE_TYPE.CS_TO_CENTRALCS || game.OnlineType == UEGame.ONLINE_TYPE.DIRECT_TO_CENTRAILCS)
            {
                return true;
            }
             return false;
        }
        return false;
    }

    public static bool DoLeagueOwnMap(long leagueID)
    {
        var gr = GetGameRun();
        if (gr != null)
        {
            Dictionary<int, MapOwnerLeague> enumer = gr.MapIDLeagugeOccupationID;
            // Scans every map-ownership entry, so the cost grows with the number of occupied maps.
            foreach (KeyValuePair<int, MapOwnerLeague> pair in enumer)
            {
                if (pair.Value.league_id == leagueID)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static void StopRecordVoice()
    {
        // Stops recording on both voice dialogs when each is open, so a recording started from
        // either one ends.
        DlgMainSendVoice dlgMainSendVoice = GetUIMan().GetDialog<DlgMainSendVoice>();
        if (dlgMainSendVoice != null)
        {
            dlgMainSendVoice.StopRecording();
        }

        DlgChatInput dlgChatInput = GetUIMan().GetDialog<DlgChatInput>();
        if (dlgChatInput != null)
        {
            dlgChatInput.StopRecording();
        }
    }

    public static string GetOccupationLeagueName(int MapId)
    {
        UEGameRun gr = GetGameRun();
        if (gr != null && gr.MapIDLeagugeOccupationID != null)
        {
            MapOwnerLeague info = null;
            // Returns null when there is no run, no map entry or a null entry. Otherwise the
            // league name is decoded with the "UNICODE" encoding name.
            if (gr.MapIDLeagugeOccupationID.TryGetValue(MapId, out info))
            {
                if (info != null)
                {
                    return info.league_name.getString("UNICODE");
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Map whose owner league is the attacker in the occupation war (the map id 9 that
    /// GetLeagueNameColor checks).
    /// </summary>
    public const int LEAGUE_OCCU_ATTACKER = 9;

    public static long GetOccupationLeagueID(int MapId)
    {
        UEGameRun gr = GetGameRun();
        if (gr != null && gr.MapIDLeagugeOccupationID != null)
        {
            MapOwnerLeague info = null;
            if (gr.MapIDLeagugeOccupationID.TryGetValue(MapId, out info))
            {
                if (info != null)
                {
                    // Returns 0 when the map has no owner entry.
                    return info.league_id;
                }
            }
        }
        return 0L;
    }

	public static bool IsLeagueOccupation(long leagueId)
	{
		var gr = GetGameRun();
		if (gr != null && gr.MapIDLeagugeOccupationID != null)
		{
			// Walks the struct enumerator directly and skips null values. True as soon as any
			// map's owner id matches.
			Dictionary<int, MapOwnerLeague>.Enumerator enumer = gr.MapIDLeagugeOccupationID.GetEnumerator();
			while (enumer.MoveNext())
			{
				if (enumer.Current.Value != null)
				{
					if (enumer.Current.Value.league_id == leagueId)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	public static bool IsLowLevelDevice()
	{
		RESOURCE_LOADING_LEVEL loadLevel = UEMainFrame.GetResourceLoadLevel();

		// Any load level other than FASTEST counts as a low-level device.
		if (loadLevel == RESOURCE_LOADING_LEVEL.FASTEST)
			return false;
		else
			return true;
	}

	public static bool CanChangeBranch()
	{
		// Allowed only from adventure level 3. With no host player the level is 0, so false.
		return GetHostAdventureLv() >= 3;
	}

	public static bool GetUIAsset(string resPath, Action<string, object> callback)
	{
		// When loading is blocked, the callback still fires once with a null asset, so callers
		// waiting on it are not left hanging.
		if (!CanLoadAsset(resPath))
		{
			if (callback != null) callback(resPath, null);
			return false;
		}

		// The localized variant of the path is preferred when the resource manager has it.
		// Otherwise the original path is loaded.
		string localizeResPath = UELanguage.Get().GetLocalizeFilePath(resPath);
		if(BelraVexRoot.ResMgr.HasAsset(localizeResPath))
			return UEUITools.GetAsset(localizeResPath, callback);
		else
			return UEUITools.GetAsset(resPath, callback);
	}

	private static bool CanLoadAsset(string resPath)
	{
		// Only paths under TEXTURES_PATH are restricted, and only when UI texture loading is
		// switched off. In that case a path is allowed only if some ConstTextures entry contains
		// it as a substring. All other paths are allowed.
		if (! string.IsNullOrEmpty(resPath) && resPath.StartsWith(TEXTURES_PATH) && GetConfig() != null && !GetConfig().SysSet.IsLoadUITexture && DetailSetting.ConstTextures != null)
		{
			for (int i = 0; i < DetailSetting.ConstTextures.Count; ++i)
			{
				if (! string.IsNullOrEmpty(DetailSetting.ConstTextures[i]) && DetailSetting.ConstTextures[i].Contains(resPath))
					return true;
			}
			return false;
		}
		return true;
	}

	public static bool CanLoadUIModel(UEConfig.UIModelID modelID)
	{
		// Blocked only when the flag array has an entry for this id and that entry is false. A
		// missing config, a missing array or an id out of range all allow loading.
		if (GetConfig() != null && 0 <= modelID && GetConfig().SysSet.IsLoadUIModels != null && (int)modelID < GetConfig().SysSet.IsLoadUIModels.Length && !GetConfig().SysSet.IsLoadUIModels[(int)modelID])
		{
			return false;
		}
		return true;
	}

	public static bool AddUIEffect(string name, Transform parent, DelegateAddEffect callback = null, object param = null)
	{
		// Allowed effects are queued through the UI manager. The true return only means the
		// request was made.
		if (CanLoadEffect(name))
		{
			UEGlobal.GetUIMan().AddEffect(name, parent, callback, param);
			return true;
		}
		else
		{
			if (callback != null)
			{
				// When blocked, the callback still receives a UIEffect built from the same
				// arguments, and false is returned.
				callback(new UIEffect(name, parent, callback, param));
			}
			return false;
		}
	}

	public static UEEffect AddSceneEffect(EffectParam param)
	{
		// Returns null for a null param or a blocked effect.
		if (param != null && CanLoadEffect(param.Name))
			return UEScene.AddSceneEffect(param);
		else
			return null;
	}

	public static long AddEntityEffect(UEActorEntity entity, EffectParam param)
	{
		// Returns -1 for a null entity or a blocked effect. Otherwise the entity's effect handle
		// is returned.
		if (entity != null && CanLoadEffect(param.Name))
			return entity.AddEffect(param);
		else
			return -1;
	}

	private static bool CanLoadEffect(string name)
	{
		// Effects not listed in EffectList have index -1 and are always allowed. Listed effects
		// depend on their flag.
		int effectIndex = GetEffectIndex(name);
		if (effectIndex >= 0 && !CanLoadEffectByIndex(effectIndex))
		{
			return false;
		}
		return true;
	}

	private static int GetEffectIndex(string name)
	{
		if (string.IsNullOrEmpty(name))
			return -1;

		if (DetailSetting.EffectList != null)
		{
			// The first list entry containing name as a substring decides the index, so a short
			// name can match a longer entry earlier in the list.
			for (int i = 0; i < DetailSetting.EffectList.Count; ++i)
			{
				if (! string.IsNullOrEmpty(DetailSetting.EffectList[i]) && DetailSetting.EffectList[i].Contains(name))
					return i;
			}
		}

		return -1;
	}

	private static bool CanLoadEffectByIndex(int effectIndex)
	{
		// Same rule as CanLoadUIModel: only an in-range flag set to false blocks the effect.
		if (GetConfig() != null && 0 <= effectIndex && GetConfig().SysSet.IsLoadEffects != null && effectIndex < GetConfig().SysSet.IsLoadEffects.Length && !GetConfig().SysSet.IsLoadEffects[effectIndex])
		{
			return false;
		}
		return true;
	}

    public static Color32 GetLeagueNameColor(long LeagueId)
    {
        if (IsLeagueOccupation(LeagueId))
        {
            // An occupying league that owns map 9 gets color 1, any other occupying league gets
            // color 2, and leagues holding no map get color 0.
            if (GetOccupationLeagueID(9) == LeagueId)
            {
                return UEUtility.GetLeagueNameColor(1);
            }
            else
            {
                return UEUtility.GetLeagueNameColor(2);
            }
        }
        return UEUtility.GetLeagueNameColor(0);
    }
	public static UELeagueBossMan GetLeagueBossMan()
	{
		var host = GetHostUser();
		return host != null ? host.LeagueBossMan : null;
	}

	public static UESacrificeMan GetSacrificeMan()
	{
		var host = GetHostUser();
		return host != null ? host.SacrificeMan : null;
	}

	public static UESkillBloodMan GetSkillBloodMan()
	{
		var host = GetHostUser();
		return host != null ? host.SkillBloodMan : null;
	}
	public static UEHostMarry GetHostMerry()
	{
		var host = GetHostUser();
		return host != null ? host.HostMarry : null;
	}

	public static void LogOut(UENetDef.LOGOUT_TYPE type)
	{
        // Queued client commands are dropped before anything else. This happens even on the
        // LOGOUT_HALF path that returns early.
        UEC2SCmd.GetCmdCache().RemoveAllCmds();
		UEMainFrame.LOGOUT_TYPE logoutType = UEMainFrame.LOGOUT_TYPE.BACKLOGIN;
		switch (type)
		{
			// A forced client logout closes the session and exits.
			case UENetDef.LOGOUT_TYPE.LOGOUT_CLIENT_FORCE:
				var session = GetSession();
				if (session != null)
				{
					session.Close();
				}
				logoutType = UEMainFrame.LOGOUT_TYPE.EXIT;
				break;
			case UENetDef.LOGOUT_TYPE.LOGOUT_HALF:
				// While a line change is in progress, a half logout returns here without logging
				// out, without resetting the change-line info and without clearing occupation
				// data.
				if (GetServerListMan().ChangeLine)
				{
					return;
				}
				logoutType = UEMainFrame.LOGOUT_TYPE.RESELROLE;
				break;
			case UENetDef.LOGOUT_TYPE.LOGOUT_FULL:
				var session1 = GetSession();
				if (session1 != null)
				{
					session1.Close();
                }
				// A full logout closes the session, then goes to data migration when third-party
				// binding is allowed, or exits otherwise.
				if (UEDistrictConf.CanBindThirdPartyAccount())
				{
					logoutType = UEMainFrame.LOGOUT_TYPE.DATAMIGRATE;
				}
				else
				{
                    logoutType = UEMainFrame.LOGOUT_TYPE.EXIT;
				}
				break;
			default:
				break;
		}
		// Any other logout type keeps the BACKLOGIN default set above.
		UEMainFrame.Get().LogoutGame(logoutType);
		// Line-change info is reset after the main frame logout, whatever the logout type.
		GetServerListMan().ResetChangeLineInfo();
		//清除占领信息
		UEGameRun gr = GetGameRun();
		if (gr != null)
		{
			// Map ownership is cleared so the next session does not reuse the last one's
			// occupation data.
			if (gr.MapIDLeagugeOccupationID != null)
				gr.MapIDLeagugeOccupationID.Clear();
		}
	}

    public static UEServerInfo GetServerInfoByPlayerID(long roleID)
    {
        UEServerInfo info1 = null;
        if (GetServerListMan() != null)
        {
            // The low 16 bits of the role id are the original cluster id, e.g. 0x12340005 gives 5.
            // The false is passed through to the server list lookup.
            int orginalClusterID = (int)(roleID & 0xffff);
            info1 = GetServerListMan().GetServerInfoByOriginalClusterID(orginalClusterID, false);
        }
        return info1;
    }

    public static UEServerInfo GetHostPlayerServerInfo()
    {
        // With no host player the id is 0, so cluster id 0 is looked up.
        return GetServerInfoByPlayerID(GetHostPlayerID());
    }

    public static string GetHostPlayerServerName()
    {
        UEServerInfo hostServerInfo = GetHostPlayerServerInfo();
        if (hostServerInfo != null)
        {
            return hostServerInfo.ServerName;
        }
        return null;
    }
    public static UEExchangeRandomMan GetExchangeRandomMan()
    {
        var host = GetHostUser();
        return host != null ? host.ExchangeRandomMan : null;
    }

    public static int GetHostPlayerClusterId()
    {
        UEServerInfo hostServerInfo = GetHostPlayerServerInfo();
        if (hostServerInfo != null)
        {
            // Returns -1 when the host's server info cannot be found.
            return hostServerInfo.ServerClusterId;
        }
        return -1;
    }
}
