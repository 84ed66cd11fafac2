/*
 * Runs one bouncing reward pickup through a per-frame stage machine: it pops up with a random
 * velocity, falls under gravity to a ground line, may bounce once more, then waits for a click or
 * a timeout. On collect it gathers nearby active SpritesLst entries, flies them along a path to
 * EndObj with iTween and spawns floating amount labels. After the flight it updates the strength
 * or gold dialog chosen by TipType. The End stage rerolls velocity, destroys the labels, returns
 * to StartPos and deactivates the object. Motion uses scaled deltaTime, while stage timers use
 * realtimeSinceStartup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

/// <summary>
/// UI粒子控制类
/// </summary>

public class UIPara : MonoBehaviour
{
	/// <summary>
	/// 移动阶段
	/// </summary>
	public enum Move_Stage
	{
	    /// <summary>
	    /// Update walks the stages in this order. With SwitchSecondDrop off, First_Down goes
	    /// straight to Waiting and skips both Second stages, and End loops back to First_Up.
	    /// </summary>
	    Move_Stage_First_Up,
	    Move_Stage_First_Down,
        Move_Stage_Second_Up,
        Move_Stage_Second_Down,
        Move_Stage_Waiting,
        Move_Stage_Third,
        Move_Stage_End
	}

    /// <summary>
    /// Current velocity in world units per second: y loses Gravity times deltaTime each moving
    /// frame, while x stays fixed through both bounces.
    /// </summary>
    public Vector3 Velocity;
    // 重力
    public float Gravity = 20.0f;
    // 一跳速度区域
    public Vector2 ReBoundArea = new Vector2(0.4f, 0.8f);
    // X轴速度区域
    public Vector2 SpeedXArea = new Vector2(0.1f, 1.7f);
    // Y轴速度区域
    public Vector2 SpeedYArea = new Vector2(3.0f, 5.0f);
    // 开始等待时间
    public float WAITINGTIME = 5.0f;
    // 飞回时间
    public float BACKTIME = 1.2f;
	// 缩放因子
	public float ScaleFactor = 1.5f;
	// 缩放用时
	public float ScaleTime = 0.2f;
	public float RotateTime = 1.0f;
	public Vector3 RotateValue = new Vector3(0.0f, 0.0f, 2.0f);
	// 小绿块数组
	public List<GameObject> SpritesLst = new List<GameObject>();
	// 当前被触摸到的小绿块
	public List<int> CurTouchTargets = new List<int>();
    // 触摸距离
    public float TouchDistance = 0.2f;
    // 每次金钱增加label
    public List<UILabel> GoldAddLabels = new List<UILabel>();
    private List<UILabel> mTipMoneyList = new List<UILabel>();
    /// <summary>
    /// Holders for the amount labels in mTipMoneyList, filled in step with that list, so End and
    /// OnDestroy can destroy them.
    /// </summary>
    private List<GameObject> mTipMoneyObjLst = new List<GameObject>();
    // 金钱上浮消失时间
    public float TextDisappearTime = 1.0f;
    // 开始弹出对象
    public GameObject StartObj;
    // 地面对象
    public GameObject Ground;
    // 结束飞行对象
    public GameObject EndObj;
    // 实例对象父亲
    public GameObject SpriteRoot;
	// 当前移动动作阶段
	private Move_Stage mMovePeriod;
	/// <summary>
	/// Per-frame displacement, recomputed in each moving stage from Velocity and deltaTime.
	/// </summary>
	private Vector3 mDis;
	/// <summary>
	/// Captured from StartObj in Start and used by End to put the object back; it stays the zero
	/// vector when StartObj is null.
	/// </summary>
	private Vector3 StartPos;
	/// <summary>
	/// The launch vertical speed, kept so that the second bounce can be a fraction of it: with
	/// VelocityY 4 and a rebound of 0.5, the second hop starts at 2.
	/// </summary>
	private float VelocityY;
	/// <summary>
	/// Real-time stamp read by Waiting for the timeout and by Third for the fly-back duration; a
	/// collecting UIPara also sets it directly on the instances it touches.
	/// </summary>
	private float mStartTime;
	// 落地误差
	public float GroundDelta = 0.0415f;
    // 掉落音效
    public uint SoundStart;
    public uint SoundDropOnGround;
    // 金币增加
    public UILabel NumLabel;
    /// <summary>
    /// Template cloned once for each floating amount label.
    /// </summary>
    public UILabel MoneyLabel1;
    // 获取金币数量
    public long MoneyEachTime;
    /// <summary>
    /// Amount shown on this object's floating label; the collecting instance reads it when it
    /// builds the label.
    /// </summary>
    public long MoneyGet;
    // 飞回后是否产生两段弹跳
    public bool SwitchSecondDrop = true;
    // 提示类型 0金币, 1体力
    public int TipType;
    public long MoneyBase;
    // 将要触发的小绿块下标
    public int Index;

    /// <summary>
    /// 开始显示
    /// </summary>
	void Start()
	{
		// Unity runs Start once per component, so later cycles depend on End resetting the stage
		// and velocity before the object is reactivated.
		mMovePeriod = Move_Stage.Move_Stage_First_Up;
		DlgButton clickionBtn = GetComponentInChildren<DlgButton>();
        if (clickionBtn != null)
        {
            clickionBtn.SetOnClickCallback(OnMoneyClicked);
        }
        Velocity.x = UnityEngine.Random.Range(SpeedXArea.x, SpeedXArea.y);
        Velocity.y = UnityEngine.Random.Range(SpeedYArea.x, SpeedYArea.y);
        // Saved before gravity starts reducing Velocity.y, for the second bounce.
        VelocityY = Velocity.y;
        // Range(0, 10) yields the integers 0 to 9, five of them even, so x is mirrored half the
        // time and the pickup flies left or right equally often.
        if(UnityEngine.Random.Range(0, 10) % 2 == 0)
        {
            Velocity = new Vector3(-Velocity.x, Velocity.y, Velocity.z);
        }
        if(StartObj != null)
        {
            StartPos = StartObj.transform.position;
        }
        // 播放弹出音效
        string strSound = UEGlobal.GetDataMan().GetPathByID(SoundStart);
        // An empty path from the data lookup means no start sound is played.
        if (!string.IsNullOrEmpty(strSound))
        {
            BelraVex.BelraVexRoot.SoundMan.PlaySoundByType(strSound, UE_SOUND_TYPE.SOUND_UI, Vector3.zero);
        }
	}

	/// <summary>
	/// Acts only while Waiting, and each call takes 3 s off WAITINGTIME. End does not restore the
	/// value, so the shorter wait carries into later cycles: 5 s becomes 2 s, and a second call
	/// gives -1 s, which times out on the next Update.
	/// </summary>
	public void ReduceWaitTime()
	{
	    if(mMovePeriod == Move_Stage.Move_Stage_Waiting)
	    {
	        WAITINGTIME -= 3.0f;
	    }
	}

    // 用户触发点击
    public void OnMoneyClicked()
    {
        // The stage check makes collection happen once per cycle, whether it comes from the click
        // callback or from the Waiting timeout.
        if (mMovePeriod == Move_Stage.Move_Stage_Waiting)
        {
            mMovePeriod = Move_Stage.Move_Stage_Third;
            mStartTime = Time.realtimeSinceStartup;
            // 计算哪些绿块可以碰到
            CalcCoins(Index);
            // 飞回UI
            for (int i = 0; i < CurTouchTargets.Count; i++)
            {
                // 自身
                if (EndObj != null)
                {
                    // Every touched entry's fly-back path starts at this object's own child
                    // sprite, not at that entry's position.
                    UISprite clickControl = this.GetComponentInChildren<UISprite>();
                    if (clickControl != null)
                    {
                        Vector3[] path = UEUITools.RandomPoints(clickControl.gameObject.transform.position, EndObj.transform.position);
                        // The entry follows the path's points over BACKTIME seconds with cubic
                        // ease in and out.
                        iTween.MoveTo(SpritesLst[CurTouchTargets[i]].gameObject, iTween.Hash("path", path, "time", BACKTIME, "easetype", iTween.EaseType.easeInOutCubic));
                    }
                }
                // 跳跃物
                UIPara insPara = SpritesLst[CurTouchTargets[i]].GetComponent<UIPara>();
                if (insPara != null && SpriteRoot != null)
                {
                    // Putting the touched instance straight into Third with a fresh start time
                    // makes its own Update wait out the flight and then run End, skipping its
                    // Waiting stage.
                    insPara.mStartTime = Time.realtimeSinceStartup;
                    insPara.mMovePeriod = UIPara.Move_Stage.Move_Stage_Third;
                    GameObject newMoneyLabelObj = UEMonoTools.NewGameObject();                    
                    newMoneyLabelObj.transform.parent = SpriteRoot.transform;
                    // The label holder sits 0.04 units above the entry and copies this object's
                    // scale.
                    newMoneyLabelObj.transform.position = SpritesLst[CurTouchTargets[i]].transform.position + new Vector3(0, 0.040f, 0);
                    newMoneyLabelObj.transform.localScale = this.transform.localScale;
                    if (MoneyLabel1 != null)
                    {
                        UILabel newMoneyLabel = UEMonoTools.Instantiate(MoneyLabel1) as UILabel;
                        newMoneyLabel.transform.parent = newMoneyLabelObj.transform;
                        newMoneyLabel.gameObject.transform.localScale = new Vector3(1, 1, 1);
                        // The text is the localized currency name plus the touched entry's
                        // MoneyGet; any other TipType keeps the cloned template text.
                        if (TipType == (int)UE_BASE_TYPE.MONEYTYPE.Strength)
                        {
                            newMoneyLabel.text = string.Format("{0} +{1}", UEGlobal.GetString("STRENGTHPOINT_VITAL"), insPara.MoneyGet);
                        }
                        else if (TipType == (int)UE_BASE_TYPE.MONEYTYPE.GoldCoin)
                        {
                            newMoneyLabel.text = string.Format("{0} +{1}", UEGlobal.GetString("MIDAS_GOLD"), insPara.MoneyGet);
                        }
                        // The holder and the label are recorded together, so that End and
                        // OnDestroy can destroy them.
                        mTipMoneyObjLst.Add(newMoneyLabelObj);
                        mTipMoneyList.Add(newMoneyLabel);
                    }
                }
            }
            StartCoroutine(SimulateTipsTween());
        }
    }

    public IEnumerator SimulateTipsTween()
    {        
        // Activates the labels in list order with 0.1 s of scaled time between them, so they
        // appear one after another.
        for (int i = 0; i < mTipMoneyList.Count; i++)
        {             
            mTipMoneyList[i].gameObject.SetActive(true);
            yield return new WaitForSeconds(0.1F);
        }
    }

    // 计算触碰
    private void CalcCoins(int index)
    {
        // 自身
        UISprite clickControl = SpritesLst[index].GetComponentInChildren<UISprite>();
        // Cleared first so that entries from an earlier collect are not flown again.
        CurTouchTargets.Clear();
        if (clickControl != null)
        {
            // Checks every entry in SpritesLst.
            for (int i = 0; i < SpritesLst.Count; i++)
            {
                UISprite touchControl = SpritesLst[i].GetComponentInChildren<UISprite>();
                // Inactive entries are skipped, so pickups that End has already deactivated are
                // left alone.
                if (touchControl != null && SpritesLst[i].activeSelf == true)
                {
                    // The test is a square, not a circle: with TouchDistance 0.2, an entry 0.15
                    // off in both x and y is included, though its straight-line distance is about
                    // 0.21. The entry at index matches itself when it is active.
                    if (Mathf.Abs(clickControl.transform.position.x - touchControl.transform.position.x) <= TouchDistance)
                    {
                        if (Mathf.Abs(clickControl.transform.position.y - touchControl.transform.position.y) <= TouchDistance)
                        {
                            CurTouchTargets.Add(i);
                        }
                    }
                }
            }
        }
    }

	void Update()
	{
		if(mMovePeriod == Move_Stage.Move_Stage_End)
		{
            // Velocity is rerolled as in Start, because the next activation does not run Start
            // again and would otherwise launch with zero velocity.
            Velocity.x = UnityEngine.Random.Range(SpeedXArea.x, SpeedXArea.y);
            Velocity.y = UnityEngine.Random.Range(SpeedYArea.x, SpeedYArea.y);
            VelocityY = Velocity.y;
            if(UnityEngine.Random.Range(0, 10) % 2 == 0)
            {
                Velocity = new Vector3(-Velocity.x, Velocity.y, Velocity.z);
            }
            // 销毁所有金币文本
            if (mTipMoneyObjLst.Count > 0)
            {
                for (int i = 0; i < mTipMoneyObjLst.Count; i++)
                {
                    UEMonoTools.Destroy(mTipMoneyObjLst[i], false);
                }
            }
            mTipMoneyObjLst.Clear();
            mTipMoneyList.Clear();
			mMovePeriod = Move_Stage.Move_Stage_First_Up;
			// Position is reset before deactivation, so the object reappears at StartPos when
			// shown again.
			this.gameObject.transform.position = StartPos;
		    this.gameObject.SetActive(false);
		}
		else if(mMovePeriod == Move_Stage.Move_Stage_First_Up)
		{
			if(TipType == (int)UE_BASE_TYPE.MONEYTYPE.GoldCoin)
			{
            	// For gold coins, RotateBy is issued on every frame of the rising stage.
            	iTween.RotateBy(this.gameObject, RotateValue, RotateTime);
			}
           	// Each frame moves by v·dt + ½·g·dt², then v drops by g·dt. With Velocity.y 4, Gravity
           	// 20 and dt 0.02, the step is 0.084 and the speed becomes 3.6, so the peak comes after
           	// about 0.2 s.
           	mDis = new Vector3(Velocity.x * Time.deltaTime, (float)(Velocity.y * Time.deltaTime + 0.5f * Gravity * Math.Pow(Time.deltaTime, 2)), 0);
            this.transform.position = this.transform.position + mDis;
          	Velocity.y = Velocity.y - Gravity * Time.deltaTime;
            // 判断是否开始下落
            if (Velocity.y < 0)
            {  
                mMovePeriod = Move_Stage.Move_Stage_First_Down;
            }
        }
        else if(mMovePeriod == Move_Stage.Move_Stage_First_Down)
        {
            mDis = new Vector3(Velocity.x * Time.deltaTime, (float)(Velocity.y * Time.deltaTime + 0.5f * Gravity * Math.Pow(Time.deltaTime, 2)), 0);
            this.transform.position = transform.position + mDis;
            Velocity.y = Velocity.y - Gravity * Time.deltaTime;
            // 判断是否触地
            if (Ground != null)
            {
                // The object has landed once it dips below ground height plus GroundDelta; it is
                // then snapped to exactly that height. With Ground null, this stage keeps falling
                // and never lands.
                if (transform.position.y - GroundDelta < Ground.transform.position.y)
                {
                    transform.position = new Vector3(transform.position.x, Ground.transform.position.y + GroundDelta, transform.position.z);
                    // 播放掉落音效
                    string strSound = UEGlobal.GetDataMan().GetPathByID(SoundDropOnGround);
                    if (!string.IsNullOrEmpty(strSound))
                    {
                        // The first landing plays its sound as SOUND_QUEST, while the second
                        // landing uses SOUND_UI.
                        BelraVex.BelraVexRoot.SoundMan.PlaySoundByType(strSound, UE_SOUND_TYPE.SOUND_QUEST, Vector3.zero);
                    }
                    if (!SwitchSecondDrop)
                    {
                        mMovePeriod = Move_Stage.Move_Stage_Waiting;
                        // The Waiting timeout counts from this landing.
                        mStartTime = Time.realtimeSinceStartup;
                    }
                    else
                    {
                        mMovePeriod = Move_Stage.Move_Stage_Second_Up;
                        // 二段弹跳
                        float rebound = UnityEngine.Random.Range(ReBoundArea.x, ReBoundArea.y);
                        // The second hop starts at a fraction of the launch speed, drawn from
                        // ReBoundArea.
                        Velocity.y = VelocityY * rebound;
                    }
                }
            }
        }
        else if(mMovePeriod == Move_Stage.Move_Stage_Second_Up)
        {
            mDis = new Vector3(Velocity.x * Time.deltaTime, (float)(Velocity.y * Time.deltaTime + 0.5f * Gravity * Math.Pow(Time.deltaTime, 2)), 0);
            this.transform.position = transform.position + mDis;
            Velocity.y = Velocity.y - Gravity * Time.deltaTime;
            // 判断是否开始下落
            if (Velocity.y < 0)
            {
                mMovePeriod = Move_Stage.Move_Stage_Second_Down;
                // This stamp is overwritten at the second landing, so Waiting counts from that
                // landing.
                mStartTime = Time.realtimeSinceStartup;
            }
        }
        else if(mMovePeriod == Move_Stage.Move_Stage_Second_Down)
        {
            mDis = new Vector3(Velocity.x * Time.deltaTime, (float)(Velocity.y * Time.deltaTime + 0.5f * Gravity * Math.Pow(Time.deltaTime, 2)), 0);
            this.transform.position = transform.position + mDis;
            Velocity.y = Velocity.y - Gravity * Time.deltaTime;
            // 判断是否触地
            if (Ground != null)
            {
                if (transform.position.y - GroundDelta < Ground.transform.position.y)
                {
                    transform.position = new Vector3(transform.position.x, Ground.transform.position.y + GroundDelta, transform.position.z);
                    // 播放掉落音效
                    string strSound = UEGlobal.GetDataMan().GetPathByID(SoundDropOnGround);
                    if (!string.IsNullOrEmpty(strSound))
                    {
                        BelraVex.BelraVexRoot.SoundMan.PlaySoundByType(strSound, UE_SOUND_TYPE.SOUND_UI, Vector3.zero);
                    }
                    mMovePeriod = Move_Stage.Move_Stage_Waiting;
                    mStartTime = Time.realtimeSinceStartup;
                }
            }
        }
		else if(mMovePeriod == Move_Stage.Move_Stage_Waiting)
		{
		    if(Time.realtimeSinceStartup - mStartTime > WAITINGTIME)
		    {
				// The timeout collects the pickup just as a click would.
				OnMoneyClicked();
		    }
		}
		else if(mMovePeriod == Move_Stage.Move_Stage_Third)
        {           
            // Allows 0.05 s beyond the BACKTIME flight before switching to End.
            if(Time.realtimeSinceStartup - mStartTime > BACKTIME + 0.05f)
            {
				mMovePeriod = Move_Stage.Move_Stage_End;
				Velocity = Vector3.zero;
                mStartTime = Time.realtimeSinceStartup;
                // UI上抖动
                if (EndObj != null)
                {
                    UEUITools.PlayTween(EndObj, 1, true, false);
                }
                // UI增加值
                if (NumLabel != null)
                {
                    // NumLabel only gates this step. The value sent is MoneyEachTime, and a dialog
                    // is updated only while it is showing.
                    if (TipType == (int)UE_BASE_TYPE.MONEYTYPE.Strength)
                    {
                        DlgStrengthPoint curDlg = UEGlobal.GetUIMan().GetDialog<DlgStrengthPoint>();
                        if (curDlg != null && curDlg.IsShow())
                        {
                            curDlg.SetStrengthNum(MoneyEachTime);
                        }
                    }
                    else if (TipType == (int)UE_BASE_TYPE.MONEYTYPE.GoldCoin)
                    {
                        DlgMidas curDlg = UEGlobal.GetUIMan().GetDialog<DlgMidas>();
                        if (curDlg != null && curDlg.IsShow())
                        {
                            curDlg.SetGoldNum(MoneyEachTime);
                        }
                    }
                }
            }
        }
    }
	// 销毁游戏物体
	void OnDestroy()
    {
       // Holders are parented under SpriteRoot, not this object, so they are destroyed here
       // explicitly or they would outlive it.
       mTipMoneyList = null;
        if(mTipMoneyObjLst.Count > 0)
        {
            for(int i = 0; i < mTipMoneyObjLst.Count; i++)
            {
                UEMonoTools.Destroy(mTipMoneyObjLst[i], false);
            }
        }
        mTipMoneyObjLst = null;
    }  
	
	
}
