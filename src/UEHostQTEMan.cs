/*
 * Runs a staged button-timing minigame whose stages come from a character class config. ShowQTE
 * spawns a stage's buttons, and Tick counts down each one. A click or a timeout grades the button.
 * When all are graded, OnStageEnd casts the stage's trigger skill with a summed score and moves to
 * the next stage. Result popups and a damage cell are animated frame by frame from Time.time and
 * the tick delta. Damage fed in through ShowSkillDamageInQTE counts up a running total, and after
 * QuitQTE the panel slides away before the host player is told to really quit. Init must come
 * before Tick, which does nothing without a config.
 */
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

public class UEHostQTEMan
{
	/// <summary>
	/// The RESULT_ constants are upper bounds on the fraction of a button's duration used up at
	/// click time. The middle band (0.4, 0.6] is PERFECT, flanked by GOOD and then BAD bands on
	/// both sides.
	/// </summary>
	private const float RESULT_BAD1 = 0.2f;
	private const float RESULT_GOOD1 = 0.4f;//良结束
	private const float RESULT_PERFECT = 0.6f;//完美结束
	private const float RESULT_GOOD2 = 0.8f;//良结束
	private const float RESULT_BAD2 = 1f;//差结束
	/// <summary>
	/// The _LEVEL constants are score multipliers per graded button. They are summed in OnStageEnd
	/// and multiplied by the stage's valuePerLevel for both the skill cast and each popup's shown
	/// score.
	/// </summary>
	private const float BAD_LEVEL = 0.5f;
	private const float GOOD_LEVEL = 1f;
	private const float PERFECT_LEVEL = 2f;
	/// <summary>
	/// Holds the trigger skill of the most recently ended stage. It is set in OnStageEnd, and Close
	/// sets it to -1.
	/// </summary>
	public int lastSendQTESkillId{get;set;}

	
	/// <summary>
	/// Indexes qte_stage in the config. ShowQTE reads it, OnStageEnd increments it, and only
	/// ShowQTE checks it against qte_stage_num.
	/// </summary>
	private int _curStageIndex = 0;
	
	public enum QTE_RESULT
	{
		/// <summary>
		/// UNKNOWN marks a button that has been neither clicked nor timed out. Tick treats only
		/// such buttons as still open.
		/// </summary>
		UNKNOWN = -1,
		BAD = 0,
		GOOD,
		PERFECT,
	}

	/// <summary>
	/// A result popup moves through FIRST, SECOND, LAST and FINISHED, driven by Tick. _startTime is
	/// reset at each stage change so every stage measures its own elapsed time.
	/// </summary>
	public class UEQTEResult
	{
		public const float _firstStageTime = 0.2f;//第一阶段持续时间
		public const float _firstStageOffset = 300f;//第一阶段移动距离
		
		public const float _secondStageMinTime = 0.5f;//第二阶段最短持续时间
		public const float _secondStageMoveSpeed = 2f;//第二阶段移动速度(每秒移动的距离)
		
		public const float _thirdStageTime = 0.2f;//第三阶段持续时间
		public const float _thirdStageSpeed = 1000f;//第三阶段移动速度(每秒移动的距离)

		public enum ResultUIStage
		{
			FIRST,
			SECOND,
			LAST,
			FINISHED,
		}

		public DlgQTEResult _resultUI;
		public int _stageID;
		public float _startTime;
		public ResultUIStage _showStage;
	}

	public class UEQTEBtn
	{
		public DlgQTEBtn uiBtn;
		/// <summary>
		/// cnt runs over the visible duration and delayCnt over the wait before showing. While cnt
		/// is paused, Tick advances delayCnt instead.
		/// </summary>
		public UECounter cnt = new UECounter();
		public UECounter delayCnt = new UECounter();
		public QTE_RESULT result = QTE_RESULT.UNKNOWN;
	}

	public class UEQTEDamageCell
	{
		public const float _firstStageOffset = -200f;//第一阶段移动距离
		public const float _thirdStageOffset = 100f;//第三阶段移动距离
		public const float _firstStageTime = 0.2f;//第一阶段持续时间
		public const float _secondStageTime = 0.5f;//第二阶段持续时间
		public const float _thirdStageTime = 0.2f;//第三阶段持续时间
		public enum DamageCellMoveStage
		{
			FIRST,
			SECOND,
			LAST,
			FINISHED,
			START,
		}

