/*
 * Base game object that owns a transform, a class tag, and shared per-object data, and runs
 * time-based effects from Tick. The effects are smooth rotation, translation and scaling, facing
 * locked onto a target, a sneak transparency fade, periodic overhead-text refresh, ground-normal
 * smoothing and a hide countdown. Each effect is started by a setter that fills a UECounter period
 * and a target, and Tick advances that counter by deltime until it is full. Overhead text goes
 * through HeadDlgMan and UEHeadDlgManPool. Many empty virtual hooks, such as SetTransparent and
 * OnObjScaleChanged, are left for subclasses to fill.
 */
using UnityEngine;
using System;

using EventId   = System.UInt32;

// UEObject 纯粹对节点及一些共有数据和抽象方法的处理
public class UEObject
{
    // 几种游戏对象的类型
    public enum OBJECT_CLASS
    {
        OCID_OBJECT = 0,
        OCID_PLAYER,
        OCID_HOSTPLAYER,
        OCID_ELSEPLAYER,
        OCID_LOGINPLAYER,
        OCID_SERVNPC,
        OCID_MONSTERNPC,
        OCID_PETNPC,
        OCID_MATTER,
        OCID_SUBOBJ,
        OCID_MATTERITEM,
        OCID_MATTERMONEY,
        OCID_MATTERDYNOBJ,
        OCID_COUNT
    }

    public OBJECT_CLASS ClassID
    {
        get; set;
    }

    public bool BornInSight
    {
        get; set;
    }

    public bool InfoChange
    {
        get; set;
    }

    public uint BornStamp
    {
        get; set;
    }

    public bool DieInSight
    {
        get; set;
    }

    /// <summary>
    /// Bitmask with one bit per UEMODEL_TYPE value, maintained by SetResReadyFlag,
    /// RemoveResReadyFlag and ClearResReadyFlag.
    /// </summary>
    protected uint mResReadyFlag = 0;

    public Vector3 GroundNormal
    {
        get;
        set;
    }

    public bool UseGroundNormal
    {
        get;
        set;
    }

    /// <summary>
    /// True from a LockFaceTo call with a valid target and time until the lock counter fills or is
    /// reset.
    /// </summary>
    public bool LockingFace
    {
        get
        {
            return !mCntLockFace.IsFull();
        }
    }

    public float TouchRadius
    {
        get;
        set;
    }

    public  float DistToHost
    {
        get;
        protected set;
    }

    public float DistToHostH
    {
        get;
        protected set;
    }

    public float DistToCameraH
    {
        get;
        protected set;
    }

    public class BuffVisualGFX
    {
        public BelraVex.UEActorEntity entity = null;
        public long gfxID = 0;
    }
    public UEObjectDef.OBJECT_DIYPARAM EntityDiyParam
    {
        get;
        protected set;
    }

    public float LoadTime // 创建时间，用于转移临时物品到背包时防止重复消失的同步问题
    {
        get;set;
    }

    /// <summary>
    /// 是否可视
    /// </summary>
    private bool mVisible = true;
    /// <summary>
    /// Acts only on an actual change: it refreshes the shown entity and restarts the hide
    /// countdown.
    /// </summary>
    public bool Visible
    {
        get { return mVisible; }
        set
        {
            if (value != mVisible)
            {
                mVisible = value;
                UpdateShowEntity();
                UpdateHideCounter();
            }
        }
    }

    protected UECounter mHideCounter = new UECounter();
    /// <summary>
    /// Restarts the hide countdown from zero. The counter runs only while the object is hidden, so
    /// staying hidden for the full period lets Tick call OnHideCounterFull once.
    /// </summary>
    private void UpdateHideCounter()
    {
        if (mHideCounter != null)
        {
            mHideCounter.counter = 0;
            if (mVisible)
            {
                mHideCounter.pause = true;
            }
            else
            {
                mHideCounter.pause = false;
            }
        }
    }
    protected virtual void OnHideCounterFull()
    {

    }

    // 创建头顶文字管理对象
    protected virtual void CreateTextMan(Transform nametrans)
    {
        if (nametrans == null)
        {
            if( HeadDlgMan != null )
                HeadDlgMan.Close();
            return;
        }

        UEHeadDlgManPool.GetInstance().SetObjHeadRef(this, nametrans, TickPateText);
    }

