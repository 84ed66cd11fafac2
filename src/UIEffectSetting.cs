/*
 * Attached to each effect instance by UIEffect.Create. Init stores the resource name and either
 * sets the effect's render queue Depth above the parent UIPanel or, with UseDepth off, hands off
 * to a UIEffectNode on the direct parent. On destruction it asks UIManager to release the resource
 * by name, and with AutoDestroy it destroys its GameObject after Time seconds.
 */
using UnityEngine;

/// <summary>
/// 处理特效层级
/// </summary>
public class UIEffectSetting : MonoBehaviour
{
    public bool AutoDestroy = false;
    public float Time = 1.0f;
    public bool UseDepth = true;
    public int Depth = 5;

    string mResName;
    UIPanel mPanel;
    UIEffectRenderQueue mQueueSet;
    UIEffectNode mEffectNode;

    void Start()
    {
        if (AutoDestroy)
        {
            Destroy(gameObject, Time);
        }
    }

    void OnDestroy()
    {
        // Effects that were never given a name through Init release nothing.
        if (!string.IsNullOrEmpty(mResName))
        {
            UIManager.Instance.ReleaseEffect(mResName);
        }
    }

    public void Init(string resName)
    {
        mResName = resName;

        if (UseDepth)
        {
            ResetRenderQueue(true);
        }
        else
        {
            // With no parent, or no UIEffectNode on the parent, the effect's render queue is left
            // as it is.
            if (transform.parent != null)
            {
                if (mEffectNode == null)
                {
                    mEffectNode = transform.parent.GetComponent<UIEffectNode>();
                }

                if (mEffectNode != null)
                {
                    mEffectNode.ResetRenderQueue(true);
                }
            }
        }
    }

    [ContextMenu("Execute")]
    void ResetRenderQueue(bool forceReset = false)
    {
        if (mPanel == null)
        {
            mPanel = UEMonoTools.FindInParents<UIPanel>(gameObject, false);
        }

        if (mQueueSet == null)
        {
            mQueueSet = UEMonoTools.GetOrAddComponent<UIEffectRenderQueue>(gameObject);
        }

        if (mPanel != null && mQueueSet != null)
        {
            mQueueSet.ResetOnStart = false;
            mQueueSet.includeChildren = true;
            // For example, the default Depth 5 over a panel starting at 3000 gives queue 3005.
            // Update re-applies the queue when the panel's starting queue changes.
            mQueueSet.queue = mPanel.startingRenderQueue + Depth;
            mQueueSet.ResetQueue(forceReset);
        }
    }

    void Update()
    {
        if (UseDepth && mPanel != null && mQueueSet != null)
        {
            if (mQueueSet.queue != mPanel.startingRenderQueue + Depth)
            {
                ResetRenderQueue();
            }
        }
    }

    public void Show(bool isShow)
    {
        if (gameObject != null)
        {
            gameObject.SetActive(isShow);
        }
    }
}