		public DlgQTEDamageCell damageCellUI;
		/// <summary>
		/// Starts FINISHED so Tick picks up the first queued damage. Tick only moves it through
		/// FIRST, SECOND and LAST.
		/// </summary>
		public DamageCellMoveStage moveStage = DamageCellMoveStage.FINISHED;
		public float startTime;
	}

	private List<UEQTEBtn> curQTEBtns = new List<UEQTEBtn>();
	
	private List<UEQTEResult> qteResultList = new List<UEQTEResult>();
	
	/// <summary>
	/// Queued damage values waiting to be shown one at a time by the damage cell. The head is added
	/// to _destTotalDamage when the cell leaves the screen, and QuitQTE flushes all of them at
	/// once.
	/// </summary>
	private List<int> damageList = new List<int>();
	private UEQTEDamageCell _damageCell = new UEQTEDamageCell();
	

	private CHARACTER_CLASS_CONFIG _dataConfig;

	private GameObject _qteBtnObj;
	private GameObject _qteResultObj;
	private Object _clickBtnEffect;
	private Object _initBtnEffect;
	
	/// <summary>
	/// Its period is 200 in tick units. It stays paused until QuitQTE and then drives the panel's
	/// exit slide.
	/// </summary>
	private UECounter _quitCounter = new UECounter();

	Color colorBad = new Color(58/255f,242/255f,179/255f,255/255f);
	Color colorGood = new Color(40/255f,156/255f,255/255f,255/255f);
	Color colorPerfect = new Color(255/255f,162/255f,0/255f,255/255f);


	private DlgQTE _qtePanel;
	
	private bool _isStageFinished;

	private bool _isdamageShow = false;

	/// <summary>
	/// A null config is ignored and any earlier one is kept.
	/// </summary>
	public void Init(CHARACTER_CLASS_CONFIG dataConfig)
	{
		if (dataConfig == null)
		{
			return;
		}

		_dataConfig = dataConfig;
		_quitCounter.period = 200;
		_quitCounter.pause = true;
	}

	/// <summary>
	/// Loads the two effects asynchronously into _clickBtnEffect and _initBtnEffect. Until a
	/// callback runs, buttons and clicks simply appear without effects, because both uses check for
	/// null.
	/// </summary>
	public void InitQTEEffectRes()
	{

	BelraVex.BelraVexRoot.ResMgr.GetAsset("Effect&UI&Prefabs&UI_ZS_QTE_AnNiu", QTEClickEffectLoadCallBack,BelraVex.LOADPRIORITY.NORMAL,BelraVex.ASSET_STAY_TYPE.USE_LIFE);
	BelraVex.BelraVexRoot.ResMgr.GetAsset("Effect&UI&Prefabs&UI_DianJin_Lan_XunHuan", QTEInitEffectLoadCallBack,BelraVex.LOADPRIORITY.NORMAL,BelraVex.ASSET_STAY_TYPE.USE_LIFE);

	}

	/// <summary>
	/// Tears down like ResetQTEStage but also closes the panel and drops every UI reference, so the
	/// next ShowQTE rebuilds the UI through CreateUI. Close does not touch the panel's damage
	/// offset, since the panel itself is gone.
	/// </summary>
	public void Close()
	{
		if (_qtePanel != null)
		{
			_qtePanel.Close();
			_qtePanel = null;
		}

		_qteBtnObj = null;
		_qteResultObj = null;
		_damageCell.damageCellUI = null;

		_quitCounter.Reset(false);
		_quitCounter.pause = true;
		_curStageIndex = 0;
		for (int i = 0; i < curQTEBtns.Count; i++)
		{
			if (curQTEBtns[i].uiBtn != null)
			{
				UEMonoTools.Destroy(curQTEBtns[i].uiBtn.gameObject, false);
			}
		}
		for (int i = 0; i < qteResultList.Count; i++)
		{
			if (qteResultList[i]._resultUI != null)
			{
				UEMonoTools.Destroy(qteResultList[i]._resultUI.gameObject, false);
			}
		}
			
		qteResultList.Clear();
		curQTEBtns.Clear();
		_damageIncSpeed = _curTotalDamage = _destTotalDamage = 0f;
		damageList.Clear();
		_damageCell.moveStage = UEQTEDamageCell.DamageCellMoveStage.FINISHED;
		_isdamageShow  = false;
		_isStageFinished = false;
		lastSendQTESkillId = -1;
	}

