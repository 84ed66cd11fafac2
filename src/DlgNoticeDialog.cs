/*
 * Shows a parsed text notice in one of two layouts. ShowDialog activates the old root and its
 * label, and ShowDialogNew activates the new root and its label, so exactly one root is active.
 * SetInvisible(true) shows the panel and plays its tweens; false closes the panel rather than only
 * hiding it.
 */
using UnityEngine;

public class DlgNoticeDialog : DlgPanel {
    public UILabel content;
    public UIPlayTween onShowAni;
    
    // 旧模式部件
    public GameObject  RootOld;
    
    // 新模式部件
    public GameObject  RootNew;
    public UILabel     contentNewLabel;


    public void ShowDialog(string text)
    {
        RootOld.SetActive(true);
        RootNew.SetActive(false);
        
        content.text = UIUtility.ParseText(text);
    }
    public void ShowDialogNew(string text)
    {
        RootOld.SetActive(false);
        RootNew.SetActive(true);

        contentNewLabel.text = UIUtility.ParseText(text);
    }
    public void SetInvisible(bool isVisible)
    {
        if (isVisible != IsShow())
        {
            if (isVisible)
            {
                Show(isVisible);
            }
            else
            {
                Close();
            }

            if (isVisible)
            {
                UEUITools.PlayTween(this, -2, true, null, false);
                onShowAni.Play(true, false);
            }
        }
    }

}