    public bool IsPlayer()
    {
        return (ClassID == OBJECT_CLASS.OCID_PLAYER ||
            ClassID == OBJECT_CLASS.OCID_HOSTPLAYER ||
            ClassID == OBJECT_CLASS.OCID_ELSEPLAYER ||
            ClassID == OBJECT_CLASS.OCID_LOGINPLAYER);
    }

    public bool IsHostPlayer()
    {
        return ClassID == OBJECT_CLASS.OCID_HOSTPLAYER;
    }

    public bool IsElsePlayer()
    {
        return ClassID == OBJECT_CLASS.OCID_ELSEPLAYER;
    }

    public bool IsLoginPlayer()
    {
        return ClassID == OBJECT_CLASS.OCID_LOGINPLAYER;
    }

    /// <summary>
    /// Pet NPCs are not counted here; IsPetNPC covers them separately.
    /// </summary>
    public bool IsNPC()
    {
        return ClassID == OBJECT_CLASS.OCID_SERVNPC || ClassID == OBJECT_CLASS.OCID_MONSTERNPC;
    }

    public bool IsServerNPC()
    {
        return ClassID == OBJECT_CLASS.OCID_SERVNPC;
    }

    public bool IsMonsterNPC()
    {
        return ClassID == OBJECT_CLASS.OCID_MONSTERNPC;
    }

    public bool IsPetNPC()
    {
        return ClassID == OBJECT_CLASS.OCID_PETNPC;
    }

    public bool IsMatter()
    {
        return ClassID == OBJECT_CLASS.OCID_MATTER;
    }

    public bool IsSubObj()
    {
        return ClassID == OBJECT_CLASS.OCID_SUBOBJ;
    }

    private Transform mTransform = null;
    /// <summary>
    /// Creates a bare GameObject on first access, so any getter such as GetPos also creates one.
    /// The object is marked DontDestroyOnLoad and therefore survives scene loads, which is why
    /// Release destroys it explicitly.
    /// </summary>
    public Transform ObjTransform
    {
        // 目前只能保证_Transform不为空
        get
        {
            if ( mTransform == null )
            {
                mTransform = UEMonoTools.NewGameObject().transform;

                // 临时安全处理，防止boss消失时克隆物体一起消失
                GameObject.DontDestroyOnLoad(mTransform.gameObject);
            }

            return mTransform;
        }

        private set
        { 
        }
    }

    /// <summary>
    /// Clears the resource flags, destroys the owned GameObject if one exists, unregisters from the
    /// head-dialog pool, and then closes and drops HeadDlgMan.
    /// </summary>
    public virtual void Release()
    {
        ClearResReadyFlag();

        if (mTransform != null)
        {
            UEMonoTools.Destroy(mTransform.gameObject);
        }

        UEHeadDlgManPool.GetInstance().ReleaseObjHeadRef(this);

        ReleaseHeadDlgMan();
    }

    public virtual void ReleaseHeadDlgMan()
    {
        if (HeadDlgMan != null)
        {
            HeadDlgMan.Close();
            HeadDlgMan = null;
        }
    }

    //只有在角色隐藏状态时 才返回true
    public virtual bool IsHide()
    {
        return false;
    }

    /// <summary>
    /// In this base class only else-players can report dead, and only when the camera controller
    /// asks for them to be hidden. Tick's face-lock logic relies on this result for both this
    /// object and its target.
    /// </summary>
    public virtual bool IsDead()
    {
        if (IsElsePlayer() && UEGlobal.GetCamCtrlMan() != null)
        {
            return UEGlobal.GetCamCtrlMan().ShouldHideElsePlayer();
        }
        return false;
    }

    public Vector3 GetPos()
    {
        return ObjTransform.position;
    }

    public Vector3 GetDir()
    {
        return ObjTransform.forward;
    }

    public Vector3 GetUp()
    {
        return ObjTransform.up;
    }

    public Vector3 GetRight()
    {
        return ObjTransform.right;
    }

    public float GetObjScale()
    {
        return mObjScale;
    }

    // 属性相关
    public void SetParent( Transform parent )
    {
        // A null parent is ignored and the current parent is kept.
        if (null == parent)
            return;

        ObjTransform.parent = parent;
    }

