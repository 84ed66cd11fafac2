/*
 * Moves the target along a closed loop of Vertexes. Each frame it steps toward the next vertex.
 * Once it passes that vertex it snaps onto it and starts the next segment, and after the last
 * vertex it wraps back to the first.
 */
using System;
using BelraVex;
using UnityEngine;

public class MoveAlongPolygon : MoveAlongBase
{
    /// <summary>
    /// In local space the speed is multiplied by this value, so a speed of 1 moves 350 local units
    /// per second.
    /// </summary>
    private const float LOCAL_SPEED_RATIO = 350f;

    public Vector3[] Vertexes;
    private int mIndex = 0;

    public MoveAlongPolygon()
    {
    }

    protected override void Start()
    {
        base.Start();

        mIndex = 0;
    }

    public void InitVertexes(Vector3[] vertexes)
    {
        // Copies the array, so later changes to the caller's array do not alter the path.
        Vertexes = new Vector3[vertexes.Length];
        for (int i = 0; i < Vertexes.Length; i++)
        {
            Vertexes[i] = vertexes[i];
        }
    }

    public override void Reset()
    {
        base.Reset();

        mIndex = 0;
        if (Vertexes != null && Vertexes.Length > 0)
        {
            SetPosition(Vertexes[0]);
        }
    }

    protected override void ApplyDelta(float delta)
    {
        if (Vertexes == null || Vertexes.Length <= 0)
        {
            return;
        }

        Vector3 moveDir = GetMoveDir() * delta * GetSpeed();        
        SetPosition(GetPosition() + moveDir);

        // The target has passed the vertex when its squared distance from the segment start
        // exceeds the segment's squared length. For example, on a 10 unit segment, 10.5 units in
        // snaps it to the vertex. Any overshoot is discarded.
        if (Vector3.SqrMagnitude(GetPosition() - GetStartPos()) > Vector3.SqrMagnitude(GetDestPos() - GetStartPos()))
        {
            SetPosition(GetDestPos());
            mIndex = GetNextIndex();
        }
    }

    private Vector3 GetMoveDir()
    {
        // With a single vertex the start and end are the same point. Normalize then returns zero,
        // so the target stays still.
        return Vector3.Normalize(GetDestPos() - GetStartPos());
    }
    private Vector3 GetStartPos()
    {
        if (mIndex >= 0 && mIndex < Vertexes.Length)
        {
            return Vertexes[mIndex];
        }
        else
        {
            return Vector3.zero;
        }
    }
    private Vector3 GetDestPos()
    {
        if (GetNextIndex() >= 0)
        {
            return Vertexes[GetNextIndex()];
        }
        else
        {
            return Vector3.zero;
        }
    }
    private int GetNextIndex()
    {
        if (Vertexes == null || Vertexes.Length <= 0)
        {
            return -1;
        }

        // The modulo closes the loop. For example, with 4 vertexes the index after 3 is 0.
        return (mIndex + 1) % Vertexes.Length;
    }

    public override float GetSpeed()
    {
        if (IsLocal)
        {
            return Speed * LOCAL_SPEED_RATIO;
        }
        else
        {
            return Speed;
        }
    }

    public override void StartMove()
    {
        // The move is refused and logged when no vertexes are set, so mIsMoving stays false.
        if (Vertexes == null || Vertexes.Length <= 0)
        {
            UELogMan.LogError("Vertexes == null || Vertexes.Length <= 0", LoggerFile.LF_DEFAULT);
            return;
        }

        base.StartMove();
    }
}
