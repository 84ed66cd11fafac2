using System.Collections.Generic;
using UnityEngine;
using BelraVex;

public class UESubObj : UEObject
{
    #region [public interface]

    public class SUBOBJ_INFO
    {
        public long ownerID;
        public long targetID;

        public Vector3 initPos;
        public Vector3 dir;
        public float initSpeed;

        public float livedTime;

        public uint tidWeapon;
        public int midWeapon;
        public int weaponReinforceLvl;

        //linear
        public Vector3 linearCurPos;
        public float equalVelPlayTime;
        public float linearCurSpeed;
        public float linearMoveDist;

        //circle
        //dynamic param, tick by tick
        public Vector3 circleCenter;
        public float circleInitAngleSpeed;
        public float circleInitRadius; //the radius of player on the surface
        public float circleInitYaw;
        public float circleCurAngleSpeed;
        public float circleMoveAngle;
    };
    #endregion

    private MOVE_PARAM _moveParam;
    private bool _moveByServer;

    // 只有模仿类型为fake/mirror的子物体需要此参数,用于获取该子物体面向的目标.
    private long _idFakeTarget;

    private bool _isMoving;

    private float _weaponDestScale;
    private float _weaponCurScale;
    private UECounter _scaleCnt;

    // 外观 -- 模型.
    private BelraVex.UEActorEntity mModelEntity;

    #region --消失相关--
    private UECounter _cntDisappear; //消失计时器
    #endregion

    #region ---往返相关---
    private UECounter _delayCnt;
    private bool _isFirstArrived; //是否已经到达过一次终点.
    #endregion

    #region [public functions]
    public UESubObj(UESubObjMan manager)
    {
        ClassID = OBJECT_CLASS.OCID_SUBOBJ;
        SubObjMan = manager;

        _cntDisappear = new UECounter();
        _cntDisappear.period = 5000; //5s

        mMoveCD = new ObjectMoveCD();

        mBuffInfo = new List<BuffInfo>();

        _delayCnt = new UECounter();
        _delayCnt.pause = true;

        _isFirstArrived = false;
    }

    public long SID { get; set; }
    public uint TID { get; set; }

    public UESubObjMan SubObjMan { get; private set; }
    public UESubObjFSM SubObjFSM { get; set; }

    public SUBOBJ_INFO ObjInfo { get; set; }
    public SUBOBJ_CONFIG DataConfig { get; set; }

    public ulong States { get; set; }
    public ushort MoveFlags { get; set; }