    //朝向，位置插值
    private UECounter mCntRotate;
    private Quaternion mQuatStart;
    private Quaternion mQuatEnd;
    private bool mRotate = false;

    private Vector3 mTranslateStart;
    private Vector3 mTranslateEnd;
    private UECounter mCntTranslate;
    private bool mTranslate = false;

    // 变化物体大小
    private float mObjScale = 1.0f;
    private float mObjScaleStart;
    private float mObjScaleEnd;
    private UECounter mCntObjScale;
    private bool mScaleChangging = false;

    // 技能等锁定朝向
    private UECounter mCntLockFace;
    private long mIDLockFaceTo;

    // 服务器下来的位置信息
    private Vector3 mServerPos;
    private Vector3 mServerDir;

    //指定目标
    private long mIDSelTarget;
    public UEHeadDlgMan HeadDlgMan;   //头顶信息

    private UEObjectDef.ObjSneakInfo mSneakInfo = null;

    //地表法线方向
    private Vector3 mGroundNormal = Vector3.up;

    private UECounter mCntPateText;

    /// <summary>
    /// The host distances start at 9000000, so they read as very far until CalculateDist runs. The
    /// hide counter starts paused because the object starts visible. Overhead text refreshes every
    /// 2000.
    /// </summary>
    protected UEObject()
    {
        mCntRotate = new UECounter();
        mCntTranslate = new UECounter();
        mCntLockFace = new UECounter();
        mCntObjScale = new UECounter();
        DistToHost = 9000000;
        DistToHostH = 9000000;

        mHideCounter.period = 8000;
        mHideCounter.pause = mVisible;

        mCntPateText = new UECounter();
        mCntPateText.period = 2000;
    }

    public virtual void Tick(uint deltime)
    {
        // The rotation fraction t is counter divided by period; for example, a period of 500 with
        // a counter of 250 gives a halfway slerp. When the counter fills, the rotation snaps to
        // the end and stops.
        if( mRotate )
        {
            mCntRotate.IncCounter(deltime);
            if (!mCntRotate.IsFull())
            {
                float t = (float)mCntRotate.counter / mCntRotate.period;
                Quaternion quat = Quaternion.Slerp(mQuatStart, mQuatEnd, t);
                SetDir(quat * Vector3.forward, quat * Vector3.up);
            }
            else
            {
                SetDir(mQuatEnd * Vector3.forward, mQuatEnd * Vector3.up);
                mRotate = false;
            }
        }

        if (mTranslate)
        {
            mCntTranslate.IncCounter(deltime);
            if (!mCntTranslate.IsFull())
            {
                float t = (float)mCntTranslate.counter / mCntTranslate.period;
                SetPos(Vector3.Lerp(mTranslateStart, mTranslateEnd, t));
            }
            else
            {
                SetPos(mTranslateEnd);
                mTranslate = false;
            }
        }

        // While the lock is active, each tick re-aims horizontally at the target with a 500 turn.
        // A host-player target uses its live position and any other target uses its server
        // position. The lock is cleared if the target is gone or this object reports dead.
        if (!mCntLockFace.IsFull())
        {
            // boss自动瞄准玩家修改为不瞄准正在死亡状态的玩家
            UEObject obj = UEGlobal.GetObject(mIDLockFaceTo, 0, false);
            if (obj == null || this.IsDead())
            {
                mIDLockFaceTo = 0;
                mCntLockFace.Reset(true);
            }
            else
            {
                // 玩家死亡处理
                if (obj.IsDead() && mCntLockFace.period - mCntLockFace.counter >= 1000)
                {
                    mCntLockFace.period = mCntLockFace.counter + 1000;
                }
            Vector3 dest = obj.IsHostPlayer() ? obj.GetPos() : obj.GetServerPos();
                Vector3 dir = dest - GetPos();
                dir.y = 0f;
                dir.Normalize();
                SetDestDir(dir, 500);
                mCntLockFace.IncCounter(deltime);
            }
        }

        // Each tick moves CurTrans by deltime divided by the time left before this tick, which
        // gives a linear fade. For example, with a period of 2000, a first tick of 500 gives a
        // rate of 2000 and adds 0.25. A second tick then gives a rate of 1500 and adds 0.75 times
        // 500 divided by 1500, which is 0.25 again. When IncCounter returns true, the value snaps
        // to the target.
        if (mSneakInfo != null && !mSneakInfo.CntSneak.IsFull())
        {
            mSneakInfo.DestTrans = GetSneakDestTrans();
            if (mSneakInfo.CntSneak.IncCounter(deltime))
                mSneakInfo.CurTrans = mSneakInfo.DestTrans;
            else
            {
                float dt = (mSneakInfo.DestTrans - mSneakInfo.CurTrans);
                float rate = ((mSneakInfo.CntSneak.period - mSneakInfo.CntSneak.counter + deltime) * 1.0f);
                mSneakInfo.CurTrans += dt * deltime / rate;
                BelraVex.UEMathUtil.Clamp(ref mSneakInfo.CurTrans, 0f, 1f);
            }

            SetTransparent(mSneakInfo.CurTrans);
        }

        //计算 ObjScale
        if (mScaleChangging)
        {
            mCntObjScale.IncCounter(deltime);
            if (!mCntObjScale.IsFull())
            {
                float t = (float)mCntObjScale.counter / mCntObjScale.period;
                SetObjScale(Mathf.Lerp(mObjScaleStart, mObjScaleEnd, t));
            }
            else
            {
                SetObjScale(mObjScaleEnd);
                mScaleChangging = false;
            }
        }
        
        //定时刷新头顶文字
        if (mCntPateText != null)
        {
            mCntPateText.IncCounter(deltime);
            //先每隔2秒刷新一次
            if(mCntPateText.IsFull())
            {
                TickPateText( );
                mCntPateText.Reset(false);
            }

        }
        //平滑更新物体法线方向
        mGroundNormal = mGroundNormal * 0.85f + GroundNormal * 0.15f;
        mGroundNormal.Normalize();

        //隐藏计数器
        if (mHideCounter != null)
        {
            // Fires OnHideCounterFull once per hidden stretch and then pauses the counter until
            // visibility changes again.
            mHideCounter.IncCounter(deltime);
            if (mHideCounter.IsFull())
            {
                this.OnHideCounterFull();
                mHideCounter.pause = true;
                mHideCounter.counter = 0;
            }
        }
    }