	public void CreateUI()
	{

		
		// The button and result objects are templates that stay hidden. CreateUIBtn and
		// CreateUIResult instantiate copies of them.
		_qtePanel = UEGlobal.GetUIMan().OpenDialog<DlgQTE>(false);
		_qteBtnObj = _qtePanel._qteBtnObj;

		_qteBtnObj.SetActive(false);
		
		_qteResultObj = _qtePanel._qteResult;
		_qteResultObj.SetActive(false);

		


		_damageCell.damageCellUI = _qtePanel._qteDamageCell;
		_damageCell.damageCellUI.Hide();

		_qtePanel._totalDamageText.text = "0";
		_damageCell.damageCellUI._damageText.text = "0";

		// Must run after _qtePanel is set, because ResetQTEStage writes to the panel's offset and
		// text and to the damage cell.
		ResetQTEStage();
	}

	public void QTEClickEffectLoadCallBack(string resName, object obj)
	{
		_clickBtnEffect = obj as Object;
	}
	
	public void QTEInitEffectLoadCallBack(string resName, object obj)
	{
		_initBtnEffect = obj as Object;
	}

	/// <summary>
	/// Unpausing the quit counter does not start the slide at once. Tick only advances it when the
	/// shown total has caught up with the target.
	/// </summary>
	public void QuitQTE()
	{
		_quitCounter.pause = false;
		for (int i = 0; i < damageList.Count; i++)
		{
			_destTotalDamage += damageList[i];
		}
		damageList.Clear();
		_damageCell.damageCellUI.Hide();
		_damageCell.moveStage = UEQTEDamageCell.DamageCellMoveStage.FINISHED;
		// Sizes the count-up speed so the remaining gap closes in about 0.2 s, with a floor of 50
		// per second. For example, a gap of 1000 gives 5000 per second, and a gap of 5 gives 50.
		_damageIncSpeed = Mathf.Max(50,(_destTotalDamage - _curTotalDamage) / UEQTEResult._firstStageTime);
	}

	public void ResetQTEStage()
	{
		_quitCounter.Reset(false);
		_quitCounter.pause = true;
		_curStageIndex = 0;
		for (int i = 0; i < curQTEBtns.Count; i++)
		{
			if (curQTEBtns[i].uiBtn != null)
			{
				UEMonoTools.Destroy(curQTEBtns[i].uiBtn.gameObject, false);
				curQTEBtns[i].uiBtn = null;
			}
		}
		for (int i = 0; i < qteResultList.Count; i++)
		{
			if (qteResultList[i]._resultUI != null)
			{
				UEMonoTools.Destroy(qteResultList[i]._resultUI.gameObject, false);
			}
		}
			
		qteResultList.Clear();
		curQTEBtns.Clear();
		// Parks the damage display at x = 300. ShowSkillDamageInQTE later tweens it from there to
		// zero, and the quit slide in Tick moves it back out to 300.
		_qtePanel._qteDamageShowOffset.localPosition = new Vector3(300,0,0);
		_qtePanel._totalDamageText.text = "0";
		_damageIncSpeed = _curTotalDamage = _destTotalDamage = 0f;
		damageList.Clear();
		_damageCell.moveStage = UEQTEDamageCell.DamageCellMoveStage.FINISHED;
		_damageCell.damageCellUI.Hide();
		_isdamageShow = false;
		
		_isStageFinished = false;
	}

	private List<UEQTEResult> deleteResulte = new List<UEQTEResult>();