    public bool Init(InfoSubObj info, float startTime)
    {
        ObjInfo = null;
        ObjInfo = new SUBOBJ_INFO();
        SID = info.sid;
        TID = info.tid;

        this.startTime = startTime;
        curTime = this.startTime;
        ObjInfo.livedTime = 0.0f;

        ObjInfo.ownerID = info.owner_id;
        ObjInfo.targetID = info.target_id;
        SetSelTarget(ObjInfo.targetID);

        //引入客户端性能优化
        UEObject owner = GetOwnerObj();
        if (null != owner)
        {
            if ((owner.IsElsePlayer() || owner.IsNPC()) && false == owner.Visible)
            {
                Visible = false;
                return true;
            }

            if (UEGlobal.IsLowLevelDevice() && owner.IsElsePlayer())
            {
                //子物体不显示
                UEPlayerMan playerMan = UEGlobal.GetPlayerMan();
                int maxShowObjNum = 10;
                UESystemSettingConfig SystemSetting =
                    UEXmlConfigMan.GetInstance().GetConfig<UESystemSettingConfig>
                        (UEXmlConfigMan.ConfigType.SystemSetting);
                if (null != SystemSetting)
                {
                    maxShowObjNum = SystemSetting.mLowLevelSetting.maxShowSubObjPlayerNum;
                }

                if (null == playerMan || null == playerMan.GetMapPlayer()
                    || playerMan.GetMapPlayer().Count > maxShowObjNum)
                {
                    Visible = false;
                    return true;
                }
            }
        }

        //Net synchronized param
        ObjInfo.initSpeed = info.speed;
        ObjInfo.linearCurSpeed = ObjInfo.initSpeed;

        ObjInfo.tidWeapon = info.weapon_tid;
        ObjInfo.midWeapon = info.weapon_mid;
        ObjInfo.weaponReinforceLvl = info.reinforce_level;

        ObjInfo.circleInitAngleSpeed = info.angle_speed;
        ObjInfo.circleCurAngleSpeed = info.angle_speed;

        ObjTransform.name = "subobj_" + TID + "_" + SID;

        if (!InitSubObjEssence(TID))
        {
            return false;
        }

        //基于ObjInfo继续初始化
        ObjInfo.equalVelPlayTime = 0.0f;
        ObjInfo.linearMoveDist = info.cur_move_distance;
        if ((int)COMEBACK_TYPE.TO_OWNER == DataConfig.move_type &&
            ObjInfo.linearMoveDist >= _moveParam.linear.maxLength)
        {
            _moveParam.moveType = 2; //break up
        }

        if (DataConfig.back_delay > 0.0f
            && info.cur_delay_time > 0.0f)
        {
            _isFirstArrived = true; //说明已经回程

            if (info.cur_delay_time < DataConfig.back_delay)
            {
                _delayCnt.pause = false;
                _delayCnt.period = (uint)DataConfig.back_delay;
                _delayCnt.counter = (uint)info.cur_delay_time; // 继续往前跑.
            }
        }

        ObjInfo.circleMoveAngle = 0.0f; //Radius
        //equalVelPlayTime_,maxLength_
        if (_moveParam.valid && 1 == _moveParam.moveType
            && _moveParam.linear.accH != 0.0f)
        {
            if (_moveParam.linear.accH > 0.0f)
            {
                if (ObjInfo.initSpeed < _moveParam.linear.maxSpeed)
                {
                    ObjInfo.equalVelPlayTime = (_moveParam.linear.maxSpeed - ObjInfo.initSpeed)
                                               / _moveParam.linear.accH;
                }
            }
            else
            {
                if (ObjInfo.initSpeed > _moveParam.linear.minSpeed)
                {
                    ObjInfo.equalVelPlayTime = (_moveParam.linear.minSpeed - ObjInfo.initSpeed)
                                               / _moveParam.linear.accH;
                }
            }
        }

        // 如果贴地高度不为0.
        if (IsNearGround())
        {
            offsetY = info.height;
        }

        SetServerPos(info.pos);
        SetPos(info.pos);
        ObjInfo.linearCurPos = info.pos;
        if (0 != (info.extend_mask & (1 << 1)))
        {
            //used in circle type
            Vector3 centerPos = info.center;
            if (IsNearGround())
            {
                centerPos.y = UECollision.VertRayTraceEnvHeight(centerPos) + offsetY;
            }
            ObjInfo.circleCenter = centerPos;
            ObjInfo.linearCurPos = centerPos;

            Vector3 beginPos = info.pos - info.center;
            beginPos.y = 0;
            ObjInfo.circleInitRadius = UEMathUtil.MagnitudeH(beginPos);
            ObjInfo.circleInitYaw = UEUtility.Vector3ToYaw(beginPos);

            Vector3 currPos = centerPos + ObjInfo.circleInitRadius * UEUtility.YawToVector(ObjInfo.circleInitYaw);
            if (IsNearGround())
            {
                currPos.y = UECollision.VertRayTraceEnvHeight(currPos) + offsetY;
            }
            SetServerPos(currPos);
            SetPos(currPos);
        }
        else
        {
            ObjInfo.circleCenter = ObjInfo.linearCurPos;
        }

        ObjInfo.dir = BelraVex.UEMathUtil.DecompressDirH(info.dir);
        SetDir(ObjInfo.dir, Vector3.up);

        CalculateDist();

        //model
        switch (DataConfig.imitate_type)
        {
            case 0: //no action default
            case 1: //papa
                {
                    mModelEntity = BelraVexRoot.Scene.AddActor("Model&NPC&monster&TouMingGuai&ZiWuTi.mod");
                    mModelEntity.LoadType = UEENTITY_LOAD_TYPE.NO_WAITING;
                    if (UENetDef.IsPlayerID(ObjInfo.ownerID)) //if owner is player;
                    {
                        mModelEntity.StayType = ASSET_STAY_TYPE.USE_LIFE;
                    }
                    else //or owner is sth else;
                    {
                        mModelEntity.StayType = ASSET_STAY_TYPE.SCENE_LIEF;
                    }
                    mModelEntity.OnLoadResource = OnModelLoaded;
                    mModelEntity.Load();
                }
                break;
            case 2: //fake
            case 3: //mirror
                {
                    if (0 == ObjInfo.ownerID)
                    {
                        UELogMan.LogError("sub obj owner id is missing!", LoggerFile.LF_DEFAULT);
                    }
                    else
                    {
                        UEObject ownerObj = GetWorld().GetObject(ObjInfo.ownerID, 0);
                        if (null == ownerObj)
                        {
                            break;
                        }

                        _idFakeTarget = ownerObj.GetSelTarget();
                        if (ownerObj.IsPlayer())
                        {
                            UEPlayer pl = ownerObj as UEPlayer;
                            UEObjectDef.OBJECT_DIYPARAM diyPara = pl.EntityDiyParam;
                            UEPlayerMan playerMan = GetWorld().GetPlayerMan();
                        }
                    }
                }
                break;
        }

        StartMove();

        return true;
    }

