using UnityEngine;
using BelraVex;

/// <summary>
/// Movement and traces against the scene: the terrain height field and the convex brushes of the
/// scene objects. Boxes are given by centre and extents. A move slides along what it hits (up to
/// MAX_CLIP_PLANES contacts a move), climbs steps up to StepHeight, and counts as standing on a
/// surface whose normal's y is at least the slope threshold.
/// </summary>
public static class UECollision
{
    private const int MAX_CLIP_PLANES = 4;
    private const float SKIN = 0.01f;
    private const float GROUND_PROBE = 0.05f;
    private const float ENV_HEIGHT_ABOVE = 1.0f;
    private const float ENV_HEIGHT_DEPTH = 1000.0f;
    private const float CAMERA_RADIUS = 0.2f;

    /// <summary>
    /// Logs each host move when set (debug command).
    /// </summary>
    public static bool MoveLog = false;

    /// <summary>
    /// Sweeps the box from Start by Delta against the terrain (the box bottom starts at TerStart)
    /// and the brushes. CheckFlag picks them (CKTRACE_TERRAIN, CKTRACE_SCENEOBJ; 0 is both).
    /// Fills Fraction, HitNormal, StartSolid and HitEnv with the nearest contact.
    /// </summary>
    public static bool CollideWithEnv(EnvTraceInfo info)
    {
        info.Fraction = 1.0f;
        info.HitNormal = Vector3.zero;
        info.StartSolid = false;
        info.HitEnv = HIT_ENVTYPE.HIT_NULL;

        uint check = info.CheckFlag == 0 ? CKTRACE.CKTRACE_SCENE : info.CheckFlag;
        UEScene scene = BelraVexRoot.Scene;
        if (scene == null)
        {
            return false;
        }

        bool hit = false;
        if ((check & CKTRACE.CKTRACE_SCENEOBJ) != 0 && scene.CollisioinMan != null)
        {
            BrushTraceInfo bt = new BrushTraceInfo();
            bt.Init(info.Start, info.Delta, info.Extent, info.ClsFlag, false);
            if (scene.CollisioinMan.BrushTrace(bt))
            {
                info.Fraction = bt.Fraction;
                info.HitNormal = bt.ClipPlane.Normal;
                info.StartSolid = bt.StartSolid;
                info.HitEnv = HIT_ENVTYPE.HIT_BRUSH;
                hit = true;
            }
        }

        if ((check & CKTRACE.CKTRACE_TERRAIN) != 0 && scene.Terrain != null)
        {
            float fraction;
            Vector3 normal;
            bool startSolid;
            if (TraceTerrain(scene, info.TerStart, info.Delta, out fraction, out normal, out startSolid) && fraction < info.Fraction)
            {
                info.Fraction = fraction;
                info.HitNormal = normal;
                info.StartSolid = startSolid;
                info.HitEnv = HIT_ENVTYPE.HIT_HMAP;
                hit = true;
            }
        }
        return hit;
    }

    /// <summary>
    /// Sweeps the box of the trace against the scene's brushes.
    /// </summary>
    public static bool AABBCollideWithBrush(BrushTraceInfo info)
    {
        UEScene scene = BelraVexRoot.Scene;
        if (scene == null || scene.CollisioinMan == null)
        {
            return false;
        }
        return scene.CollisioinMan.BrushTrace(info);
    }

