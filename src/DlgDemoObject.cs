/*
 * Base class for model previews inside a dialog. Init stores an entity and raises a wait flag. On
 * each Tick, once the subclass's IsObjectLoaded reports true, the model is placed under _parent,
 * shifted by mOffset, made visible and set up for drag rotation. On close, the entity is either
 * deleted from the scene or hidden and cached, depending on the flag given to Init. The base
 * IsObjectLoaded returns false, so only subclasses that override it ever finish loading.
 */
using UnityEngine;

public class DlgDemoObject : Dlg3DViewPort
{
    protected BelraVex.UEActorEntity mEntity;
    public GameObject _parent;
    /// <summary>
    /// Set by Init and cleared by Tick, so the placement steps run once per Init.
    /// </summary>
    protected bool mWaitForModelLoaded = false;
    protected Vector3 mOffset = Vector3.zero;
    public GameObject _rotateCollider;
    /// <summary>
    /// Chooses between deleting the entity and caching it when the dialog closes.
    /// </summary>
    protected bool mReleaseEntityOnClose = true;

    public void Init(BelraVex.UEActorEntity entity, bool releaseEntityOnClose = true)
    {
        mEntity = entity;
        mWaitForModelLoaded = true;
        mReleaseEntityOnClose = releaseEntityOnClose;
    }

    public override void OnClose()
    {
        if (mEntity != null)
        {
            if (mReleaseEntityOnClose)
            {
                Release();
            }
            else
            {
                mEntity.Visible = false;
                // Cached entities are detached from their parent; DlgDemoPlayer overrides this
                // step.
                OnCacheEntity();
            }
        }
        base.OnClose();
    }

    protected virtual void OnCacheEntity()
    {
        mEntity.Parent = null;
    }

    protected override void Tick()
    {
        base.Tick();

        if (mWaitForModelLoaded)
        {
            if (mEntity != null)
            {
                if (IsObjectLoaded())
                {
                    // The flag is cleared first, so this setup does not repeat on later ticks.
                    mWaitForModelLoaded = false;
                    UEMonoTools.SetChildIdentity(_parent, GetGameObject(), false);
                    // mOffset is added after the helper call, so it is relative to the position
                    // the helper leaves.
                    GetGameObject().transform.localPosition += mOffset;
                    mEntity.Visible = true;

                    SetRotateOnDrag();
                }
            }
        }
    }

    protected virtual GameObject GetGameObject()
    {
        if (mEntity != null)
        {
            return mEntity.GameObject;
        }
        return null;
    }

    public void SetOffset(Vector3 offset)
    {
        mOffset = offset;
    }

    protected virtual bool IsObjectLoaded()
    {
        return false;
    }

    public void SetRotateOnDrag()
    {
        UEMonoTools.RemoveComponentsInChildren<MeshCollider>(gameObject, false, true);
        if (_rotateCollider != null && _rotateCollider.GetComponent<BoxCollider>() == null)
        {
            // A missing BoxCollider is only logged; the spin component is still attached below.
            BelraVex.UELogMan.LogError("_rotateCollider.GetComponent<BoxCollider>() == null", BelraVex.LoggerFile.LF_DEFAULT);
        }
        if (_rotateCollider != null)
        {
            _rotateCollider.SetActive(true);
            var spin = UEMonoTools.GetOrAddComponent<SpinWithMouse>(_rotateCollider);
            // This runs after the model has loaded, so GetGameObject has an object here.
            spin.target = GetGameObject().transform;
        }
    }

    public override void ResetLayer()
    {
        base.ResetLayer();

        if (_rotateCollider != null)
        {
            DlgRoot.SetViewByCamera(_rotateCollider.gameObject, DlgCamLayer.UI_2D);
        }
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        // Every enable replays the subclass's default action.
        this.PlayDefaultAction();
    }

    protected virtual void PlayDefaultAction()
    {

    }

    public void SetScale(float scale)
    {
        // A zero scale is ignored. Example: 1.5 sets _parent's scale to (1.5, 1.5, 1.5).
        if (_parent != null && scale != 0)
        {
            _parent.transform.localScale = Vector3.one * scale;
        }
    }

    public void Release()
    {
        if (BelraVex.BelraVexRoot.Scene != null)
        {
            // The entity is deleted only when a scene exists; the mEntity reference itself is
            // kept.
            BelraVex.BelraVexRoot.Scene.DelEntity(mEntity);
        }
    }
}
