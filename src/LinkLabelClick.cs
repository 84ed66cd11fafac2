/*
 * On click, looks for a link under the last touch point in the enabled labels on Target and its
 * children, and reports it through the callback given to Init.
 */
using UnityEngine;

public class LinkLabelClick : MonoBehaviour
{
    public GameObject Target;

    public delegate void LinkLabelClickDelegate(string url);

    private LinkLabelClickDelegate mCallback;

    public void Init(LinkLabelClickDelegate callback)
    {
        mCallback = callback;
    }

    void OnClick()
    {
        UILabel[] labels = Target.GetComponentsInChildren<UILabel>();
        if (labels != null)
        {
            for (int index = 0; index < labels.Length; index++)
            {
                if (labels[index].enabled)
                {
                    string url = labels[index].GetUrlAtPosition(UICamera.lastWorldPosition);
                    if (!string.IsNullOrEmpty(url) && mCallback != null)
                    {
                        mCallback(url);
                        // Only the first label that yields a URL is reported.
                        return;  
                    }    
                }
            }
        }
        
        // Reports null when no label gave a URL, so the callback also hears clicks outside links.
        if (mCallback != null)
        {
            mCallback(null);   
        }
    }
}
