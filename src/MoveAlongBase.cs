/*
 * Base component that moves a target transform each frame while moving is on. Start sets the
 * target to this object's transform if none is set, calls Reset so subclasses can place it at the
 * start, and then starts moving when MoveOnStart is true. Update passes the frame time to the
 * subclass's ApplyDelta. The position and rotation accessors read and write in local or world
 * space depending on IsLocal.
 */
using UnityEngine;

public abstract class MoveAlongBase : MonoBehaviour
{
    public float Speed = 1f;

    public bool IsLocal = true;

    public bool MoveOnStart = true;

    protected Transform mTarget;

    protected bool mIsMoving = false;

    protected MoveAlongBase()
    {
    }

    protected virtual void Start()
    {
        if (mTarget == null)
        {
            mTarget = transform;
        }

        // Reset runs before StartMove so the target is already at its start position when motion
        // begins.
        Reset();

        if (MoveOnStart)
        {
            StartMove();
        }
    }

    protected virtual void Update()
    {
        if (mIsMoving)
        {
            // Passes seconds since the last frame. Subclasses scale this by GetSpeed.
            ApplyDelta(Time.deltaTime);
        }
    }

    public virtual void StartMove()
    {
        mIsMoving = true;
    }

    public void StopMove()
    {
        mIsMoving = false;
    }

    public virtual void Reset()
    {

    }

    public Vector3 GetPosition()
    {
        if (IsLocal)
        {
            return mTarget.transform.localPosition;
        }
        else
        {
            return mTarget.transform.position;
        }
    }
    public void SetPosition(Vector3 pos)
    {
        if (IsLocal)
        {
            mTarget.transform.localPosition = pos;
        }
        else
        {
            mTarget.transform.position = pos;
        }
    }

    public Quaternion GetRotation()
    {
        if (IsLocal)
        {
            return mTarget.transform.localRotation;
        }
        else
        {
            return mTarget.transform.rotation;
        }
    }
    public void SetRotation(Quaternion rot)
    {
        if (IsLocal)
        {
            mTarget.transform.localRotation = rot;
        }
        else
        {
            mTarget.transform.rotation = rot;
        }
    }

    public virtual float GetSpeed()
    {
        return Speed;
    }


    protected abstract void ApplyDelta(float delta);

    public void Show(bool isShow)
    {
        if (gameObject != null)
        {
            gameObject.SetActive(isShow);
        }
    }
}
