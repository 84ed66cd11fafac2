/*
 * Lets the player pick a display language from the list UELanguage reports as supported. OnCreate
 * fetches that list once and hands its count and two callbacks to the grid. The grid's creation
 * callback fills each cell's name label, and its selection callback rewrites the OK label in the
 * selected language's wording. Clicking OK closes the panel, stores the chosen language and moves
 * the update state to STATE_CHECK_SKIP_GRAB.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Update;

public class DlgSelectLanguage : DlgPanel
{
    public DlgGridView GridLanguages;
    public DlgButton BtnOK;
	public UILabel LabOKText;	
    /// <summary>
    /// Filled once in OnCreate; grid cell indices map directly into this list, so its order is the
    /// display order.
    /// </summary>
    private List<LANGUAGE> mLstLanguage;
	public DlgSelectLanguage()
	{		
	}
	
	public override void OnCreate()
	{
        base.OnCreate();
        mLstLanguage = UELanguage.Get().GetSupportLanguages();
        // With no languages the grid and the OK button are never wired, so the panel has no way to
        // confirm.
        if (mLstLanguage == null || mLstLanguage.Count <= 0)
        {//一般不可能
            return;
        }
        
        if (GridLanguages != null)
        {
            GridLanguages.Init(mLstLanguage.Count, OnCreateLanguageCell, OnSelectLanguageCell);
            GridLanguages.UpdateView(-1);
            // Cell 0 is selected up front so the OK label starts out in the first language's
            // wording.
            GridLanguages.SelectCell(0, true);
        }

        if (BtnOK != null)
        {
            BtnOK.SetOnClickCallback(OnButtonOKClick);
        }       
	}

    private void OnCreateLanguageCell(DlgGridCell item, int index)
    {
        if (mLstLanguage == null || index < 0 || index >= mLstLanguage.Count)
        {
            return;
        }

        LANGUAGE language = mLstLanguage[index];

        UILabel uilab = item.GetCellComponent<UILabel>((int)EnumSelectLanguageCellComponent.NameLabel);
        if (uilab != null)
        {
            uilab.text = UELanguage.Get().GetLanguageName(language);
        }
    }

    private void OnSelectLanguageCell(DlgGridCell item, int index)
    {
        if (mLstLanguage == null || index < 0 || index >= mLstLanguage.Count)
        {
            return;
        }

        LANGUAGE language = mLstLanguage[index];
        if (LabOKText != null)
        {
            LabOKText.text = UELanguage.Get().GetOKText(language);
        }
    }

    private void OnButtonOKClick()
    {
        Close();

        if (mLstLanguage == null || GridLanguages == null)
        {
            return;
        }
        // Fallback used when the grid's current index is outside the list, for example a negative
        // index.
        LANGUAGE selectLanguage = LANGUAGE.def;
        if (GridLanguages.CurSelectlIndex >= 0 && GridLanguages.CurSelectlIndex < mLstLanguage.Count)
        {
            selectLanguage = mLstLanguage[GridLanguages.CurSelectlIndex];
        }
        UELanguage.Get().SetCurLanguage(selectLanguage);
        UEUpdate.Get().SetUpdateState(UPDATE_STATE.STATE_CHECK_SKIP_GRAB);
    }
}
