/*
 * Runs the state machine for one UEObject. It holds the current UEObjState, forwards Tick and
 * OnModelLoaded to it, and routes each event to that state's matching handler. ChangeCurState is
 * the full transition path: it tells the old state it is leaving, builds the new one through the
 * overridable CreateState, lets the new state see the old one, clears the event counters, and then
 * replays the triggering event on the new state. OnEvent counts every event before DispatchEvent
 * routes it, so GetEventCount reports how often an event has arrived since the last transition.
 */
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

public class UEObjFSM
{
	/// <summary>
	/// Arrival counters indexed by the integer value of EVENT_ID; ChangeCurState clears them on
	/// each transition.
	/// </summary>
	private int[] _eventCount = new int[302];
	protected Dictionary<STATE_ID, UEObjState> cachedStateDic = new Dictionary<STATE_ID, UEObjState>();

	/// <summary>
	/// The passed object is stored as hostObj.
	/// </summary>
	public UEObjFSM(UEObject obj)
	{
		hostObj = obj;
		Param = new EventParam();
	}

	public UEObject hostObj
	{
		get; private set;
	}

	public UEObjState curState
	{
		get;
		set;
	}

	public EventParam Param
	{
		get;
		set;
	}

	public virtual void Tick(uint deltime)
	{
		if (curState != null)
		{
			curState.Tick(deltime);
		}
	}

	/// <summary>
	/// Returns STATEINVALID when CreateState yields null. In that case the old state has already
	/// received BeforeLeaveState but stays current, and the counters are not reset. Otherwise the
	/// result is whatever the new state answers to evt.
	/// </summary>
	public virtual EVENT_RET ChangeCurState(STATE_ID state, EVENT_ID evt)
	{
		if (curState != null)
		{
			curState.BeforeLeaveState(state, evt);
		}
		// 创建新状态
		UEObjState newState = CreateState(state);
		if (newState == null)
		{
			return EVENT_RET.STATEINVALID;
		}
		// 新旧状态交替
		newState.BeforeChangeFromState(curState, evt);
		curState = newState;
		// 重置状态机事件计数器
		ResetEventCounters();

		return OnEvent(evt);
	}

	public STATE_ID GetCurStateID()
	{
		if (curState == null)
		{
			return STATE_ID.STATE_UNKNOWN;
		}
		return curState.idState;
	}

	/// <param name="playAct">重置状态时是否需要播放站立动作</param>
	public void ResetState(bool playAct = true)
	{
		// In this base class CreateState returns null for STATE_STAND, so unless CreateState is
		// overridden this transition returns STATEINVALID and keeps the old state.
		ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
	}

	#region 事件处理
	/// <summary>
	/// 事件分发
	/// </summary>
	virtual public EVENT_RET OnEvent(EVENT_ID evt)
	{
		if (evt == EVENT_ID.EVENT_PATHMOVE)
		{
			Debug.Log("onEvent Pathmove");
		}
		IncreaseEventCount(evt);

		return DispatchEvent(evt);
	}

	/// <summary>
	/// 事件分发
	/// </summary>
	virtual protected EVENT_RET DispatchEvent(EVENT_ID evt)
	{
		// An event with no case below returns NORESPONSE.
		EVENT_RET ret = EVENT_RET.NORESPONSE;
		switch (evt)
		{
			// For each handled event, if there is no state, one is created for that event and
			// assigned to curState directly. This skips BeforeChangeFromState and the counter
			// reset that ChangeCurState performs. REVIVE is the exception and goes through
			// ChangeCurState to STATE_STAND.
			case EVENT_ID.EVENT_DEAD:
				{
					if (curState == null)
					{
						curState = CreateState(STATE_ID.STATE_DEAD);
					}
					ret = curState.OnEvent_Dead();
				}
				break;
			case EVENT_ID.EVENT_REVIVE:
				{
					if (curState != null)
					{
						ret = curState.OnEvent_Revive();
					}
					else
					{
						ret = ChangeCurState(STATE_ID.STATE_STAND, evt);
					}
				}
				break;
			case EVENT_ID.EVENT_CONTROLLED:
				{
					if (curState == null)
					{
						curState = CreateState(STATE_ID.STATE_CONTROLLED);
					}
					ret = curState.OnEvent_Controlled();
				}
				break;
			case EVENT_ID.EVENT_HUGGED:
				{
					if (curState == null)
					{
						curState = CreateState(STATE_ID.STATE_HUGGED);
					}
					ret = curState.OnEvent_Hugged();
				}
				break;
			// PERFORM and SKILLMOVE both fall back to a STATE_ENCHANT state.
			case EVENT_ID.EVENT_PERFORM:
				{
					if (curState == null)
					{
						curState = CreateState(STATE_ID.STATE_ENCHANT);
					}
					ret = curState.OnEvent_Perform();
				}
				break;
			case EVENT_ID.EVENT_SKILLMOVE:
				{
					if (curState == null)
					{
						curState = CreateState(STATE_ID.STATE_ENCHANT);
					}
					ret = curState.OnEvent_SkillMove();
				}
				break;
			case EVENT_ID.EVENT_STARTSESSION:
				{
					if (curState == null)
					{
						curState = CreateState(STATE_ID.STATE_SESSION);
					}
					ret = curState.OnEvent_StartSession();
				}
				break;
			case EVENT_ID.EVENT_STOPSESSION:
				{
					if (curState == null)
					{
						curState = CreateState(STATE_ID.STATE_SESSION);
					}
					ret = curState.OnEvent_StopSession();
				}
				break;
			case EVENT_ID.EVENT_PATHMOVE:
				{
					if (curState == null)
					{
						curState = CreateState(STATE_ID.STATE_PATHMOVE);
					}
					ret = curState.OnEvent_PathMove();
				}
				break;
			case EVENT_ID.EVENT_MOVE:
				{
					if (curState == null)
					{
						curState = CreateState(STATE_ID.STATE_MOVE);
					}
					ret = curState.OnEvent_Move();
				}
				break;
			case EVENT_ID.EVENT_WEDDINGPARADE:
				{
					if (curState == null)
					{
						curState = CreateState(STATE_ID.STATE_WEDDINGPARADE);
					}
					ret = curState.OnEvent_Parade();
				}
				break;
		}

		return ret;
	}
	/// <summary>
	/// STATE_STAND gives null, and any other id gives a plain UEObjState tagged with that id. The
	/// method is virtual, so a subclass can return its own states.
	/// </summary>
	virtual protected UEObjState CreateState(STATE_ID state)
	{
		UEObjState obState = null;
		switch (state)
		{
			case STATE_ID.STATE_STAND:
				break;
			default:
				obState = new UEObjState(this);
				obState.idState = state;
				break;
		}

		return obState;
	}
	#endregion