    /// <summary>
    /// The host's move for one tick: horizontal speed along VelDirH, gravity on ClipVel.y,
    /// sliding, stepping and landing. Center is moved; ClipVel, ActualVel, MoveDist, TPNormal,
    /// Blocked, OnSurface and CanStay tell the result.
    /// </summary>
    public static void HostGroundMove(HostMoveCD cd)
    {
        cd.ResetCDInfo();
        float t = cd.TimeSec;
        Vector3 start = cd.Center;

        Vector3 dirH = cd.VelDirH;
        dirH.y = 0;
        if (dirH.sqrMagnitude > 0.000001f)
        {
            dirH.Normalize();
        }
        Vector3 vel = dirH * cd.Speed;
        vel.y = cd.ClipVel.y - cd.Gravity * t;

        bool blocked;
        Vector3 groundNormal;
        bool onSurface;
        Vector3 end = SlideStepMove(start, cd.Extents, vel * t, cd.StepHeight, cd.SlopeThresh, out blocked, out groundNormal, out onSurface);

        cd.Center = end;
        cd.Blocked = blocked;
        cd.OnSurface = onSurface;
        cd.CanStay = onSurface;
        cd.TPNormal = onSurface ? groundNormal : Vector3.zero;

        Vector3 moved = end - start;
        cd.MoveDist = moved.magnitude;
        cd.ActualVel = t > 0 ? moved / t : Vector3.zero;
        cd.ClipVel = vel;
        if (onSurface && cd.ClipVel.y < 0)
        {
            cd.ClipVel.y = 0;
        }

        if (MoveLog)
        {
            UELogMan.LogMsg("HostGroundMove " + start + " -> " + end + " blocked:" + blocked + " onSurface:" + onSurface, LoggerFile.LF_DEFAULT);
        }
    }

    /// <summary>
    /// Moves Start by accelerating Velocity toward WishDir * WishSpd (at most Accel a second),
    /// falling with Gravity down to MaxFallSpd, and sliding and stepping on the way; the result
    /// goes to End, AbsVelocity, Velocity and TPNormal.
    /// </summary>
    public static void FullGroundMove(MoveTraceInfo info)
    {
        float t = info.TimeSec;
        Vector3 vel = info.Velocity;

        Vector3 wish = info.WishDir;
        wish.y = 0;
        if (wish.sqrMagnitude > 0.000001f)
        {
            wish.Normalize();
        }
        Vector3 wishVel = wish * info.WishSpd;
        Vector3 velH = new Vector3(vel.x, 0, vel.z);
        Vector3 change = wishVel - velH;
        float maxChange = info.Accel * t;
        if (change.magnitude > maxChange && change.magnitude > 0)
        {
            change = change.normalized * maxChange;
        }
        velH += change;

        float velY = vel.y - info.Gravity * t;
        if (velY < info.MaxFallSpd)
        {
            velY = info.MaxFallSpd;
        }
        vel = new Vector3(velH.x, velY, velH.z);

        bool blocked;
        Vector3 groundNormal;
        bool onSurface;
        Vector3 end = SlideStepMove(info.Start, info.Extent, vel * t, info.StepHeight, info.Slope, out blocked, out groundNormal, out onSurface);

        info.End = end;
        info.AbsVelocity = t > 0 ? (end - info.Start) / t : Vector3.zero;
        if (onSurface && vel.y < 0)
        {
            vel.y = 0;
        }
        info.Velocity = vel;
        info.TPNormal = onSurface ? groundNormal : Vector3.zero;
    }

    /// <summary>
    /// Objects other than the host move straight along Dir at Velocity; with TraceGnd they are
    /// kept on the ground and Normal gets the ground's normal.
    /// </summary>
    public static void ObjectGroundMove(ObjectMoveCD cd)
    {
        cd.Pos += cd.Dir * cd.Velocity * cd.TimeSec;
        if (!cd.TraceGnd)
        {
            return;
        }
        Vector3 normal;
        cd.Pos.y = EnvHeight(cd.Pos, out normal);
        cd.Normal = normal;
    }

    /// <summary>
    /// Sweeps a box centred at pos straight to dest; on a hit dest becomes where it stops and
    /// normal the surface's normal.
    /// </summary>
    public static bool VertAABBTrace(Vector3 pos, Vector3 ext, ref Vector3 dest, ref Vector3 normal)
    {
        EnvTraceInfo info = BoxTrace(pos, ext, dest - pos);
        if (!CollideWithEnv(info))
        {
            return false;
        }
        dest = pos + (dest - pos) * info.Fraction;
        normal = info.HitNormal;
        return true;
    }

    /// <summary>
    /// Height of the first surface under pos (searched from a little above it).
    /// </summary>
    public static float VertRayTraceEnvHeight(Vector3 pos)
    {
        Vector3 normal;
        return EnvHeight(pos, out normal);
    }