	/// <summary>
	/// deltime is in milliseconds, as the 0.001 factors show. The damage count-up and the popups'
	/// second and third stage drifts use it, while the timed stages read Time.time.
	/// </summary>
	public void Tick(uint deltime)
	{
		if (_dataConfig == null)
		{
			return;
		}
		
		if (curQTEBtns.Count > 0)
		{
			// Stays true only if every button is already graded after this pass, including those
			// that timed out during it.
			bool bStageEnd = true;

			for (int i = 0; i < curQTEBtns.Count; i++)
			{
				if (curQTEBtns[i].result != QTE_RESULT.UNKNOWN)
				{
					if (curQTEBtns[i].uiBtn != null)
					{
						curQTEBtns[i].uiBtn.Hide();
					}
					continue;
				}

				// A paused main counter means the button is still in its show delay. It keeps the
				// stage open, and once delayCnt reports done the button is shown and its countdown
				// starts.
				if (curQTEBtns[i].cnt.pause)
				{
					bStageEnd = false;
					if (curQTEBtns[i].delayCnt.IncCounter(deltime) == true)
					{
						if (curQTEBtns[i].uiBtn != null)
						{
							curQTEBtns[i].uiBtn.Show();
						}
						curQTEBtns[i].cnt.pause = false;
					}
					continue;
				}
				
				curQTEBtns[i].cnt.IncCounter(deltime);
				if (curQTEBtns[i].cnt.IsFull())
				{
					curQTEBtns[i].result = QTE_RESULT.BAD;
					CreateUIResult(curQTEBtns[i]);
				}
				else
				{
					bStageEnd = false;
					if (curQTEBtns[i].uiBtn != null)
					{
						// The button shrinks as its time runs out. For example, period 1000 and
						// counter 250 give a scale of 0.75.
						curQTEBtns[i].uiBtn.SetScale(1f-(float)curQTEBtns[i].cnt.counter / curQTEBtns[i].cnt.period);
					}
				}
				
			}

			if (bStageEnd == true)
			{
				OnStageEnd();
			}

		}
		
		{
			// Popups to remove are collected first and removed after the loop, since the list
			// cannot change while it is being indexed.
			deleteResulte.Clear();
			for (int i = 0; i < qteResultList.Count; i++)
			{
				UEQTEResult qteResult = qteResultList[i];
				if (qteResult._resultUI == null)
				{
					deleteResulte.Add(qteResult);
					continue;
				}

				switch (qteResult._showStage)
				{
					case UEQTEResult.ResultUIStage.FIRST:
					{
						float gapTime = Time.time - qteResult._startTime;
						if (gapTime <= UEQTEResult._firstStageTime)
						{
							float percent = gapTime/UEQTEResult._firstStageTime;
							// For example, at 0.1 s percent is 0.5, so the result text sits at x =
							// 150 and the content at -150, both half transparent. They converge to
							// 0 over 0.2 s.
							float offset = (1 - percent)*UEQTEResult._firstStageOffset;
							
							Vector3 resultV = qteResult._resultUI._result.transform.localPosition;
							resultV.x = offset;
							qteResult._resultUI._result.transform.localPosition = resultV;
							qteResult._resultUI._result.color = new Color(1f,1f,1f,percent);
							
							Vector3 contentV = qteResult._resultUI._content.transform.localPosition;
							contentV.x = -offset;
							qteResult._resultUI._content.transform.localPosition = contentV;
							qteResult._resultUI._content.color = new Color(1f,1f,1f,percent);
						}
						else
						{
							qteResult._showStage = UEQTEResult.ResultUIStage.SECOND;
							qteResult._startTime = Time.time;
							
							qteResult._resultUI._content.color = new Color(1f,1f,1f,1f);
							qteResult._resultUI._result.color = new Color(1f,1f,1f,1f);
						}
					}
						break;
					case UEQTEResult.ResultUIStage.SECOND:
					{
						float gapTime = Time.time - qteResult._startTime;
						if (gapTime > UEQTEResult._secondStageMinTime)
						{
							// A popup holds for at least 0.5 s. It leaves only once its own stage
							// has ended, which sets _isStageFinished before the index moves on, or
							// once a later stage is running.
							if ((_isStageFinished && _curStageIndex == qteResult._stageID) ||
								_curStageIndex > qteResult._stageID)
							{
								qteResult._showStage = UEQTEResult.ResultUIStage.LAST;
								qteResult._startTime = Time.time;
						
								// This skips the drift below for the frame in which the popup
								// switches to LAST.
								continue;
							}
						}
							
						// Drifts the two texts apart at 2 units per second. For example, a 50 ms
						// tick moves each by 0.1.
						float moveOffset = deltime*0.001f*UEQTEResult._secondStageMoveSpeed;
						qteResult._resultUI._result.transform.localPosition += new Vector3(moveOffset, 0, 0);
						qteResult._resultUI._content.transform.localPosition += new Vector3(-moveOffset, 0, 0);
							
					}
						break;
					case UEQTEResult.ResultUIStage.LAST:
					{
						float gapTime = Time.time - qteResult._startTime;
						if (gapTime <= 0.2f)
						{
							// Fades alpha from 1 to 0 over 0.2 s while the texts fly apart at 1000
							// units per second. The window and the divisor are both 0.2 s.
							float percent = 1-gapTime/UEQTEResult._firstStageTime;
							float moveOffset = deltime*0.001f*UEQTEResult._thirdStageSpeed;
							qteResult._resultUI._result.transform.localPosition += new Vector3(moveOffset, 0, 0);
							qteResult._resultUI._result.color = new Color(1f,1f,1f,percent);
							qteResult._resultUI._content.transform.localPosition += new Vector3(-moveOffset, 0, 0);
							qteResult._resultUI._content.color = new Color(1f,1f,1f,percent);
						}
						else
						{
							qteResult._showStage = UEQTEResult.ResultUIStage.FINISHED;
							qteResult._resultUI.Hide();
						}
					}
						break;
					case UEQTEResult.ResultUIStage.FINISHED:
						deleteResulte.Add(qteResult);
						break;
				}
			}

			for (int i = 0; i < deleteResulte.Count; i++)
			{
				qteResultList.Remove(deleteResulte[i]);
				
				if (deleteResulte[i]._resultUI != null)
				{
					UEMonoTools.Destroy(deleteResulte[i]._resultUI.gameObject,false);
				}
				deleteResulte[i] = null;
			}
		}

		{
			if (_damageCell.damageCellUI != null)
			{
				// A new damage value is shown only when the cell is idle. It shows the head of the
				// queue, which stays queued until it is committed.
				if (damageList.Count > 0 && _damageCell.moveStage == UEQTEDamageCell.DamageCellMoveStage.FINISHED)
				{
					_damageCell.moveStage = UEQTEDamageCell.DamageCellMoveStage.FIRST;
					_damageCell.damageCellUI.Show();
					_damageCell.damageCellUI._damageText.text = damageList[0].ToString();
					_damageCell.startTime = Time.time;
				}

				switch (_damageCell.moveStage)
				{
					case UEQTEDamageCell.DamageCellMoveStage.FIRST:
						float gapTime = Time.time - _damageCell.startTime;
						if (gapTime <= UEQTEDamageCell._firstStageTime)
						{
							float percent = gapTime/UEQTEDamageCell._firstStageTime;
							float offset = (1- percent)*UEQTEDamageCell._firstStageOffset;
							_damageCell.damageCellUI.transform.localPosition = new Vector3(offset,0,0);

							_damageCell.damageCellUI._damageText.color = new Color(1f,1f,1f,percent);
						}
						else
						{
							// When more damage is waiting, the head is committed at once and the
							// 0.5 s hold is skipped, so the queue drains faster.
							if (damageList.Count > 1)
							{
								_destTotalDamage += damageList[0];
								// The speed equals the gap, with a floor of 50, so the total
								// catches up in about one second. For example, a gap of 300 gives
								// 300 per second over 1 s, and a gap of 20 gives 50 per second
								// over 0.4 s.
								_damageIncSpeed = Mathf.Max(50,_destTotalDamage - _curTotalDamage);
								damageList.RemoveAt(0);
								_damageCell.moveStage = UEQTEDamageCell.DamageCellMoveStage.LAST;
							}
							else
							{
								_damageCell.moveStage = UEQTEDamageCell.DamageCellMoveStage.SECOND;
							}
							_damageCell.startTime = Time.time;
						}
						break;
					case UEQTEDamageCell.DamageCellMoveStage.SECOND:
					{
						float gapTime2 = Time.time - _damageCell.startTime;
						if (gapTime2 <= UEQTEDamageCell._secondStageTime)
						{
							break;
						}

						_damageCell.moveStage = UEQTEDamageCell.DamageCellMoveStage.LAST;
						_damageCell.startTime = Time.time;
						if (damageList.Count < 1)
						{
							UELogMan.LogError("damage list count is 0!",LoggerFile.LF_DEFAULT);
							break;
						}

						_destTotalDamage += damageList[0];
						_damageIncSpeed = Mathf.Max(50,_destTotalDamage - _curTotalDamage);
						
						damageList.RemoveAt(0);
					}
						break;
					case UEQTEDamageCell.DamageCellMoveStage.LAST:
						float gapTime1 = Time.time - _damageCell.startTime;
						if (gapTime1 <= UEQTEDamageCell._thirdStageTime)
						{
							float percent = gapTime1 / UEQTEDamageCell._thirdStageTime;
							// Slides from 0 to 100 while fading out over 0.2 s. Once FINISHED, the
							// next Tick can start the next queued value.
							float offset = percent * UEQTEDamageCell._thirdStageOffset;
							_damageCell.damageCellUI.transform.localPosition = new Vector3(offset, 0, 0);

							_damageCell.damageCellUI._damageText.color = new Color(1f, 1f, 1f, 1 - percent);
						}
						else
						{
							_damageCell.moveStage = UEQTEDamageCell.DamageCellMoveStage.FINISHED;
							_damageCell.damageCellUI.Hide();
					}
						break;
					case UEQTEDamageCell.DamageCellMoveStage.FINISHED:
						break;
				}

			}
		}

		// The clamp below lets the running total reach the target exactly, so this float
		// comparison does end.
		if (_destTotalDamage != _curTotalDamage)
		{
			_curTotalDamage += deltime * 0.001f * _damageIncSpeed;
			if (_curTotalDamage > _destTotalDamage)
			{
				_curTotalDamage = _destTotalDamage;
			}
			_qtePanel._totalDamageText.text = "+"+((int)_curTotalDamage).ToString();
		}
		else
		{
			if (_quitCounter.pause == false)
			{
				if (_quitCounter.IncCounter(deltime) == false
					&& _qtePanel != null && _qtePanel._qteDamageShowOffset != null && _qtePanel._qteDamageShowOffset.transform != null)
				{
					Vector3 v = _qtePanel._qteDamageShowOffset.transform.localPosition;
					// Moves the damage display from 0 out to 300 over the counter's period. For
					// example, counter 100 of 200 gives x = 150.
					v.x = 300* _quitCounter.counter/(float)_quitCounter.period;
					_qtePanel._qteDamageShowOffset.transform.localPosition = v;
				}
				else
				{
					// Reached once IncCounter reports true, or when the panel or its offset is
					// missing.
					UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer ();
					if(hostPlayer != null)
					{
						hostPlayer.DoRealQuitQTE ();
					}
				}
			}
		}
	}

