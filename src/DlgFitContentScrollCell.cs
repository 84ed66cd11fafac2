using UnityEngine;

/// <summary>
/// Scroll cell whose size is that of its content (e.g. a chat line), measured from the widgets
/// shown in it; DlgFitContentScrollView lays such cells one after another.
/// </summary>
public class DlgFitContentScrollCell : DlgScrollCell
{
    /// <summary>
    /// Size of the active widgets under the cell, in the cell's space; zero when none shows.
    /// </summary>
    public Vector2 GetContentSize()
    {
        UIWidget[] widgets = UEMonoTools.GetComponentsInChildren<UIWidget>(gameObject, false, true);
        if (widgets == null || widgets.Length == 0)
        {
            return Vector2.zero;
        }

        bool found = false;
        Vector2 min = Vector2.zero;
        Vector2 max = Vector2.zero;
        for (int i = 0; i < widgets.Length; i++)
        {
            if (widgets[i] == null || !widgets[i].enabled)
            {
                continue;
            }
            Vector3[] corners = widgets[i].worldCorners;
            if (corners == null)
            {
                continue;
            }
            for (int c = 0; c < corners.Length; c++)
            {
                Vector3 p = transform.InverseTransformPoint(corners[c]);
                if (!found)
                {
                    min = p;
                    max = p;
                    found = true;
                }
                else
                {
                    min = Vector2.Min(min, p);
                    max = Vector2.Max(max, p);
                }
            }
        }
        return found ? max - min : Vector2.zero;
    }
}