    //when finished load...
    protected void OnModelLoaded(UEEntityMessageParam param)
    {
        if (null == DataConfig)
        {
            return;
        }

        mModelEntity.Parent = ObjTransform;
        ObjTransform.gameObject.name = "SUBOBJECT_" + TID + "_" + SID;

        if (!IsDead())
        {
            switch (DataConfig.imitate_type)
            {
                case 0:
                case 1:
                    PlaySkillAction(DataConfig.initActName);
                    break;
                default:
                    break;
            }
        }
    }

    public override void Tick(uint deltime)
    {
        uint realDeltaTime = (uint)((Time.realtimeSinceStartup - curTime) * 1000.0f);
        curTime = Time.realtimeSinceStartup;
        ObjInfo.livedTime = curTime - startTime;

        base.Tick(realDeltaTime);

        CalculateDist(); //为了实时贴地面,hacking-loginfo.

        TickMove(realDeltaTime);
        TickBuff(realDeltaTime);

        // 爆炸效果有一段消失的时间位
        if (_cntDisappear.counter > 0)
        {
            _cntDisappear.IncCounter(deltime);
        }

        if (_weaponCurScale != _weaponDestScale)
        {
            float w = 5.0f;
            float duration = 3.0f;
            float dt = realDeltaTime * 0.001f;

            float delta = w * dt;
            float diffLeft = _weaponDestScale - _weaponCurScale;
            if (Mathf.Abs(diffLeft) < delta)
            {
                _weaponCurScale = _weaponDestScale;
            }
            else
            {
                _weaponCurScale += diffLeft * dt * duration;
            }

            SetDestObjScale(_weaponCurScale);
        }

        if (_scaleCnt != null)
        {
            if (_scaleCnt.IncCounter(realDeltaTime))
            {
                SetDestObjScale(1.0f);
                _scaleCnt = null;
            }
        }

        SyncPosDirWithOwnerAndTarget(realDeltaTime);
    }

    bool SyncPosDirWithOwnerAndTarget(uint dwDeltaTime)
    {
        switch (DataConfig.imitate_type)
        {
            case 2: //fake
            case 3: //mirror
                {
                    if (0 == _idFakeTarget)
                    {
                        return false;
                    }

                    UEWorld world = GetWorld();
                    if (null == world)
                    {
                        return false;
                    }
                    UEObject owner = world.GetObject(ObjInfo.ownerID, 0);
                    if (null == owner)
                    {
                        return false;
                    }
                    UEObject target = world.GetObject(_idFakeTarget, 0);
                    if (null == target)
                    {
                        return false;
                    }
                    Vector3 targetPos = target.GetPos();

                    if (2 == DataConfig.imitate_type)
                    {//fake
                        Vector3 deltaVec = targetPos - GetPos();
                        deltaVec.y = 0.0f;
                        float dist = deltaVec.magnitude;
                        if (Vector3.zero != deltaVec)
                        {
                            SetDir(deltaVec, Vector3.up);
                        }
                    }
                    else if (3 == DataConfig.imitate_type)
                    {//mirror
                        Vector3 ownerPos = owner.GetPos();
                        float ownerHeightOffToGround =
                            Mathf.Max(0, world.GetGroundHeight(ownerPos));
                        float Height = ownerPos.y - ownerHeightOffToGround;

                        Vector3 deltaVec = targetPos - ownerPos;
                        deltaVec.y = 0.0f;
                        float dist = deltaVec.magnitude;

                        if (Vector3.zero != deltaVec)
                        {
                            SetDir(-deltaVec, Vector3.up);
                        }

                        Vector3 curPosNew = targetPos + deltaVec.normalized * dist;
                        float posHeightGround = Mathf.Max(0, world.GetGroundHeight(curPosNew));
                        curPosNew.y = posHeightGround + Height;
                        SetPos(curPosNew);
                    }

                    return true;
                }
            default:
                return false;
        }
    }
    #endregion

