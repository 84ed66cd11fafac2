/*
 * Moves an attached object around a target entity with a timed state machine and writes the result
 * back through UEModelAttach each tick. IDLE and CHASE steer toward Parent.GetSurroundTargetPos().
 * After a random idle wait the state switches to the value cast from a random 2 to 7; the trick
 * states orbit the target for up to 5000 ms and then turn to CHASE. TickSurroundFollow picks the
 * destination by state, CalocPosByState adjusts speed, position and state from the distance, and
 * the blended heading and new position are then applied. Reset comes before Begin, since Reset
 * clears InUse and TargetEntity and Begin sets no start position.
 */
namespace BelraVex
{
    using UnityEngine;
    using System;
    public class UESurroundMoveInfo
    {
        public SURROUNDSTATE CurState;
        public Vector3 CurPos = Vector3.zero;
        public Vector3 CurDir = Vector3.forward;
        public uint StateCnt;
        public uint IdleAllowCnt;
        public float Speed;
        /// <summary>
        /// Orbit offset rotated about the up axis, giving a radius of 1.5 around the point OFFSET_Y
        /// above the target.
        /// </summary>
        public readonly Vector3 ROTATE_VECTOR = new Vector3(-1.5f, 0f, 0f);
        public const float OFFSET_Y = 2.4f;
        /// <summary>
        /// Speed grows by Acceleration per second up to SpeedMax, so from 0 to 20 takes about 1.33
        /// s.
        /// </summary>
        public float SpeedMax = 20f;
        public float Acceleration = 15f;
        public UESurroundMoveInfo(UEModelAttach attach)
        {
            Parent = attach;
        }
        protected UEModelAttach Parent
        {
            get;
            set;
        }
        public bool InUse
        {
            get;
            set;
        }
        public UEEntity TargetEntity
        {
            get;
            set;
        }
        public void Begin(UEEntity target)
        {
            InUse = true;
            TargetEntity = target;
        }
        public void Reset()
        {
            CurState = SURROUNDSTATE.IDLE;
            CurPos = Parent.GetAttachPos();
            CurDir = Vector3.forward;
            StateCnt = 0;
            // Random.Range with ints excludes the upper bound, so the idle wait is 1000 to 1999
            // ms.
            IdleAllowCnt = (uint)(1000 + UnityEngine.Random.Range(0, 1000));
            Speed = 0;
            InUse = false;
            TargetEntity = null;
        }

        public void TickSurroundFollow(float deltime)
        {
            if (!InUse || null == TargetEntity)
            {
                return;
            }

            Vector3 destpos = Parent.GetSurroundTargetPos();
            float radian = deltime;
            // StateCnt counts milliseconds; the cast truncates, so a 16.7 ms frame adds 16.
            StateCnt += (uint)(deltime * 1000);
            if (CurState == SURROUNDSTATE.IDLE)
            {
                if(StateCnt > this.IdleAllowCnt)
                {
                    // Random.Range(0, 6) returns 0 to 5, so the new state value is 2 to 7.
                    CurState = (SURROUNDSTATE)((UnityEngine.Random.Range(0, 6)) + 2);
                    StateCnt = 0;
                }
            }
            else if (CurState >= SURROUNDSTATE.TRICK1 && CurState <= SURROUNDSTATE.TRICK6)
            {
                if (StateCnt > 5000)
                {
                    CurState = SURROUNDSTATE.CHASE;
                    StateCnt = 0;
                }
                else
                {
                    // The orbit angle grows 0.002 rad per ms, about one turn per 3142 ms, and
                    // actycnt 0.0005 units per ms, reaching 2.5 at the 5000 ms limit.
                    float degree = UEMathUtil.RadianToDegree(StateCnt * 0.002f);
                    float actycnt = StateCnt * 0.0005f;
                    // Height above the target goes from -0.2 to 2.3 over the trick here; TRICK2
                    // falls from 2.4 to -0.1, TRICK3 stays at 0.9, and TRICK4 to TRICK6 repeat
                    // these three paths.
                    if (CurState == SURROUNDSTATE.TRICK1)
                    {
                        destpos = TargetEntity.Position;
                        destpos.y += OFFSET_Y;
                        destpos += Quaternion.AngleAxis(degree, Vector3.up) * ROTATE_VECTOR;
                        destpos.y += actycnt - 2.6f;
                    }
                    else if (CurState == SURROUNDSTATE.TRICK2)
                    {
                        destpos = TargetEntity.Position;
                        destpos.y += OFFSET_Y;
                        destpos += Quaternion.AngleAxis(degree, Vector3.up) * ROTATE_VECTOR;
                        destpos.y -= actycnt;
                    }
                    else if (CurState == SURROUNDSTATE.TRICK3)
                    {
                        destpos = TargetEntity.Position;
                        destpos.y += OFFSET_Y;
                        destpos += Quaternion.AngleAxis(degree, Vector3.up) * ROTATE_VECTOR;
                        destpos.y -= 1.5f;
                    }
                    if (CurState == SURROUNDSTATE.TRICK4)
                    {
                        destpos = TargetEntity.Position;
                        destpos.y += OFFSET_Y;
                        destpos += Quaternion.AngleAxis(degree, Vector3.up) * ROTATE_VECTOR;
                        destpos.y += actycnt - 2.6f;
                    }
                    else if (CurState == SURROUNDSTATE.TRICK5)
                    {
                        destpos = TargetEntity.Position;
                        destpos.y += OFFSET_Y;
                        destpos += Quaternion.AngleAxis(degree, Vector3.up) * ROTATE_VECTOR;
                        destpos.y -= actycnt;
                    }
                    else if (CurState == SURROUNDSTATE.TRICK6)
                    {
                        destpos = TargetEntity.Position;
                        destpos.y += OFFSET_Y;
                        destpos += Quaternion.AngleAxis(degree, Vector3.up) * ROTATE_VECTOR;
                        destpos.y -= 1.5f;
                    }
                }
            }
            
            Vector3 destdir = destpos - CurPos;
            // The returned value is used as the distance to the destination.
            float dist = UEMathUtil.Normalize(ref destdir);

            CalocPosByState(dist, deltime, destpos, ref destdir);
            // Steering weight grows with distance: 0.5 at dist 4 and 0.1 at 0, so far destinations
            // turn the heading faster.
            CurDir = CurDir + destdir * (dist + 1) * 0.1f;
            CurDir.Normalize();

            CurPos += Speed * deltime * CurDir;
            if (InUse)
            {
                Parent.SetAttachPos(CurPos);
                Parent.SetAttachDir(CurDir);
            }
        }