	/// <summary>
	/// _curTotalDamage is the total currently displayed, and _destTotalDamage is the committed
	/// total it counts toward at _damageIncSpeed per second.
	/// </summary>
	private float _curTotalDamage;
	private float _destTotalDamage;
	private float _damageIncSpeed;
	
	/// <summary>
	/// Runs only from Tick when all buttons are graded. It destroys the button objects and sums
	/// their level multipliers.
	/// </summary>
	private void OnStageEnd()
	{
		float destDamage = 0f;

		for (int i = 0; i < curQTEBtns.Count; i++)
		{
			if (curQTEBtns[i].uiBtn != null)
			{
				UEMonoTools.Destroy(curQTEBtns[i].uiBtn.gameObject, false);
				curQTEBtns[i].uiBtn = null;
			}

			switch (curQTEBtns[i].result)
			{
				case QTE_RESULT.BAD:
					destDamage += BAD_LEVEL;
					break;
				case QTE_RESULT.GOOD:
					destDamage+= GOOD_LEVEL;
					break;
				case QTE_RESULT.PERFECT:
					destDamage+= PERFECT_LEVEL;
					break;
				case QTE_RESULT.UNKNOWN:
					UELogMan.LogError("QTE Stage is not end!",LoggerFile.LF_DEFAULT);
					break;
			}
		}

		if (_dataConfig != null)
		{
			UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();

			// For example, grades PERFECT, GOOD and BAD sum to 2 + 1 + 0.5 = 3.5. With
			// valuePerLevel 100, the trigger skill is cast with 350.
			lastSendQTESkillId = _dataConfig.qte_stage[_curStageIndex].trigger_skill_id;
			hostPlayer.skillHandeler.CastSkill(
				lastSendQTESkillId, 
				true,
				(int)(destDamage * _dataConfig.qte_stage[_curStageIndex].valuePerLevel), 
				true);
		}

		curQTEBtns.Clear();
		
		// The stage's popups captured the old index in _stageID. Moving past it, or setting
		// _isStageFinished, lets them leave their SECOND stage.
		_curStageIndex++;

		_isStageFinished = true;
	}