	#region 事件计数器
	/// <summary>
	/// 获取消息计数
	/// </summary>
	public int GetEventCount(EVENT_ID evt)
	{
		// Ids at or past the array length read as 0.
		if ((int)evt < -1 || (int)evt >= _eventCount.Length)
		{
			return 0;
		}
		return _eventCount[(int)evt];
	}

	/// <summary>
	/// 递增事件
	/// </summary>
	protected void IncreaseEventCount(EVENT_ID evt)
	{
		// Ids outside 0 to Length-1 are dropped and never counted.
		if ((int)evt < 0 || (int)evt >= _eventCount.Length)
		{
			return;
		}
		_eventCount[(int)evt]++;
	}
	/// <summary>
	/// 重置事件计数器
	/// </summary>
	protected void ResetEventCounters()
	{
		// Walks the enum upward from EVENT_NULL by integer value and zeroes each slot up to the
		// array length.
		for (EVENT_ID evt = EVENT_ID.EVENT_NULL; (int)evt < _eventCount.Length; evt++)
		{
			_eventCount[(int)evt] = 0;
		}
	}

	#endregion

	virtual public void OnModelLoaded()
	{
		if (curState != null)
		{
			curState.OnModelLoaded();
		}
	}

	/// <summary>
	/// 消息参数
	/// </summary>
	public class EventParam
	{
		public EventParamPerform Perform = new EventParamPerform();

		public STAND Stand;
		public SERVMOVE ServMove;
		public STARTSESSION StartSession;
		public STOPSESSION StopSession;
		public CONTROLLED Controlled;
		public PATHMOVE Pathmove;

		/// <summary>
		/// 原地站立参数
		/// </summary>
		public struct STAND
		{
			public bool revive;
		};

		/// <summary>
		/// 服务器同步信息
		/// </summary>
		public struct SERVMOVE
		{
			public Vector3 DestPos;  // 目标点 
			public Vector3 DestDir;  // 目标朝向 
			public uint TimeCnt;     // 持续时间 
			public float MoveSpeed;  // 速度 
		}

		/// <summary>
		/// 开始吟唱，SESSION = 吟唱；
		/// </summary>
		public struct STARTSESSION
		{
			public UENetDef.GP_SESSION_TYPE idSession;
			public int time;
			public int param;
		};

		/// <summary>
		/// 结束吟唱，SESSION = 吟唱；
		/// </summary>
		public struct STOPSESSION
		{
			public UENetDef.GP_SESSION_TYPE type;
			public int time;
			public int param;
			public int param2;
		};

		/// <summary>
		/// 被控制
		/// </summary>
		public struct CONTROLLED
		{
			public UENetDef.CONTROLLED_TYPE type;  // 控制类型
			public Vector3 destPos;  // 目标点
			public Vector3 destDir;  // 朝向（被击飞时表示击飞方向）
			public uint time;    // 持续时间
			public float height; // 击飞高度
		}

		/// <summary>
		/// 寻路自动移动
		/// </summary>
		public struct PATHMOVE
		{
			public uint tidConf;
			public int idxChk;
		}

		/// <summary>
		/// 复活
		/// </summary>
		public struct REVIVE
		{
			public UENetDef.REVIVE_TYPE type;
		}


	};
};
