/*
 * Springs the enclosing UIScrollView so that a given child lands on a given world position, and
 * finds the child nearest a world point once drag momentum is taken into account. The scroll view
 * is looked up lazily from the parents and cached. CenterOn starts a SpringPanel with
 * springStrength and passes it onFinished, which is how DlgScrollView learns that centering has
 * finished.
 */
using UnityEngine;

public class UICenterOnPosition : MonoBehaviour
{
    public float nextPageThreshold = 0f;
    public SpringPanel.OnFinished onFinished = null;
    private UIScrollView mScrollView;
    private GameObject mCenteredObject;
    public float springStrength = 8f;
    public GameObject centeredObject { get { return mCenteredObject; } }


    void OnValidate()
    {
        nextPageThreshold = Mathf.Abs(nextPageThreshold);
    }

    /// <summary>
    /// Center the scroll view so that the target lands on the specified world position.
    /// </summary>
    public void CenterOn(Transform target, Vector3 worldPosition)
    {
        // The component is turned back on each time it is asked to centre.
        enabled = true;

        if (mScrollView == null)
        {
            mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        }
        if (mScrollView == null)
        {
            Debug.LogError("mScrollView == null");
        }
        if (target != null && mScrollView != null && mScrollView.panel != null)
        {
            Transform panelTrans = mScrollView.panel.cachedTransform;
            mCenteredObject = target.gameObject;
            // Both points are converted into panel space before the panel is moved by their
            // difference. For example, a target at x 300 and a destination at x 100 give an offset
            // of 200, so the panel springs 200 to the left.
            Vector3 pos0 = panelTrans.InverseTransformPoint(target.position);
            Vector3 pos1 = panelTrans.InverseTransformPoint(worldPosition);
            Vector3 offset = pos0 - pos1;

            // Spring the panel to this calculated position
            if (!mScrollView.canMoveHorizontally) offset.x = 0f;
            // Axes the scroll view cannot move along keep their place.
            if (!mScrollView.canMoveVertically) offset.y = 0f;
            offset.z = 0f;

            SpringPanel spring = SpringPanel.Begin(mScrollView.panel.cachedGameObject, panelTrans.localPosition - offset, springStrength);
            spring.onFinished = onFinished;
        }
        else 
        {
            mCenteredObject = null;
        }
    }

    public int GetClosestToPos(Vector3 panelWorldCenter)
    {
        Transform thisTrans = transform;

        if (mScrollView == null)
        {
            mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        }
        if (mScrollView == null)
        {
            Debug.LogError("mScrollView == null");
            return -1;
        }
        if (mScrollView.panel == null)
        {           
            return -1;
        }
        // The search point is shifted by a fraction of the current momentum, which estimates where
        // the content is heading. The momentum is then cleared so it stops adding drift.
        Vector3 center = panelWorldCenter - mScrollView.currentMomentum * (mScrollView.momentumAmount * 0.1f);
        mScrollView.currentMomentum = Vector3.zero;

        float min = float.MaxValue;
        Transform closest = null;
        // With no children the loop never runs and 0 is returned.
        int index = 0;
        // Determine the closest child
        for (int i = 0, imax = thisTrans.childCount; i < imax; ++i)
        {
            // Every child is counted, active or not, and the result is its sibling index.
            Transform t = thisTrans.GetChild(i);
            float sqrDist = Vector3.SqrMagnitude(t.position - center);

            // The comparison is strict, so when two children are equally close the earlier one
            // wins.
            if (sqrDist < min)
            {
                min = sqrDist;
                closest = t;
                index = i;
            }
        }

        return index;
    }

    void OnDestroy()
    {
        onFinished = null;
    }
}