	/// <summary>
	/// Creates the UI on first use. It then spawns the current stage's buttons only if stages
	/// remain.
	/// </summary>
	public void ShowQTE()
	{
		if (_qtePanel == null)
		{
			CreateUI();
		}

		if (_dataConfig != null && _curStageIndex < _dataConfig.qte_stage_num)
		{
			_isStageFinished = false;
			curQTEBtns.Clear();
			for (int i=0; i < _dataConfig.qte_stage[_curStageIndex].btns.Length; i++)
			{
				// The first button with a non-positive duration ends the list, so later entries
				// are ignored. This also keeps every cnt.period above zero for the fraction math.
				if (_dataConfig.qte_stage[_curStageIndex].btns[i].show_duration_mill <= 0)
				{
					break;
				}
				UEQTEBtn btn = new UEQTEBtn();
				btn.delayCnt.period = (uint)_dataConfig.qte_stage[_curStageIndex].btns[i].show_delay_mill;
				btn.cnt.period = (uint)_dataConfig.qte_stage[_curStageIndex].btns[i].show_duration_mill;
				CreateUIBtn(btn,i);

				// CreateUIBtn has already shown the button, so a delayed one is hidden again and
				// its countdown paused until Tick finishes the delay.
				if (btn.delayCnt.period > 0)
				{
					btn.cnt.pause = true;
					if (btn.uiBtn != null)
					{
						btn.uiBtn.Hide();
					}
				}
				curQTEBtns.Add(btn);
				
			}
		}
	}

