/*
 * Sets the render queue on the materials of this object's renderer, or with includeChildren on
 * every child renderer. The child renderer list is cached and rebuilt only when forced, empty, or
 * holding a destroyed entry. Renderer.materials returns per-renderer material instances, so each
 * one accessed is kept in mMaterials for OnDestroy to destroy.
 */
using UnityEngine;
using System.Collections.Generic;

// 主要用于设置特效的RenderQueue
// 将Renderer和Particle共有的渲染队列属性写到一起，否则
// 脚本里的Renderer类型变量无法取到粒子系统的Renderer，导致无法设置
// 粒子系统的RenderQueue

public class UIEffectRenderQueue : MonoBehaviour
{
    public bool ResetOnStart = true;
    public bool includeChildren = false;

    /// <summary>
    /// Only materials already at or above this queue are changed. For example, with queue 3005 a
    /// material at 2450 keeps its queue and one at 3000 becomes 3005.
    /// </summary>
    public const int TRANSPARENT_RENDER_QUEUE_MIN = 3000;

    public int queue = 2000;
    Renderer[] mChildRenderers;

    List<Material> mMaterials = new List<Material>();

    void Start()
    {
        if (ResetOnStart)
        {
            ResetQueue(true);
        }
    }

    public bool Changed()
    {
        bool bChanged = false;

        // A null or empty cache counts as changed, so the first ResetQueue always looks up the
        // renderers.
        if (mChildRenderers == null || mChildRenderers.Length == 0)
        {
            bChanged = true;
        }
        else
        {
            for (int i = 0; i < mChildRenderers.Length; ++i)
            {
                if (mChildRenderers[i] == null)
                {
                    bChanged = true;

                    break;
                }
            }
        }

        return bChanged;
    }

    [ContextMenu("Execute")]
    public bool ResetQueue(bool forceReset = false)
    {
        // With includeChildren and no renderers found, the method returns false and changes
        // nothing.
        if (includeChildren)
        {
            if (forceReset || Changed())
            {
                mChildRenderers = gameObject.GetComponentsInChildren<Renderer>();
            }

            if (mChildRenderers != null && mChildRenderers.Length > 0)
            {
                int nLen = mChildRenderers.Length;

                for (int r = 0; r < nLen; ++r)
                {
                    Renderer childRender = mChildRenderers[r];

                    if (childRender != null)
                    {
                        Material[] mats = childRender.materials;
                        int nMats = mats.Length;

                        for (int m = 0; m < nMats; ++m)
                        {
                            mMaterials.Add(mats[m]);
                        }

                        SetRenderQueue(mats, queue);
                    }
                }
            }
            else return false;
        }
        else if (null != gameObject.GetComponent<Renderer>())
        {
            Material[] mats = this.GetComponent<Renderer>().materials;
            int nMats = mats.Length;

            for (int m = 0; m < nMats; ++m)
            {
                mMaterials.Add(mats[m]);
            }

            SetRenderQueue(mats, queue);
        }

        return true;
    }

    private void SetRenderQueue(Material[] matArray, int queue)
    {
        if (matArray == null) return;

        int nMat = matArray.Length;

        for (int r = 0; r < nMat; ++r)
        {
            if (null != matArray[r])
            {
                if (matArray[r].renderQueue >= TRANSPARENT_RENDER_QUEUE_MIN)
                {
                    matArray[r].renderQueue = queue;
                }
            }
        }
    }

    void OnDestroy()
    {
        // Destroys the material instances gathered by every ResetQueue call.
        mChildRenderers = null;

        if (mMaterials != null)
        {
            for (int m = 0; m < mMaterials.Count; ++m)
            {
                if (mMaterials[m] != null)
                {
                    UnityEngine.Object.Destroy(mMaterials[m]);
                    mMaterials[m] = null;
                }
            }

            mMaterials = null;
        }
    }
}
