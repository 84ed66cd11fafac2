/*
 * Keeps the what's-new entries for display. Init copies each isshow entry into a full list, and
 * those currently in their time window into a display list. NewsReAssignment rebuilds the display
 * list from the full list, and the title and index getters read only the display list. Init must
 * run before Release, NewsReAssignment or DoesAllNewsDisplay, which use the list it creates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UELatestGame
{
	List<UIDataWhatsNew> mLstUIDataWhatsNew;
	List<UIDataWhatsNew> mLstDisplayWhatsNew = new List<UIDataWhatsNew>();

	public bool Init()
	{
		mLstUIDataWhatsNew = new List<UIDataWhatsNew>();
		List<UIDataWhatsNew> lstTemp = UIDataUtil.GetLstWhatsNew();
        if (lstTemp != null)
        {
            for (int i = 0; i < lstTemp.Count; i++)
            {
                //只要文字显示来显示，图片一起来显示
                if (lstTemp[i].isshow)
                {
                    mLstUIDataWhatsNew.Add(lstTemp[i]);

                    if (lstTemp[i].DoesCurrentTimeDisplay())
                        mLstDisplayWhatsNew.Add(lstTemp[i]);
                }
            }
        }
		return true;
	}
	
	public void Release()
	{
		mLstUIDataWhatsNew.Clear();
        mLstDisplayWhatsNew.Clear();
	}

	public void NewsReAssignment()
	{
		if(mLstDisplayWhatsNew == null || mLstDisplayWhatsNew.Count == 0)
			return;
		mLstDisplayWhatsNew.Clear();
		
		// Walks the full list from its end, so the rebuilt display list holds entries in the
		// reverse of Init's order, and index lookups shift accordingly.
		for (int i = mLstUIDataWhatsNew.Count - 1; i >= 0; i--)
		{
			if (!mLstUIDataWhatsNew[i].DoesCurrentTimeDisplay())
			{
				RemoveNews(mLstUIDataWhatsNew[i]);
				continue;
			}
			
			mLstDisplayWhatsNew.Add(mLstUIDataWhatsNew[i]);			
		}
	}
	
	private void RemoveNews(UIDataWhatsNew news)
	{
		if(mLstDisplayWhatsNew.Contains(news))
			mLstDisplayWhatsNew.Remove(news);
	}

	/// <summary>
	/// Returns true as soon as any stored entry is in its time window, whatever the display list
	/// holds.
	/// </summary>
	public bool DoesAllNewsDisplay()
	{
		bool isDisplay = false;
		for (int i = 0; i < mLstUIDataWhatsNew.Count; i++)
		{
			if(mLstUIDataWhatsNew[i].DoesCurrentTimeDisplay())
			{
				isDisplay = true;
				break;
			}
		}
		return isDisplay;
	}

	public string[] GetTitleNames()
	{
		string[] strs = new string[mLstDisplayWhatsNew.Count]; 

        for (int i = 0; i < mLstDisplayWhatsNew.Count; i++)
            strs[i] = mLstDisplayWhatsNew[i].descTitle;

        return strs;
	}

    public UIDataWhatsNew GetWhatsNewDataByIndex(int index)
	{
        if (index < 0 || index >= mLstDisplayWhatsNew.Count)
            return null;

        return mLstDisplayWhatsNew[index];
	}

	#region Tick
	public void Tick(uint delTime)
	{
	}
    #endregion Tick

}