    #region [private functions]

    bool TickMove(uint realDeltaTime)
    {
        if (_isMoving && _moveParam.valid)
        {
            if (!_delayCnt.pause)
            { //延迟停顿时间,继续计算,超过消失时间,则表示飞行结束.
                if (_delayCnt.IncCounter(realDeltaTime))
                {
                    _delayCnt.pause = true;
                    HandleMoveEnd();
                }
                return true;
            }

            Vector3 curPos = GetPos();

            float lifeTime = ObjInfo.livedTime;
            float realDeltaTimeInSec = realDeltaTime * 0.001f;

            bool moveLinear = false;
            bool moveCircle = false;
            switch (_moveParam.moveType)
            {
                case 0: //circle
                    moveCircle = true;
                    break;
                case 1: //line
                    moveLinear = true;
                    moveCircle = true;
                    break;
                case 2:// 直接飞向目标位置.
                    moveLinear = true;
                    moveCircle = true;
                    break;
            }

            if (moveLinear)
            {
                if (_moveParam.linear.isStop)
                {
                }
                else
                {
                    float moveDist = 0.0f;
                    if (_moveParam.linear.accH != 0.0f)
                    {
                        if (lifeTime > ObjInfo.equalVelPlayTime)
                        { //临界速度
                            if (_moveParam.linear.accH > 0.0f)
                            {
                                if (ObjInfo.linearCurSpeed != _moveParam.linear.maxSpeed)
                                {
                                    ObjInfo.linearCurSpeed = _moveParam.linear.maxSpeed;
                                }
                            }
                            else
                            {
                                if (ObjInfo.linearCurSpeed != _moveParam.linear.minSpeed)
                                {
                                    ObjInfo.linearCurSpeed = _moveParam.linear.minSpeed;
                                }
                            }
                        }
                        else
                        {//线性加速度
                            ObjInfo.linearCurSpeed = ObjInfo.initSpeed + _moveParam.linear.accH * lifeTime;
                            if (ObjInfo.linearCurSpeed < _moveParam.linear.minSpeed)
                            {
                                ObjInfo.linearCurSpeed = _moveParam.linear.minSpeed;
                            }
                            if (ObjInfo.linearCurSpeed > _moveParam.linear.maxSpeed)
                            {
                                ObjInfo.linearCurSpeed = _moveParam.linear.maxSpeed;
                            }
                        }
                    }

                    moveDist = ObjInfo.linearCurSpeed * realDeltaTimeInSec;//每帧移动的距离.
                    ObjInfo.linearMoveDist += moveDist;
                    if (1 == _moveParam.moveType)
                    {
                        ObjInfo.linearCurPos += ObjInfo.dir * moveDist;
                    }
                    else if (2 == _moveParam.moveType)
                    {//向目标.
                        UEObject target = UEGlobal.GetObject(GetSelTarget());
                        if (null != target)
                        {
                            Vector3 dir = (target.IsHostPlayer() ? target.GetPos() : target.GetServerPos()) - ObjInfo.linearCurPos;
                            dir.y = 0;
                            ObjInfo.linearCurPos = ObjInfo.linearCurPos + dir.normalized * moveDist;

                            float distanceToTarget = BelraVex.UEMathUtil.MagnitudeH(ObjInfo.linearCurPos - target.GetPos());//current distance to target.
                            if (distanceToTarget < target.TouchRadius || moveDist >= distanceToTarget)
                            {//get target.
                                switch (DataConfig.move_type)
                                {
                                    case (int)COMEBACK_TYPE.REFRESH_TARGET:
                                        if (false == _isFirstArrived)
                                        { //往程到达.
                                            if (DataConfig.back_delay > 0.0f)
                                            { //移动到达以后,暂停.
                                                _delayCnt.pause = false;
                                                _delayCnt.period = (uint)DataConfig.back_delay;
                                                _delayCnt.Reset(false);
                                            }
                                            //necessary.
                                            _isFirstArrived = true;
                                        }
                                        if ((int)DISAPPEAR_NODE.SDN_ARRIVE_DEST == DataConfig.disappear_node)
                                        {
                                            _isMoving = false;
                                            SetDead(true);
                                        }
                                        break;
                                    case (int)COMEBACK_TYPE.TO_OWNER:
                                        if (((int)DISAPPEAR_NODE.SDN_ARRIVE_RET_POS == DataConfig.disappear_node) && (2 == _moveParam.moveType))
                                        {//飞回且达到了终点.
                                            _isMoving = false;
                                            SetDead(true);
                                        }
                                        break;
                                }
                            }
                        }
                        else
                        {
                            _isMoving = false;
                            SetDead(true);
                            return true;
                        }
                    }

                    if ((1 == _moveParam.moveType) && (_moveParam.linear.maxLength > 0.0f)
                        && (ObjInfo.linearMoveDist > _moveParam.linear.maxLength))
                    {
                        if (DataConfig.back_delay > 0.0f)
                        { //开始计算是否飞行的延迟时间.
                            _delayCnt.pause = false;
                            _delayCnt.period = (uint)DataConfig.back_delay;
                            _delayCnt.Reset(false);
                        }
                        else
                        {
                            HandleMoveEnd();
                        }
                    }
                }
                if (IsNearGround())
                {
                    ObjInfo.linearCurPos.y = UECollision.VertRayTraceEnvHeight(ObjInfo.linearCurPos) + offsetY;
                }
            }

            if (moveCircle)
            {
                ObjInfo.circleCenter = ObjInfo.linearCurPos;

                float radius = ObjInfo.circleInitRadius
                    + _moveParam.circle.radiusChgSpeed * lifeTime;
                if (_moveParam.circle.radiusChgSpeed != 0.0f)
                {
                    radius = Mathf.Clamp(radius, _moveParam.circle.minRadius,
                        _moveParam.circle.maxRadius);
                }

                ObjInfo.circleMoveAngle = ObjInfo.circleCurAngleSpeed * lifeTime;

                //circle
                float yaw;
                if (_moveParam.circle.clockwise)
                {
                    yaw = ObjInfo.circleInitYaw + ObjInfo.circleMoveAngle;
                }
                else
                {
                    yaw = ObjInfo.circleInitYaw - ObjInfo.circleMoveAngle;
                }
                UEUtility.ClampYaw(ref yaw); // 现有逻辑使orbit的yaw保持在0~360范围内.
                Vector3 dirOrbit = UEUtility.YawToVector(yaw);
#if !_CLIENT_CONTROL_SUBOBJ_
                curPos = ObjInfo.circleCenter + radius * dirOrbit;
                if (IsNearGround())
                {
                    curPos.y = UECollision.VertRayTraceEnvHeight(curPos) + offsetY;
                }
#endif
            }
            SetPos(curPos);

            SetServerPos(curPos);

        }
        return true;
    }

