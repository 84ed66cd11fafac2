/*
 * Passes the link under the last camera hit on this label to the parent's RichTextProcessing,
 * which is cached after the first successful lookup; clicks are ignored when no processor exists.
 */
using UnityEngine;

public class RichTextClickEvent : MonoBehaviour
{
    private RichTextProcessing processing;

    public void OnClick()
    {
        UILabel label = GetComponent<UILabel>();
        string url = label.GetUrlAtPosition(UICamera.lastHit.point);
        if(processing == null)
        {
            processing = transform.parent.GetComponent<RichTextProcessing>();
        }

        if(processing == null)
        {
            return;
        }

        processing.ClickHyperLinks(url);
    }
}
