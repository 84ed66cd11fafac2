/*
 * Shows another player's details, all read from the UEObserveMan singleton: name, power,
 * profession, level, an inventory grid, ten attribute labels and a league line. OnInit records the
 * observed id and fills everything once through UpdateShow, while Tick rebuilds the league label
 * every frame. The attribute button opens DlgObservePlayerProp, selecting a grid cell shows an
 * item hover, and Close releases the observe manager's data.
 */
using UnityEngine;
using System.Collections.Generic;

class DlgObserve : DlgPanel {
	public DlgButton _playerPropBtn;
	public DlgSimpleGridView _simpleGridView;
	public UILabel _fightPowerLabel;
	public UILabel _NameLabel;
	public UILabel _Profession;
	public UILabel _Level;
	public UILabel _LeagueName;
	public List<UILabel> AttrLabel = new List<UILabel>();

	public long mElsePlayerID;
	

	public override void OnInit()
	{
		base.OnInit();

		if(_playerPropBtn != null)
		{
			_playerPropBtn.SetOnClickCallback(this.PlayerPropBtnOnClick);
		}

		mElsePlayerID = UEObserveMan.Get ().ObservePlayerId;
		UpdateShow();
	}

	void PlayerPropBtnOnClick()
	{
		UEGlobal.GetUIMan().OpenDialog<DlgObservePlayerProp>(false);
	}

	protected override void Tick()
    {
        base.Tick();

		if(_LeagueName != null && UEGlobal.GetLeagueMan() != null)
		{
			// A league id of 0 means no league and shows a fixed string in white.
			if ((UEObserveMan.Get().leagueId != 0))
			{
				string _leagueName = UEGlobal.GetLeagueMan().GetLeagueName(UEObserveMan.Get().leagueId);
				string _casteName = string.Empty;
				
				// Only ranks above CASTE_MEMBER get a caste name; other ranks pass an empty string
				// into the format.
				if (UEObserveMan.Get().leagueCast > (long)LEAGUE_CASTES.CASTE_MEMBER)
				{
					UELeagueUtils.FormatCasteName(out _casteName, UEObserveMan.Get().leagueCast);
				}
				
				string _text = string.Format(UEGlobal.GetString("LEAGUE_NAME_FORMAT"), _leagueName, _casteName);				
				
				_LeagueName.text = _text;
				_LeagueName.color = UEGlobal.GetLeagueNameColor(UEObserveMan.Get().leagueId);

			}
			else
			{
				_LeagueName.text = UEGlobal.GetString("LEAGUE_OBSERVE_NOT_HAVE");
				_LeagueName.color = Color.white;
			}
		}
	}

	public void UpdateShow()
	{
		//更新数据
		UEHostDef.HostProp _currObserveProp = UEObserveMan.Get ().ExtProp;
		// Nothing is refreshed when the extended props are missing, not even the name or level.
		if(_currObserveProp != null)
		{
			if(_simpleGridView != null)
			{
				_simpleGridView.Init(this.OnInitGridCell, this.OnSelectGridCell);
				_simpleGridView.UpdateView(-1);
			}

			if(_NameLabel != null)
			{
				_NameLabel.text = UEObserveMan.Get().Name;
			}

			if(_fightPowerLabel != null)
			{
				_fightPowerLabel.text = UEObserveMan.Get().Power.ToString();
			}

			if(_Profession != null)
			{
				_Profession.text = UEGlobal.GetString(UEPlayerUtil.GetProfChar(UEObserveMan.Get().Demoinfo.profession));			
			}
			
			if(_Level != null)
			{
				_Level.text = "Lv " + UEObserveMan.Get().level.ToString();
			}   

			// Needs at least ten labels; with fewer, none of them are set. Ratio values are shown
			// as percents, so 0.25 shows as 25%.
			if(AttrLabel != null && AttrLabel.Count > 9)
			{
				AttrLabel[0].text = UEObserveMan.Get().MaxHP.ToString();
				AttrLabel[1].text = _currObserveProp.dmgHigh.ToString();
				AttrLabel[2].text = _currObserveProp.def.ToString();
				AttrLabel[3].text = _currObserveProp.attack.ToString();
				AttrLabel[4].text = _currObserveProp.armor.ToString();
				AttrLabel[5].text = _currObserveProp.luckDmgRate.ToString();
				AttrLabel[6].text = _currObserveProp.critRate.ToString();
				AttrLabel[7].text = _currObserveProp.impairCritRate.ToString();
				AttrLabel[8].text = (_currObserveProp.critDmgRatio * 100.0f).ToString()+ "%";
				AttrLabel[9].text = (_currObserveProp.impairCritDmgRatio * 100.0f).ToString()+ "%";
			}
		}
	}


    private void OnInitGridCell(DlgGridCell cell, int index)
    {
       
        DlgInventoryItem data = cell.GetComponent<DlgInventoryItem>();
        if (data != null)
        {
            // A null item list or a null slot gives an empty cell. When the list exists, the index
            // must be within its range.
            if (UEObserveMan.Get()._ivtrItems == null || UEObserveMan.Get()._ivtrItems[index] == null)
            {
				data.SetItem(index, DlgInventoryItem.State.Empty, null);
			}
            else
            {
				data.SetItem(index, DlgInventoryItem.State.Occupied, UEObserveMan.Get()._ivtrItems[index]);
            }
        }
    }
	
	void OnSelectGridCell(DlgGridCell cell, int index)
	{
		DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
		if (item != null)
		{
			UIUtility.ShowIvtrItemHover(item.IvtrItem, DlgEquipHover.From.Other, EQUIPMENT_SLOT.INVALID, -1);
		}
	}
	
	public override void Close()
	{
		base.Close();
		// Releases the observe manager's data, so it must be filled again before the panel is
		// reopened.
		UEObserveMan.Get().Release();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		AttrLabel = null;
	}
}
