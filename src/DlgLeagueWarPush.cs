/*
 * Push panel for the league war that lets the player pick a war map instance. OnInit asks the
 * server for the map list and hides the list. ChooseTarget opens the list, and the ready button
 * toggles it for players with authority. Each time the list is shown or Init runs, RefreshMapView
 * pulls the active instances from the league activity manager and rebuilds or redraws the scroll
 * view. OnCreateCell then marks the instance that matches the inherited map id as selected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgLeagueWarPush : DlgLeagueActivityPush
{
    public GameObject LstObj;//列表对象
    public DlgScrollView MapView;//地图的GridView

    private List<InstanceInfo> mInstnaceInfos;

    public override void OnInit()
    {
        base.OnInit();
        UEC2SDlv.GetLeagueWarMapList();
        ShowMapList(false);
    }
    public override void Init(bool isReady,int line, int mapID, Vector3 pos)
    {
        base.Init(isReady, line,mapID, pos);
        RefreshMapView();
    }

    protected override void ChooseTarget()
    {
        ShowMapList(true);
    }

    protected override void ShowNotify()
    {
        UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_WAR_NOT_READY"), DlgTipMan.MessageType.ERROR);
    }
    protected override void ReadyBtnOnClick()
    {
        if (UELeagueActivityMan.HasAuthority())//有权限则为设置
        {
            ToggleShowMapList();
        }
        else//否则寻路(基地恢复)
        {
            base.ReadyBtnOnClick();
        }
    }
    
    void ToggleShowMapList()
    {
        if (LstObj != null)
        {
            ShowMapList(!LstObj.activeSelf);
        }
    }

    public void ShowMapList(bool isShow)
    {
        if (LstObj != null)
        {
            LstObj.SetActive(isShow);
        }
        if(isShow) RefreshMapView();
    }

    public void RefreshMapView()
    {
        if (UEGlobal.GetLeagueActivityMan() != null && MapView != null)
        {
            mInstnaceInfos = UEGlobal.GetLeagueActivityMan().GetActivedWarInstanceInfos();
            // A null list leaves the view untouched; an empty list clears it to zero cells.
            if (mInstnaceInfos != null)
            {
                if (mInstnaceInfos == null || mInstnaceInfos.Count <= 0)
                {
                    MapView.Init(0, OnCreateCell);
                    MapView.UpdateView();
                }
                else
                {
                    // A nonzero count that has not changed lets the cells be reused and only
                    // redrawn; a changed count rebuilds them.
                    if (MapView.GetCellCount() > 0 && MapView.GetCellCount() == mInstnaceInfos.Count)
                    {
                        MapView.UpdateViewOnly();
                    }
                    else
                    {
                        MapView.Init(mInstnaceInfos.Count, OnCreateCell);
                        MapView.UpdateView();
                    }
                }
            }
        }
    }

    void OnCreateCell(DlgGridCell cell,int index)
    {
        DlgLeagueWarPushCell warPushCell = cell as DlgLeagueWarPushCell;
        if ( warPushCell!= null)
        {
            bool isSelected = false;
            // Nothing is marked selected until the inherited ready flag is set; then only the cell
            // whose instance id equals mMapID is.
            if (!mIsReady)
            {
                isSelected = false;
            }
            else
            {
                isSelected = mMapID == mInstnaceInfos[index].InstID;
            }
            warPushCell.Init(mInstnaceInfos[index], isSelected);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mInstnaceInfos = null;
    }
}