	private void CreateUIBtn(UEQTEBtn btn, int index)
	{
		if (_qteBtnObj != null && _dataConfig != null)
		{
			GameObject go = UEMonoTools.Instantiate(_qteBtnObj) as GameObject;
			btn.uiBtn = go.GetComponent<DlgQTEBtn>();

			float uiScaleV = 1;
			if (UIRoot.list != null && UIRoot.list.Count > 0)
			{
				uiScaleV = UIRoot.list[0].pixelSizeAdjustment;
			}

			// posX and posY are scaled by screen size and the UIRoot pixel adjustment. For
			// example, posX 0.25 on a 1280 wide screen with adjustment 1 gives x = 320.
			Vector3 pos = new Vector3(Screen.width * _dataConfig.qte_stage[_curStageIndex].btns[index].posX * uiScaleV,
				Screen.height * _dataConfig.qte_stage[_curStageIndex].btns[index].posY * uiScaleV , 0);
			
			go.transform.parent = _qtePanel._qteBtnParent.transform;
			go.transform.localPosition = pos;
			go.transform.localScale = Vector3.one;

			if (btn.uiBtn != null)
			{
				btn.uiBtn.Init(_qtePanel,OnUIBtnClick);
				btn.uiBtn.Show();
				if (_initBtnEffect != null)
				{

					GameObject effect1 = UEMonoTools.Instantiate(_initBtnEffect) as GameObject;
					effect1.transform.parent = btn.uiBtn._effectNode;
					effect1.transform.localPosition = Vector3.zero;
					effect1.transform.localScale = Vector3.one;
					effect1.transform.localRotation = Quaternion.identity;
					UEGameObjectUtil.SetLayer(effect1,btn.uiBtn.gameObject.layer,false);
				}
					
				UEUITools.PlayTween(btn.uiBtn.gameObject, _qtePanel._btnStartTweenGroup, true);
			}
		}

	}

	/// <summary>
	/// Spawns a popup at the button's spot showing the grade text and that button's own score,
	/// valuePerLevel times its level. It records the current stage so Tick knows when the popup may
	/// leave.
	/// </summary>
	private void CreateUIResult(UEQTEBtn btn)
	{
		if (_qteResultObj != null && btn != null && btn.uiBtn != null 
			&& _qtePanel != null && _qtePanel._qteBtnParent != null)
		{
			GameObject go = UEMonoTools.Instantiate(_qteResultObj) as GameObject;
			go.transform.parent = _qtePanel._qteBtnParent.transform;
			go.transform.localPosition = btn.uiBtn.transform.localPosition;
			go.transform.localScale = Vector3.one;


			DlgQTEResult result = go.GetComponent<DlgQTEResult>();
			result.Show();


			string sprite = string.Empty;
			int destScore = 0;
			Color _color = Color.white;
			switch (btn.result)
			{
				case QTE_RESULT.BAD:
					sprite = UEGlobal.GetString("QTE_BAD");
					destScore = (int)(_dataConfig.qte_stage[_curStageIndex].valuePerLevel*BAD_LEVEL);
					_color = colorBad;
					break;
				case QTE_RESULT.GOOD:
					sprite = UEGlobal.GetString("QTE_GOOD");
					destScore = (int)(_dataConfig.qte_stage[_curStageIndex].valuePerLevel*GOOD_LEVEL);
					_color = colorGood;
					break;
				case QTE_RESULT.PERFECT:
					sprite = UEGlobal.GetString("QTE_PERFECT");
					destScore = (int)(_dataConfig.qte_stage[_curStageIndex].valuePerLevel*PERFECT_LEVEL);
					_color = colorPerfect;
					break;
				case QTE_RESULT.UNKNOWN:
					UELogMan.LogError("should not happen!",LoggerFile.LF_DEFAULT);
					break;
			}
			
			result.SetSpriteName(sprite,destScore,_color);

			UEQTEResult qteResult = new UEQTEResult();
			qteResult._resultUI = result;
			qteResult._stageID = _curStageIndex;
			qteResult._startTime = Time.time;
			qteResultList.Add(qteResult);
		}
	}