    /// <summary>
    /// Keeps the camera out of walls: traces a small box from start by delta, and on a hit
    /// puts hitPoint where it stops and fraction to the free part of delta.
    /// </summary>
    public static bool CameraTrace(Vector3 start, Vector3 delta, ref Vector3 hitPoint, ref float fraction)
    {
        EnvTraceInfo info = BoxTrace(start, new Vector3(CAMERA_RADIUS, CAMERA_RADIUS, CAMERA_RADIUS), delta);
        if (!CollideWithEnv(info))
        {
            return false;
        }
        fraction = info.Fraction;
        hitPoint = start + delta * info.Fraction;
        return true;
    }

    /// <summary>
    /// The animated camera's offset from the character, pulled in to the first wall on the way.
    /// </summary>
    public static bool AnimCameraTrace(Vector3 start, Vector3 offset, ref Vector3 dest)
    {
        float fraction = 1.0f;
        Vector3 hitPoint = dest;
        if (!CameraTrace(start, offset, ref hitPoint, ref fraction))
        {
            return false;
        }
        dest = hitPoint;
        return true;
    }

    /// <summary>
    /// A pick ray of length dist through the world: the terrain and scene objects (hitEntity
    /// UERTHT_TERRAIN / UERTHT_SCENE_OBJECT) and the players, NPCs and matters in it; the nearest
    /// hit is kept. False if nothing is hit.
    /// </summary>
    public static bool RayTrace(Vector3 origin, Vector3 dir, float dist, out UETraceRt traceRt)
    {
        UERayTrace trace = new UERayTrace();
        trace.ray = new Ray(origin, dir);
        trace.traceDist = dist;
        traceRt = trace.traceRt;

        bool hit = false;
        UEScene scene = BelraVexRoot.Scene;
        if (scene != null)
        {
            hit |= scene.RayTraceSceneObj(trace);
        }
        UEWorld world = UEGlobal.GetCurWorld();
        if (world != null)
        {
            hit |= world.RayTrace(trace, (uint)RayTracePurpose.TRIGGER_MOUSE_CLICK);
        }
        return hit;
    }

    private static EnvTraceInfo BoxTrace(Vector3 center, Vector3 ext, Vector3 delta)
    {
        EnvTraceInfo info = new EnvTraceInfo();
        info.Start = center;
        info.Extent = ext;
        info.Delta = delta;
        info.TerStart = center;
        info.TerStart.y -= ext.y;
        return info;
    }

    /// <summary>
    /// One sweep of the box with the contact fraction backed off by SKIN, so the box ends just
    /// short of what it hit.
    /// </summary>
    private static float Sweep(Vector3 center, Vector3 ext, Vector3 delta, out Vector3 normal, out bool startSolid)
    {
        normal = Vector3.zero;
        startSolid = false;
        EnvTraceInfo info = BoxTrace(center, ext, delta);
        if (!CollideWithEnv(info))
        {
            return 1.0f;
        }
        normal = info.HitNormal;
        startSolid = info.StartSolid;
        float len = delta.magnitude;
        float f = info.Fraction;
        if (len > 0)
        {
            f = Mathf.Max(0.0f, f - SKIN / len);
        }
        return f;
    }

    private static Vector3 SlideMove(Vector3 start, Vector3 ext, Vector3 delta, float slope, out bool blocked, ref Vector3 groundNormal, ref bool onSurface)
    {
        blocked = false;
        Vector3 pos = start;
        Vector3 remain = delta;
        for (int i = 0; i < MAX_CLIP_PLANES && remain.sqrMagnitude > 0.0000001f; ++i)
        {
            Vector3 normal;
            bool startSolid;
            float f = Sweep(pos, ext, remain, out normal, out startSolid);
            pos += remain * f;
            if (f >= 1.0f)
            {
                break;
            }
            if (normal.y >= slope)
            {
                onSurface = true;
                groundNormal = normal;
            }
            else if (Mathf.Abs(normal.y) < slope)
            {
                blocked = true;
            }
            remain *= (1.0f - f);
            remain -= normal * Vector3.Dot(remain, normal);
            if (startSolid)
            {
                break;
            }
        }
        return pos;
    }