    // 除非再派发一个指令给全体子物体通知行为改变,否则每个子物体独自维持自己的状态.
    void HandleMoveEnd()
    {
        switch (DataConfig.behavier_when_stop)
        {
            case (int)COMEBACK_TYPE.STAY:
                _moveParam.linear.isStop = true;
                break;
            case (int)COMEBACK_TYPE.TO_OWNER:
                _moveParam.moveType = 2;// back to owner
                SetSelTarget(ObjInfo.ownerID);
                break;
            case (int)COMEBACK_TYPE.REFRESH_TARGET:
                UEObject blowTarget = UEGlobal.GetObject(GetSelTarget());
                if (null != blowTarget)
                {
                    ObjInfo.dir = (blowTarget.IsHostPlayer() ? blowTarget.GetPos() : blowTarget.GetServerPos()) - ObjInfo.linearCurPos;
                    ObjInfo.dir.y = 0.0f;
                    ObjInfo.dir.Normalize();
                    ObjInfo.initPos = GetPos();
                    ObjInfo.linearMoveDist = 0.0f;
                }
                break;
        }
    }

    void StartMove()
    {
        _isMoving = true;
    }

    bool ShouldControledByClient()
    {
        if (null == DataConfig)
        {
            return true;
        }

        switch (DataConfig.move_type)
        {
            case (int)COMEBACK_TYPE.REFRESH_TARGET:
                if ((int)DISAPPEAR_NODE.SDN_ARRIVE_DEST == DataConfig.disappear_node)
                {
                    return true;
                }
                break;
            case (int)COMEBACK_TYPE.TO_OWNER:
                if (((int)DISAPPEAR_NODE.SDN_ARRIVE_RET_POS == DataConfig.disappear_node)
                    && (2 == _moveParam.moveType))
                {//继续向owner移动.
                    return true;
                }
                break;
        }
        return false;
    }