    /// <summary>
    /// A zero vector is replaced by world up so that later cross products in SetDir stay valid.
    /// </summary>
    public void ResetGroundNormal(Vector3 normal)
    {
        if (normal == Vector3.zero)
            normal = Vector3.up;
        else
            normal.Normalize();

        GroundNormal = normal;
        mGroundNormal = normal;
    }

    public virtual void SetDestDir(Vector3 dir, uint time = 100)
    {
        SetDestDir(dir, Vector3.up, time);
    }

    /// <summary>
    /// A zero direction is ignored. A time of 0 turns the object at once and cancels any running
    /// rotation. Otherwise the rotation slerps from the current rotation, and SetDir applies
    /// ground-normal tilt on each step.
    /// </summary>
    public virtual void SetDestDir(Vector3 dir, Vector3 up, uint time = 100)
    {
        if (dir == Vector3.zero)
            return;

        if (time == 0)
        {
            SetDir(dir, up);
            mRotate = false;
            return;
        }

        mCntRotate.period = time;
        mCntRotate.Reset(false);
        mQuatStart = ObjTransform.rotation;
        mQuatEnd.SetLookRotation(dir, up);
        mRotate = true;
    }


    public virtual void SetDir(Vector3 dir)
    {
        SetDir(dir, Vector3.up);
    }

    public virtual void SetDir(Vector3 dir, Vector3 up)
    {
        if (dir == Vector3.zero)
            return;
        
        // Builds right from world up and dir, then removes the right component from the smoothed
        // ground normal so that up is perpendicular to right. Dir is then recomputed as the cross
        // of right and up, so it lies along the ground. If dir is vertical, right is zero, the new
        // dir comes out zero, and the call returns without rotating.
        if (UseGroundNormal)
        {
            Vector3 right = Vector3.Cross(Vector3.up, dir);
            up = mGroundNormal - Vector3.Dot(mGroundNormal, right) * right;
            up.Normalize();
            dir = Vector3.Cross(right, up);
            dir.Normalize();
            if (dir.Equals(Vector3.zero))
                return;
        }        
        ObjTransform.rotation = Quaternion.LookRotation(dir, up);
    }

