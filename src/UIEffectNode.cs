/*
 * Draws the renderers under this object at a fixed offset above the nearest parent UIPanel's
 * starting render queue. It configures a UIEffectRenderQueue for this and re-applies the queue
 * whenever the panel's queue moves. UIEffectSetting uses it when the setting's own UseDepth is
 * off.
 */
using UnityEngine;

/// <summary>
/// 此脚本和UIEffectSetting相同功能，不需要再用此脚本，但因为已有代码使用了此脚本，所以暂时先保留
/// </summary>
public class UIEffectNode : MonoBehaviour
{
    public bool UseDepth = true;
    public int Depth = 0;
    UIPanel mPanel;
    UIEffectRenderQueue mQueueSet;

    void Start()
    {
        if (UseDepth)
        {
            ResetRenderQueue(true);
        }
    }

    [ContextMenu("Execute")]
    public bool ResetRenderQueue(bool forceReset = false)
    {
        if (!UseDepth) return false;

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
            // For example, a panel starting at 3000 with Depth 0 gives queue 3000. If the panel
            // later moves to 3100, Update notices the difference and re-applies.
            mQueueSet.queue = mPanel.startingRenderQueue + Depth;
            return mQueueSet.ResetQueue(forceReset);
        }

        // Returns true when no parent panel is found, without touching any render queue.
        return true;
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
