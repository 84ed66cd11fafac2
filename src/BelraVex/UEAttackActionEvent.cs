/*
 * Moves one flying effect of an attack from a start point to a target. After a delay it spawns a
 * scene effect at the caster, then moves that effect each tick through a movement object chosen by
 * UEMoveMode, until the movement reports arrival or the target can no longer be found. Callers set
 * the properties and call SetFlySpeed before the wait ends, because those values are copied into
 * the movement object only at launch. The state goes from enumWait to enumFlying to enumFinished,
 * and only HitTarget and Clear move it to enumFinished. Caster and target can be fixed positions
 * or entity IDs. Entity IDs are looked up in the scene, optionally at a skeleton bind point.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEAttackActionEvent
    {

        /// <summary>
        /// Lifecycle of the event; mState is not assigned in the constructor, so it starts at
        /// enumWait, the enum's zero value.
        /// </summary>
        public enum MoveEventState
        {
            enumWait,
            enumFlying,
            enumHit,
            enumFinished,
        }

        /// <summary>
        /// The movement object is created here from mode, so the movement style is fixed for the
        /// event's lifetime; Mode only reports it.
        /// </summary>
        public UEAttackActionEvent(UEAttackActionComponent parent, UEMoveMode mode)
        {
            mParent = parent;
            mMode = mode;
            mMove = UEAttackActionMoveBase.CreateMoveMethod(mode);
        }

        public UEMoveMode Mode
        {
            get
            {
                return mMode;
            }
        }

        public string EffectName
        {
            get
            {
                return mEffectName;
            }
            set
            {
                mEffectName = value;
            }
        }

        public long CasterID
        {
            get
            {
                return mCasterID;
            }
            set
            {
                mCasterID = value;
            }
        }

        public long TargetID
        {
            get
            {
                return mTargetID;
            }
            set
            {
                mTargetID = value;
            }
        }

        public Vector3 CasterPos
        {
            get
            {
                return mCasterPos;
            }
            set
            {
                mCasterPos = value;
            }
        }

        public Vector3 TargetPos
        {
            get
            {
                return mTargetPos;
            }
            set
            {
                mTargetPos = value;
            }
        }

        /// <summary>
        /// Seconds of accumulated TickMove delta to wait before the effect spawns, compared against
        /// mdwCurSpan, which counts from the first tick.
        /// </summary>
        public float DelayTime
        {
            get
            {
                return mdwDelayTime;
            }
            set
            {
                mdwDelayTime = value;
            }
        }

        /// <summary>
        /// Bind point used once, at launch, when the caster position is read from CasterID.
        /// </summary>
        public string CasterBindPoint
        {
            set
            {
                mCasterBindPoint = value;
            }
        }

        /// <summary>
        /// Bind point used on every tick to find the target from TargetID; "RangeBJ" picks the hang
        /// point nearest the projectile's current position.
        /// </summary>
        public string TargetBindPoint
        {
            set
            {
                mTargetBindPoint = value;
            }
        }

        /// <summary>
        /// Copied into the movement object only when the wait ends, so setting it during flight
        /// does not change the running movement.
        /// </summary>
        public float MaxFlyTime
        {
            set
            {
                mfMaxFlyTime = value;
            }
        }

        public EffectLV EffectLv
        {
            get;
            set;
        }

        public ASSET_STAY_TYPE StayType
        {
            get;
            set;
        }

        public LOADPRIORITY Priority
        {
            get;
            set;
        }

        /// <summary>
        /// Like MaxFlyTime, speed and acceleration reach the movement object only at launch in
        /// TickMove.
        /// </summary>
        public void SetFlySpeed(float fSpeed, float acc = 0)
        {
            mfFlySpeed = fSpeed;
            mfFlyAccSpeed = acc;
        }

        /// <summary>
        /// Marks the event finished and drops the movement object but leaves the spawned effect
        /// alive; OnDestroy pairs this with RemoveEffect. Because the state is enumFinished, later
        /// TickMove calls return before they would use the now null mMove.
        /// </summary>
        public void Clear()
        {
            mState = MoveEventState.enumFinished;
            mdwDelayTime = 0;
            mdwCurSpan = 0;
            mMove = null;
        }

        public void OnDestroy()
        {
            Clear();
            RemoveEffect();
        }

        public bool IsFinished()
        {
            return mState == MoveEventState.enumFinished;
        }

        /// <summary>
        /// Per-frame step. The target position is looked up again each tick when TargetID is
        /// nonzero, so a moving target is followed, and losing it ends the event as a hit. Example:
        /// DelayTime 0.5 with ticks of 0.2 gives spans 0.2, 0.4, 0.6, so the effect spawns and
        /// StartMove runs on the third tick, and the first movement step happens on the fourth.
        /// </summary>
        public void TickMove(float dwDeltaTime)
        {
            mdwCurSpan += dwDeltaTime;
            if (mState == MoveEventState.enumFinished)
            {
                return;
            }

            Vector3 vCasterPos = Vector3.zero;
            Vector3 vTargetPos = Vector3.zero;

            // During flight the effect's own current position is the start point handed to the
            // movement object; before the effect exists it stays zero.
            if (mEffectParam != null && mEffectParam.Effect != null)
            {
                vCasterPos = mEffectParam.Effect.Position;
            }

            if (mTargetID != 0)
            {
                // mMove.GetPos() is passed so a "RangeBJ" bind point can choose the hang point
                // closest to the projectile.
                if (!GetPositionByID(mTargetID, ref vTargetPos, mMove.GetPos(), mTargetBindPoint))
                {
                    //目标不存在了
                    HitTarget();
                    return;
                }
            }
            else
            {
                vTargetPos = mTargetPos;
            }

            if (mState == MoveEventState.enumWait)
            {
                if (mdwCurSpan < mdwDelayTime)
                {
                    return;
                }

                // The caster is looked up only once, at launch; afterwards the effect's position
                // replaces it.
                if (mCasterID != 0)
                {
                    if (!GetPositionByID(mCasterID, ref vCasterPos, mMove.GetPos(), mCasterBindPoint))
                    {
                        //目标不存在了
                        HitTarget();
                        return;
                    }
                }
                else
                {
                    vCasterPos = mCasterPos;
                }
                //开始飞行特效
                mEffectParam = new EffectParam();
                mEffectParam.Name = EffectName;
                mEffectParam.Position = vCasterPos;
                mEffectParam.EffectLv = this.EffectLv;
                mEffectParam.StayType = this.StayType;
                mEffectParam.Priority = this.Priority;
                mEffectParam.CanRelease = false;

                // The sound is tied to the newly spawned host effect; a failure to play is only
                // logged and the flight still starts.
                _HostEffect = UEScene.AddSceneEffect(mEffectParam);
                if (SoundParam != null)
                {
                    if (!SoundParam.PlaySound(_HostEffect))
                    {
                        UELogMan.LogError("att fly comp play sound error: " + SoundParam.SoundPath + " att: " + mEffectParam.Name, LoggerFile.LF_DEFAULT);
                    }
                }
                mState = MoveEventState.enumFlying;

                //初始化运动
                mMove.SetFlySpeed(mfFlySpeed);
                mMove.SetFlyAccSpeed(mfFlyAccSpeed);
                mMove.SetMaxFlyTime(mfMaxFlyTime);
                mMove.StartMove(vCasterPos, vTargetPos);
            }
            else
            {
                //刻画
                if (mMove.TickMove(dwDeltaTime, vCasterPos, vTargetPos))
                {
                    // A true result from mMove.TickMove means the movement has arrived; otherwise
                    // the effect is placed at the new position and turned along the move
                    // direction.
                    HitTarget();
                }
                else
                {
                    SetTransform(mMove.GetPos(), mMove.GetMoveDir());
                }
            }
        }

        /// <summary>
        /// Ends the event and destroys the flying effect; TickMove also calls it when the caster or
        /// target can no longer be found.
        /// </summary>
        internal void HitTarget()
        {
            mState = MoveEventState.enumFinished;
            RemoveEffect();
        }

        /// <summary>
        /// A second call does nothing more, since mEffectParam is already null after the first.
        /// </summary>
        void RemoveEffect()
        {
            _HostEffect = null;
            if (mEffectParam != null)
            {
                mEffectParam.Destroy();
            }
            mEffectParam = null;
        }

        /// <summary>
        /// Returns null unless both IDs resolve to entities and bindpoint is not "default" on an
        /// actor that has a model. "RangeBJ" picks the hang point nearest the caster entity's
        /// position; any other name is looked up as a skeleton transform.
        /// </summary>
        public static Transform GetTransformByID(long id, long castid, string bindpoint)
        {
            Transform destTransform = null;
            if (id == 0 || castid == 0 || BelraVexRoot.Scene == null)
            {
                return destTransform;
            }
            UEEntity entity = BelraVexRoot.Scene.GetEntityByID(id);
            if (entity == null)
            {
                return destTransform;
            }
            UEEntity casteEntity = BelraVexRoot.Scene.GetEntityByID(castid);
            if (casteEntity == null)
            {
                return destTransform;
            }

            if (bindpoint != "default")
            {
                UEActorEntity actorEntity = entity as UEActorEntity;
                if (actorEntity == null || actorEntity.Model == null)
                {
                    return destTransform;
                }
                if (bindpoint == "RangeBJ")
                {
                    return actorEntity.Model.GetNearestBJHangPoint(casteEntity.Position);
                }
                else
                {
                    return actorEntity.Model.GetSkeletonTransform(bindpoint);
                }
            }

            return destTransform;
        }

        /// <summary>
        /// Returns false only for a zero ID, no scene, a missing entity, or a non-default bind
        /// point on an entity that is not an actor with a model. If the bind point's transform is
        /// not found it still returns true and leaves vPos unchanged.
        /// </summary>
        public static bool GetPositionByID(long id, ref Vector3 vPos, Vector3 movepos, string bindpoint = "default")
        {
            if (id == 0 || BelraVexRoot.Scene == null)
            {
                return false;
            }
            UEEntity entity = BelraVexRoot.Scene.GetEntityByID(id);
            if (entity == null)
            {
                return false;
            }

            if (bindpoint != "default")
            {
                //实体还没有创建起来
                UEActorEntity actorEntity = entity as UEActorEntity;
                if (actorEntity == null || actorEntity.Model == null)
                {
                    return false;
                }
                if (bindpoint == "RangeBJ")
                {
                    //range bind
                    Transform trans = actorEntity.Model.GetNearestBJHangPoint(movepos);
                    if (null != trans)
                    {
                        vPos = trans.position;
                    }
                }
                else
                {
                    Transform trans = actorEntity.Model.GetSkeletonTransform(bindpoint);
                    if (null != trans)
                    {
                        vPos = trans.position;
                    }
                }
            }
            else
            {
                vPos = entity.Position;
            }
            return true;
        }

        /// <summary>
        /// Does nothing before the effect spawns or after RemoveEffect has cleared it.
        /// </summary>
        internal void SetTransform(Vector3 pos, Vector3 rot)
        {
            if (_HostEffect != null)
            {
                _HostEffect.Position = pos;
                _HostEffect.Direction = rot;
            }
        }

        protected UEAttackActionComponent mParent;
        protected UEMoveMode mMode;
        protected UEAttackActionMoveBase mMove = null;
        protected Vector3 mCasterPos = Vector3.zero;
        protected Vector3 mTargetPos = Vector3.zero;
        protected string mEffectName = string.Empty;
        protected long mCasterID = 0;
        protected long mHostID = 0;
        protected long mTargetID = 0;
        protected float mdwDelayTime = 0.0f;
        /// <summary>
        /// Total delta fed to TickMove since construction or the last Clear.
        /// </summary>
        protected float mdwCurSpan = 0.0f;
        protected float mfFlySpeed = 0.0f;
        protected float mfFlyAccSpeed = 0.0f;
        protected float mfMaxFlyTime = 0.0f;
        protected MoveEventState mState;
        /// <summary>
        /// Optional; played once, against the host effect, when the effect spawns.
        /// </summary>
        public UESoundParam SoundParam = null;
        protected string mCasterBindPoint = string.Empty;
        protected string mTargetBindPoint = string.Empty;
        /// <summary>
        /// _HostEffect is the scene effect created from mEffectParam; both are set only between
        /// launch and RemoveEffect.
        /// </summary>
        protected UEEffect _HostEffect = null;
        protected EffectParam mEffectParam = null;
    }
}