    public virtual void SetServerDir(Vector3 dir)
    {
        mServerDir = dir;
    }

    public virtual Vector3 GetServerDir()
    {
        return mServerDir;
    }

    public virtual void SetServerPos(Vector3 pos)
    {
        mServerPos = pos;
    }

    public virtual Vector3 GetServerPos()
    {
        return mServerPos;
    }

    public virtual void SetPos(Vector3 pos)
    {
        ObjTransform.position = pos;
    }

    /// <summary>
    /// A time of 0 teleports the object and cancels any running move. Otherwise Tick lerps from the
    /// current position over time.
    /// </summary>
    public virtual void SetDestPos(Vector3 pos, uint time = 100)
    {
        if (time == 0)
        {
            SetPos(pos);
            mTranslate = false;
            return;
        }

        mCntTranslate.period = time;
        mCntTranslate.Reset(false);
        mTranslateStart = ObjTransform.position;
        mTranslateEnd = pos;
        mTranslate = true;
    }

    public virtual void SetObjScale(float scale)
    {
        if (mObjScale != scale)
        {
            mObjScale = scale;
            OnObjScaleChanged();
        }
    }

    /// <summary>
    /// Starts from the current scale, so a new call made mid-transition continues from the value
    /// reached so far.
    /// </summary>
    public virtual void SetDestObjScale(float scale, uint time = 200)
    {
        if (time == 0)
        {
            SetObjScale(scale);
            mScaleChangging = false;
            return;
        }

        mCntObjScale.period = time;
        mCntObjScale.Reset(false);
        mObjScaleStart = mObjScale;
        mObjScaleEnd = scale;
        mScaleChangging = true;
    }

    /// <summary>
    /// A non-positive target id or a zero time clears the lock at once; by default the lock lasts
    /// 6000.
    /// </summary>
    public virtual void LockFaceTo(long idTarget, uint time = 6000)
    {
        if (idTarget <= 0 || time == 0)
        {
            mIDLockFaceTo = 0;
            mCntLockFace.Reset(true);
            return;
        }

        mCntLockFace.period = time;
        mCntLockFace.Reset(false);
        mIDLockFaceTo = idTarget;
    }

    public virtual bool IsInViewFrustum()
    {
        return true;
    }

    public virtual bool CanSelect()
    {
        return true;
    }

    public virtual void PlaySkillAction(string actname, bool restart = false, int time = 0, SkillATTParam att = null)
    {

    }

    public virtual void StopLayerAction(BelraVex.UEACTIONLAYER layer)
    {

    }

    public virtual void StopAllLayerAction()
    {

    }
    public virtual void StopActionExceptDeath()
    {

    }

    public virtual void SetSelTarget(long id)
    {
        mIDSelTarget = id;
    }

    public virtual long GetSelTarget()
    {
        return mIDSelTarget;
    }

    public virtual bool RayTrace(BelraVex.UERayTrace pTraceInfo)
    {
        return false;
    }

    public virtual void OnSelected()
    {
    }

    public virtual void OnUnSelected()
    {
    }

    public virtual bool IsDying()
    {
        return false;
    }

    public virtual BelraVex.UEActorEntity GetActiveEntity(bool noride = false)
    {
        return null;
    }

    // 尺寸改变回调
    protected virtual void OnObjScaleChanged()
    {

    }

    public virtual Color32 GetNameColor()
    {
        return UEUtility.GetObjectNameColor(0);
    }