    public bool IsNearGround()
    {
        return _moveParam.nearGround;
    }
    #endregion

    #region [private members]

    /////////////////private helper func////////////////////
    UEWorld GetWorld()
    {
        return SubObjMan != null ? SubObjMan.masterWorld : null;
    }

    public void SetDead(bool dead)
    {
        if (dead)
        {
            States |= 0x1;
            if (!ShouldControledByClient() || !_isMoving)
            {
                _isMoving = false;
                if (null != DataConfig && null != mModelEntity)
                {
                    switch (DataConfig.imitate_type)
                    {
                        case 0:
                        case 1:
                            if (!string.IsNullOrEmpty(DataConfig.disappearActName))
                            {
                                PlaySkillAction(DataConfig.disappearActName, true);
                            }
                            break;
                    }
                }

                if (null != DataConfig)
                {
                    _cntDisappear.period = (uint)DataConfig.disappearTimeInMillisec;
                }
                else
                {
                    _cntDisappear.period = 0;
                }
                _cntDisappear.Reset(false);
                _cntDisappear.IncCounter(1);
            }
        }
        else
        {
            States &= ~0x1UL;
        }
    }

    public UEObject GetOwnerObj()
    {
        return UEGlobal.GetObject(ObjInfo.ownerID);
    }

    public bool ShouldDisappear()
    {
        return _cntDisappear.IsFull();
    }

    public void ReleaseRes()
    {
        if (null != mModelEntity)
        {
            BelraVexRoot.Scene.DelEntity(mModelEntity);
        }

        SubObjFSM = null;
    }

    bool InitSubObjEssence(uint tid)
    {
        DataConfig = null;
        _moveParam.valid = false;
        if (0 == tid)
        {
            return false;
        }

        DATA_TYPE dataType;
        DataConfig = UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as SUBOBJ_CONFIG;
        if (null == DataConfig)
        {
            return false;
        }

        ParseMoveParam();
        return true;
    }

    public enum COMEBACK_TYPE
    {
        STAY = 0,
        TO_OWNER = 1,
        REFRESH_TARGET = 2,
    };

    public enum DISAPPEAR_NODE
    {
        SDN_NONE = 0,
        SDN_ARRIVE_DEST,
        SDN_ARRIVE_RET_POS,
        SDN_AFTER_COLLIDE,
        SDN_AFTER_REMOTE_TRIGGER,
    };

    private struct MOVE_PARAM
    {
        public bool valid; //flag for data valid.
        public bool nearGround;
        public int moveType;
        public int movePerformType;

        //Linear mode's param
        public struct LINEAR_PARAM
        {
            public float accH;
            public float minSpeed;
            public float maxSpeed;
            public float maxLength; // 该长度指的是最大值
            public bool isStop;
        };

        //Circle mode's param
        public struct CIRCLE_PARAM
        {
            public float initRadius;
            public float radiusChgSpeed;
            public float minRadius;
            public float maxRadius;
            public bool clockwise;
        };

        public LINEAR_PARAM linear;
        public CIRCLE_PARAM circle;
    };

    bool ParseMoveParam()
    {
        if (null == DataConfig)
            return false;

        _moveParam = new MOVE_PARAM();
        _moveParam.moveType = DataConfig.move_type;
        _moveParam.movePerformType = DataConfig.move_perform_type;
        _moveParam.valid = true;

        _moveParam.nearGround = true; //默认子弹类物体距离地面高度为0.

        // SUBOBJ_CONFIG的作用在这里集中体现.
        _moveParam.linear.accH = DataConfig.acceleration;
        _moveParam.linear.minSpeed = DataConfig.min_speed;
        _moveParam.linear.maxSpeed = DataConfig.max_speed;
        _moveParam.linear.maxLength = DataConfig.stop_distance;
        _moveParam.linear.isStop = false;

        _moveParam.circle.initRadius = DataConfig.circle_init_radius;
        _moveParam.circle.radiusChgSpeed = DataConfig.circle_radius_inc_speed;
        _moveParam.circle.minRadius = DataConfig.circlr_min_radius;
        _moveParam.circle.maxRadius = DataConfig.circle_max_radius;
        _moveParam.circle.clockwise = DataConfig.circle_clockwise;

        return true;
    }
    #endregion
    public override void Release()
    {
        ReleaseRes();
        base.Release();
    }