    private static Vector3 SlideStepMove(Vector3 start, Vector3 ext, Vector3 delta, float stepHeight, float slope, out bool blocked, out Vector3 groundNormal, out bool onSurface)
    {
        groundNormal = Vector3.up;
        onSurface = false;
        Vector3 end = SlideMove(start, ext, delta, slope, out blocked, ref groundNormal, ref onSurface);

        // Blocked by a wall: try the same move from StepHeight higher and settle back down.
        if (blocked && stepHeight > 0)
        {
            Vector3 upNormal;
            bool upSolid;
            Vector3 up = new Vector3(0, stepHeight, 0);
            float fu = Sweep(start, ext, up, out upNormal, out upSolid);
            Vector3 raised = start + up * fu;
            Vector3 flat = new Vector3(delta.x, 0, delta.z);
            bool stepBlocked;
            Vector3 stepNormal = Vector3.up;
            bool stepSurface = false;
            Vector3 stepEnd = SlideMove(raised, ext, flat, slope, out stepBlocked, ref stepNormal, ref stepSurface);
            Vector3 down = new Vector3(0, -(stepHeight * fu) + Mathf.Min(delta.y, 0), 0);
            Vector3 downNormal;
            bool downSolid;
            float fd = Sweep(stepEnd, ext, down, out downNormal, out downSolid);
            stepEnd += down * fd;

            Vector3 plain = end - start;
            Vector3 stepped = stepEnd - start;
            if (fd < 1.0f && downNormal.y >= slope && stepped.x * stepped.x + stepped.z * stepped.z > plain.x * plain.x + plain.z * plain.z)
            {
                end = stepEnd;
                blocked = stepBlocked;
                onSurface = true;
                groundNormal = downNormal;
            }
        }

        // Standing check just under the box.
        if (!onSurface)
        {
            Vector3 probeNormal;
            bool probeSolid;
            float fp = Sweep(end, ext, new Vector3(0, -GROUND_PROBE, 0), out probeNormal, out probeSolid);
            if (fp < 1.0f && probeNormal.y >= slope)
            {
                onSurface = true;
                groundNormal = probeNormal;
            }
        }
        return end;
    }

    private static float EnvHeight(Vector3 pos, out Vector3 normal)
    {
        normal = Vector3.up;
        Vector3 start = pos + Vector3.up * ENV_HEIGHT_ABOVE;
        Vector3 delta = Vector3.down * ENV_HEIGHT_DEPTH;
        EnvTraceInfo info = BoxTrace(start, Vector3.zero, delta);
        if (CollideWithEnv(info))
        {
            normal = info.HitNormal;
            return start.y + delta.y * info.Fraction;
        }
        UEScene scene = BelraVexRoot.Scene;
        if (scene != null)
        {
            return scene.GetGroundHeight(pos, out normal);
        }
        return pos.y;
    }

    /// <summary>
    /// The point p moving by delta against the terrain height field. A start under the surface
    /// is a hit at 0 with StartSolid.
    /// </summary>
    private static bool TraceTerrain(UEScene scene, Vector3 p, Vector3 delta, out float fraction, out Vector3 normal, out bool startSolid)
    {
        fraction = 1.0f;
        normal = Vector3.up;
        startSolid = false;

        UETerrain terrain = scene.Terrain;
        if (!terrain.IsTerrainPosValid(p.x, p.z))
        {
            return false;
        }
        Vector3 startNormal;
        float h0 = terrain.GetPosHeight(p, out startNormal);
        if (p.y < h0 - SKIN)
        {
            fraction = 0.0f;
            normal = startNormal;
            startSolid = true;
            return true;
        }

        UERayTrace trace = new UERayTrace();
        if (!terrain.RayTraceTerrain(p, delta, 1.0f, ref trace))
        {
            return false;
        }
        float len = delta.magnitude;
        fraction = len > 0 ? Mathf.Clamp01(trace.traceRt.hitDist / len) : 0.0f;
        normal = trace.traceRt.hitNormal;
        return true;
    }
}