    /// <summary>
    /// Without a host player, the host distances keep their old values, and the horizontal camera
    /// distance is updated either way.
    /// </summary>
    protected void CalculateDist()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            DistToHost = BelraVex.UEMathUtil.Magnitude(GetPos() - host.GetPos());
            DistToHostH = BelraVex.UEMathUtil.MagnitudeH(GetPos() - host.GetPos());
        }
        DistToCameraH = BelraVex.UEMathUtil.MagnitudeH(BelraVex.BelraVexRoot.UECamera.Position - GetPos());
    }

    virtual public void GetHDirToSelTarget(ref Vector3 dir)
    {

    }

    virtual public void SetTransparent(float trans)
    {

    }

    /// <summary>
    /// Returns the fade target: 1 while sneak is set and 0 otherwise or without sneak data.
    /// </summary>
    virtual public float GetSneakDestTrans()
    {
        if (mSneakInfo != null && mSneakInfo.Sneak)
            return 1;
        else
            return 0;
    }

    public bool IsCompleteSneak()
    {
        if (mSneakInfo != null && mSneakInfo.Sneak
            && mSneakInfo.CurTrans == 1 && mSneakInfo.CntSneak.IsFull())
            return true;

        return false;
    }

    /// <summary>
    /// A time of 0 applies the target instantly. Otherwise the fade restarts only when the period
    /// or the target differs from the current one, so repeating a call with the same arguments does
    /// not restart the fade.
    /// </summary>
    public void SetSneak(bool sneak, uint time = 2000)
    {
        if (mSneakInfo == null)
            mSneakInfo = new UEObjectDef.ObjSneakInfo();

        mSneakInfo.Sneak = sneak;
        if (time == 0)
        {
            mSneakInfo.DestTrans = GetSneakDestTrans();
            mSneakInfo.CurTrans = mSneakInfo.DestTrans;
            mSneakInfo.CntSneak.Reset(true);
        }
        else if (mSneakInfo.CntSneak.period != time || mSneakInfo.DestTrans != GetSneakDestTrans())
        {
            mSneakInfo.CntSneak.period = time;
            mSneakInfo.CntSneak.Reset(false);
        }
    }

    // 头顶信息操作接口
    public void PopInfo(string str)
    {
        if (HeadDlgMan != null)
        {
            UEHeadDlgSpeak headInfo = HeadDlgMan.Get3DTextInstance(UEHeadDlgMan.HeadDlgType.Speak) as UEHeadDlgSpeak;
            headInfo.Speak(str);
        }
    }

    public UISprite AddHeadSP(string spName, bool isLeft = true, UIAtlas atlas = null)
    {
        if (HeadDlgMan != null)
        {
            UEHeadDlgName nameinfo = (HeadDlgMan.Get3DTextInstance(UEHeadDlgMan.HeadDlgType.Name) as UEHeadDlgName);
            return nameinfo.AddHeadSP(spName, isLeft, atlas);
        }
        return null;
    }

    public void DeleteHeadSp(UISprite sp)
    {
        if (HeadDlgMan != null)
        {
            UEHeadDlgName nameinfo = (HeadDlgMan.Get3DTextInstance(UEHeadDlgMan.HeadDlgType.Name) as UEHeadDlgName);
            nameinfo.DeleteHeadSp(sp);
        }
    }

    // 更新显示物体
    protected virtual void UpdateShowEntity()
    {
        TickPateText();
    }

    virtual public void ChangeShape(uint tid)
    {

    }

    /// <summary>
    /// Runs from Tick each pate period, from UpdateShowEntity, and as the pool callback. It applies
    /// the debug visibility settings and then lets subclasses refresh the name through
    /// UpdatePateName.
    /// </summary>
    virtual protected void TickPateText()
    {
        if (HeadDlgMan != null)
        {
            if (UEGlobal.GetConfig().DebugSet.showPos)
            {
                float groundheight = UEGlobal.GetCurWorld().GetGroundHeight(GetPos());
                String pos_text = string.Format("POS:{0} GH:{1}", GetPos().ToString("f4"),groundheight.ToString("f4"));
                HeadDlgMan.SetText(UEHeadDlgMan.HeadDlgType.Pos, pos_text);
            }

            HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.ID, UEGlobal.GetConfig().DebugSet.showID);
            HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Pos, UEGlobal.GetConfig().DebugSet.showPos);
            HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.State, UEGlobal.GetConfig().DebugSet.showState);
          
           UpdatePateName();
        }
    }

    virtual protected void UpdatePateName()
    {
    }

    virtual public void SetGrayEffect(bool flag)
    {

    }

    /// <summary>
    /// 当前entity是否正在旋转，是的话，同时返回一个bool值，代表顺时针还是逆时针
    /// </summary>
    /// <returns></returns>
    public enum SpinningDir
    {
        SPINNING_LEFT = 0,    // 往左边旋转
        SPINNING_RIGHT = 1,  // 往右边旋转
    }

    /// <summary>
    /// Returns false when no rotation is running or the yaw difference is 5 degrees or less. For
    /// example, a start yaw of 350 and an end yaw of 10 give a difference of 340. The end is below
    /// the start, so the direction would be left, but the difference exceeds 180, so it flips to
    /// right and angleDiff becomes 20.
    /// </summary>
    public bool IsSpinning(ref SpinningDir spinningDir, ref float angleDiff)
    {
        if (mRotate)
        {
            float quatStartEulerAngles = GetFixedAngle(mQuatStart.eulerAngles.y);
            float quatEndEulerAngles = GetFixedAngle(mQuatEnd.eulerAngles.y);
            angleDiff = Mathf.Abs(quatEndEulerAngles - quatStartEulerAngles);

            if (angleDiff <= 5.0f)
            {
                return false;
            }

            if (quatEndEulerAngles > quatStartEulerAngles)
            {
                spinningDir = SpinningDir.SPINNING_RIGHT;

                if (angleDiff > 180.0f)
                {
                    spinningDir = SpinningDir.SPINNING_LEFT;
                }
            }
            else
            {
                spinningDir = SpinningDir.SPINNING_LEFT;

                if (angleDiff > 180.0f)
                {
                    spinningDir = SpinningDir.SPINNING_RIGHT;
                }
            }

            if (angleDiff > 180.0f)
                angleDiff = 360.0f - angleDiff;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Wraps an angle into the range 0 to 360 by repeatedly adding or subtracting 360.
    /// </summary>
    private float GetFixedAngle(float angle)
    {
        for (; angle < 0.0f;)
        {
            angle += 360.0f;
        }

        for (; angle > 360.0f;)
        {
            angle -= 360.0f;
        }

        return angle;
    }

    /// <summary>
    /// Enabling re-applies the current facing so that SetDir tilts it to the ground. Disabling
    /// flattens forward to the horizontal using two cross products with world up.
    /// </summary>
    public void SetUseGroundNormal(bool flag)
    {
        if (UseGroundNormal == flag)
            return;

        UseGroundNormal = flag;

        if (UseGroundNormal)
        {
            SetDir(GetDir(), GetUp());
        }
        else
        {
            Vector3 right = Vector3.Cross(GetDir(), Vector3.up);
            Vector3 destDir = Vector3.Cross(Vector3.up, right).normalized;
            SetDir(destDir, Vector3.up);
        }
    }

    // 是否可见(在点xOffset, yOffset内可见)
    public bool IsCanBeSeenByTheMainCam(float xOffset = 0, float yOffset = 0)
    {
        // Tests the position of the HH_shenti model node when it exists, and falls back to the
        // object position otherwise. Points behind the camera fail. The offsets widen the screen
        // rectangle in pixels; for example, an xOffset of 50 accepts x from -50 to the screen
        // width plus 50.
        Camera cur_cam = BelraVex.BelraVexRoot.UECamera.Camera;

        if (cur_cam == null)
        {
            return false;
        }

        Vector3 pos = GetPos();
        BelraVex.UEActorEntity currentEntity = GetActiveEntity();
        if (currentEntity != null && currentEntity.Model != null)
        {
            Transform shenti = currentEntity.GetModelTransform("HH_shenti");
            if (shenti != null)
            {
                pos = shenti.position;
            }
        }

        Vector3 screen_pos = cur_cam.WorldToScreenPoint(pos);

        if (screen_pos.z < 0)
        {
            return false;
        }
        else if (screen_pos.x < -xOffset
            || screen_pos.x > Screen.width + xOffset
            || screen_pos.y < -yOffset
             || screen_pos.y > Screen.height + yOffset)
        {
            return false;
        }

        return true;
    }

    public void SetResReadyFlag(BelraVex.UEMODEL_TYPE restype)
    {
        // The type value is masked to 0 to 31 so that the shift stays within the 32-bit mask.
        mResReadyFlag |= (1U << ((int)restype & 31));
    }
    
    public void RemoveResReadyFlag(BelraVex.UEMODEL_TYPE restype)
    {
        mResReadyFlag &= ~(1U << ((int)restype & 31));
    }

    public void ClearResReadyFlag()
    {
        mResReadyFlag = 0;
    }

    public bool IsResReady(BelraVex.UEMODEL_TYPE restype)
    {
        return (mResReadyFlag & (1U << (int)restype)) != 0;
    }
}