    public int On_GSCmd_OBJECT_MOVE(UEGSS2CObjectMove cmd)
    {
        return 0;
    }

    public Vector3 MoveStep(Vector3 dir, float speed, float time)
    {
        Vector3 dirMove = dir;
        if (speed < 0)
        {
            dirMove = -dir;
            speed = -speed;
        }

        mMoveCD.Pos = GetPos();
        mMoveCD.Dir = dirMove;
        mMoveCD.Velocity = speed;
        mMoveCD.TimeSec = time;
        mMoveCD.TraceGnd = true;
        UECollision.ObjectGroundMove(mMoveCD);

        Vector3 posNew = mMoveCD.Pos;

        GroundNormal = mMoveCD.Normal;
        return posNew;
    }

    public override bool IsDead()
    {
        return (States & 0x1) > 0;
    }

    public void TakeEffect(UEGSS2CSubObjTakeEffect cmd)
    {
        if (null == cmd || IsDead())
        {
            return;
        }

        SkillExpTypes.SKILL_PROCESS process = UESkill.GetProcessByID(cmd.idPerform);
        if (null == process)
        {
            return;
        }

        //执行效果
        string actName = process.action.GetName();
        if (!string.IsNullOrEmpty(actName))
        {
            BelraVex.UEEntity targetEntity = null;
            if (cmd.idTarget > 0) //target可以为0.
            {
                if (UENetDef.IsNPCID(cmd.idTarget))
                {
                    UENPC npc = UEGlobal.GetNPC(cmd.idTarget);
                    if (null != npc)
                    {
                        targetEntity = npc.GetActiveEntity(false);
                    }
                }
                else if (UENetDef.IsPlayerID(cmd.idTarget))
                {
                    UEPlayer player = UEGlobal.GetPlayer(cmd.idTarget);
                    if (null != player)
                    {
                        targetEntity = player.PlayerEntity;
                    }
                }
                else if (UENetDef.IsSubObjID(cmd.idTarget))
                {
                    UESubObj subObj = UEGlobal.GetSubObj(cmd.idTarget);
                    if (null != subObj)
                    {
                        targetEntity = subObj.mModelEntity;
                    }
                }
            }
            SkillATTParam att = new SkillATTParam(targetEntity, cmd.pos);

            PlaySkillAction(actName, true, process.action.GetActionTime(), att);
        }
    }

    public override void PlaySkillAction(string actname, bool restart = false, int time = 0, SkillATTParam att = null)
    {
        if (null == mModelEntity)
        {
            return;
        }

        UEActionParam para = new UEActionParam(actname);
        para.playTime = time;
        para.restart = restart;
        para.targetentityid = null != att ? att.GetTargetID() : 0;
        para.targetPos = null != att ? att.targetPos : Vector3.zero;
        para.effectlv = GetEffectLvl();

        UEObjectUtil.EntityPlayQueueAction(  mModelEntity, para );
    }

    public void PlayAtt( string attPath, BelraVex.UEEntity target )
    {
        if (null == mModelEntity || null == target || string.IsNullOrEmpty(attPath))
        {
            return;
        }

        UEActionParam para = new UEActionParam( attPath );
        para.playTime = 0;
        para.restart = true;
        para.targetentityid = target.ID;
        para.shakecamera = false;
        para.effectlv = GetEffectLvl();
        mModelEntity.PlayAttackActionByName(para);
    }