	private void OnUIBtnClick(DlgQTEBtn btn)
	{
		for (int i = 0; i < curQTEBtns.Count; i++)
		{
			if (curQTEBtns[i].uiBtn == btn && curQTEBtns[i].result == QTE_RESULT.UNKNOWN)
			{
				// The grade must be stored before CreateUIResult, which picks its text, score and
				// colour from btn.result. Requiring UNKNOWN makes a repeat click on a graded
				// button do nothing.
				curQTEBtns[i].result = GetClickResult(curQTEBtns[i]);
				//Notice : do not change this order
				CreateUIResult(curQTEBtns[i]);
				ShowClickEffect(curQTEBtns[i]);
				break;
			}
		}
	}
	
	private void ShowClickEffect(UEQTEBtn btn)
	{
		if (_clickBtnEffect != null && btn != null && btn.uiBtn != null 
			&& _qtePanel != null && _qtePanel._qteBtnParent != null)
		{
			GameObject go = UEMonoTools.Instantiate(_clickBtnEffect) as GameObject;
			go.transform.parent = _qtePanel._qteBtnParent.transform;
			go.transform.localPosition = btn.uiBtn.transform.localPosition;
			go.transform.localScale = Vector3.one;
			UEGameObjectUtil.SetLayer(go,_qtePanel._qteBtnParent.layer,false);

		}
	}

	private QTE_RESULT GetClickResult(UEQTEBtn btn)
	{
		if (btn == null)
		{
			return QTE_RESULT.UNKNOWN;
		}

		// The fraction of the duration already used. For example, counter 500 of 1000 gives 0.5,
		// which is PERFECT, and 150 gives 0.15, which is BAD. A fraction above 1 falls through to
		// UNKNOWN.
		float percent = (float)btn.cnt.counter/btn.cnt.period;
		if (percent <= RESULT_BAD1)
		{
			return QTE_RESULT.BAD;
		}
		if (percent > RESULT_BAD1 && percent <= RESULT_GOOD1)
		{
			return QTE_RESULT.GOOD;
		}
		if (percent > RESULT_GOOD1 && percent <= RESULT_PERFECT)
		{
			return QTE_RESULT.PERFECT;
		}
		if (percent > RESULT_PERFECT && percent <= RESULT_GOOD2)
		{
			return QTE_RESULT.GOOD;
		}
		if (percent > RESULT_GOOD2 && percent <= RESULT_BAD2)
		{
			return QTE_RESULT.BAD;
		}

		return QTE_RESULT.UNKNOWN;
	}

	/// <summary>
	/// Only damage from the enter skill or one of the stages' trigger skills is queued. The first
	/// accepted damage also tweens the display in from its parked position to zero over 0.2 s, and
	/// the display stays in until ResetQTEStage.
	/// </summary>
	public void ShowSkillDamageInQTE(int skillID, int damage)
	{
		if (_dataConfig == null)
		{
			return;
		}
		
		bool ret = false;
		if (skillID == _dataConfig.qte_enter_skill_id)
		{
			ret = true;
		}

		if (ret == false)
		{
			for (int i = 0; i < _dataConfig.qte_stage_num; i++)
			{
				if (_dataConfig.qte_stage[i].trigger_skill_id == skillID)
				{
					ret = true;
					break;
				}
			}
		}

		if (ret == false)
		{
			return;
		}

		damageList.Add(damage);

		if (_isdamageShow == false)
		{
			TweenPosition tweenPosition = _qtePanel._qteDamageShowOffset.gameObject.GetComponent<TweenPosition>();
			if (tweenPosition == null)
			{
				tweenPosition = _qtePanel._qteDamageShowOffset.gameObject.AddComponent<TweenPosition>();
			}

			tweenPosition.from = _qtePanel._qteDamageShowOffset.localPosition;
			tweenPosition.to = Vector3.zero;
			tweenPosition.duration = UEQTEResult._firstStageTime;
			tweenPosition.style = UITweener.Style.Once;
			tweenPosition.method = UITweener.Method.Linear;
			tweenPosition.Play();
			_isdamageShow = true;
		}
	}

	
}