        /// <summary>
        /// Picks the speed from distance bands and may snap the position or change state; when the
        /// object settles, destdir is replaced by the target's facing, so the heading turns toward
        /// it.
        /// </summary>
        void CalocPosByState(float dist, float delsec, Vector3 targetpos, ref Vector3 destdir)
        {
            if(CurState == SURROUNDSTATE.CHASE || CurState == SURROUNDSTATE.IDLE)
            {
                // More than 15 units away, the object jumps to 10 units short of the destination
                // along the line to it and stops.
                if (dist > 15)
                {
                    CurPos = targetpos - destdir * 10;
                    Speed = 0;
                }
                else if (dist > 3)
                {
                    if (Speed < this.SpeedMax)
                    {
                        Speed += delsec * Acceleration;
                    }
                    UEMathUtil.ClampFloor<float>(ref Speed, dist);
                }
                else if (dist > 0.3f || Speed > 0.5f)
                {
                    if (Speed > 0)
                    {
                        Speed -= delsec * Acceleration;
                    }
                    UEMathUtil.ClampFloor<float>(ref Speed, dist);
                }
                else if (dist > 0.005f)
                {
                    Speed = 0;
                    CurPos += destdir * 0.3f * delsec;
                    destdir = TargetEntity.Direction;
                    if (CurState != SURROUNDSTATE.IDLE)
                    {
                        CurState = SURROUNDSTATE.IDLE;
                        StateCnt = 0;
                        IdleAllowCnt = (uint)(1000 + UnityEngine.Random.Range(0, 1000));
                    }
                }
            }
            else if (CurState >= SURROUNDSTATE.TRICK1 && CurState <= SURROUNDSTATE.TRICK6)
            {
                // Falling more than 4 units behind the orbit point turns a trick into a chase;
                // reaching the point ends it in IDLE with a new wait.
                if (dist > 4)
                {
                    CurState = SURROUNDSTATE.CHASE;
                    StateCnt = 0;
                }
                else if (dist > 0.5f)
                {
                    UEMathUtil.ClampFloor<float>(ref Speed, dist);
                }
                else if (dist > 0.3f)
                {
                    if (Speed > 0)
                    {
                        Speed -= delsec * Acceleration;
                    }
                    UEMathUtil.ClampFloor<float>(ref Speed, dist);
                }
                else if (dist > 0.005f)
                {
                    Speed = 0;
                    CurPos += destdir * 0.3f * delsec;
                    destdir = TargetEntity.Direction;
                    CurState = SURROUNDSTATE.IDLE;
                    StateCnt = 0;
                    IdleAllowCnt = (uint)(1000 + UnityEngine.Random.Range(0, 1000));
                }
            }
        }
    }
}