    EffectLV GetEffectLvl()
    {
        UEConfig config = UEGlobal.GetConfig();
        if (null == config) return EffectLV.LESS;
        // 只有玩家自己效果设为中
        if (ObjInfo.ownerID == UEGlobal.GetHostPlayerID())
        {
            switch(config.SysSet.GeneralLevel)
            {
                case (int)GENERAL_EFFECT_LEVEL.ACT_LOW:   return EffectLV.LESS;
                case (int)GENERAL_EFFECT_LEVEL.ACT_MID:   return EffectLV.NORMAL;
                case (int)GENERAL_EFFECT_LEVEL.ACT_HIGH:  return EffectLV.NORMAL;
            }
        }
        return EffectLV.LESS;
    }

    public float GetOffsetY()
    {
        return offsetY;
    }

    void TickBuff(uint deltime)
    {
        for (int iter = 0; iter < mBuffInfo.Count; iter++)
        {
            BuffInfo buffInfo = mBuffInfo[iter];
            if (null != buffInfo.buffCounter && !buffInfo.buffCounter.pause)
            {
                buffInfo.buffCounter.DecCounter(deltime);
            }
        }
    }

    public void ClearBuffEffect()
    {
        for (int i = 0; i < mBuffInfo.Count; i++)
        {
            BuffInfo buff = mBuffInfo[i];
            BelraVex.BelraVexRoot.UEAttackActionMan.RemoveAttackAction(buff.playedAttID);
        }

        mBuffInfo.Clear();
    }

    public void SetBuff(UEGSS2CObjectBuffNotify cmd)
    {
        bool exsit = false;
        List<BuffInfo> curInfo = new List<BuffInfo>();

        for (int i = 0; i < cmd.count; ++i)
        {
            UEGSS2CObjectBuffNotify.Buff_T curBuff = cmd.buffList[i];
            BuffInfo buffInfo = new BuffInfo();
            buffInfo.id = curBuff.buff;
            buffInfo.level = curBuff.level;
            buffInfo.endTime = curBuff.buffEndTime;
            buffInfo.persistTime = curBuff.persistTime;
            buffInfo.sender = curBuff.sender;
            if (buffInfo.endTime > 0)
            {
                buffInfo.buffCounter = new UECounter();
                buffInfo.buffCounter.period = (uint)(buffInfo.persistTime * 1000);
                buffInfo.buffCounter.Reset(true);
                buffInfo.buffCounter.pause = false;
            }

            exsit = false;
            for (int j = 0; j < mBuffInfo.Count; ++j)
            {
                if (mBuffInfo[j].id == curBuff.buff &&
                    mBuffInfo[j].endTime == curBuff.buffEndTime)
                {
                    exsit = true;
                    buffInfo.playedAttID = mBuffInfo[j].playedAttID;
                    break;
                }
            }

            if (!exsit)
            {//新增，实际是上，肯定只能有一个新增.
                SkillExpTypes.SKILL_BUFF sBuff = UEBuff.GetBuffById(buffInfo.id);
                if (null != sBuff)
                {
                    string attPath = sBuff.GetAttName();

                    if (!string.IsNullOrEmpty(attPath))
                    {
                        if (UENetDef.IsPlayerID(curBuff.sender))
                        {
                            UEPlayer player = UEGlobal.GetPlayerMan().GetPlayer(curBuff.sender);
                            if (null != player)
                            {
                                buffInfo.playedAttID = player.PlayAtt(attPath, mModelEntity);
                            }
                        }
                        else if (UENetDef.IsNPCID(curBuff.sender))
                        {
                            UENPC npc = UEGlobal.GetNPC(curBuff.sender);
                            if (null != npc)
                            {
                                buffInfo.playedAttID = npc.PlayAtt(attPath, mModelEntity);
                            }
                        }
                    }
                }
            }

            curInfo.Add(buffInfo);
        }

        for (int j = 0; j < mBuffInfo.Count; ++j)
        {
            BuffInfo oldInfo = mBuffInfo[j];
            bool bDisappear = true;
            for (int k = 0; k < curInfo.Count; ++k)
            {
                if (oldInfo.id == curInfo[k].id &&
                    oldInfo.endTime == curInfo[k].endTime)
                {
                    bDisappear = false;
                    break;
                }
            }

            if (bDisappear)
            {
                BelraVex.BelraVexRoot.UEAttackActionMan.RemoveAttackAction(oldInfo.playedAttID);
            }
        }

        mBuffInfo = curInfo;
    }
    private ObjectMoveCD mMoveCD;
    private float offsetY; //平台高度

    protected List<BuffInfo> mBuffInfo;
    protected float startTime;
    protected float curTime;
};
