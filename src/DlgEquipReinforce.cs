/*
 * Shows the equipment slots in a grid and lets the player reinforce the selected piece. Clicking a
 * cell sets _curSelectIndex and _curEquipItem, and UpdateDetailInfo fills the center panel: name,
 * a ten-star row, current and next level, up to three attribute rows and the material and money
 * cost. ReinforceBtnClick checks the level cap and the material count before it sends the slot
 * index and item id. ReinforceSucess and ReinforceFail take a slot index, refresh the cost and
 * play tweens. When the success tween finishes, it arms needTcik so Tick animates the attribute
 * rows. A 500 ms counter in Tick also refreshes the red points on the slots.
 */
using UnityEngine;
using System;

public class DlgEquipReinforce : DlgPanel
{	
	/// <summary>
	/// The row count caps how many positive properties are listed. They are taken in the order
	/// damage, defence, HP, hit, dodge, so anything past the first three is not shown.
	/// </summary>
	private const int MAX_ATTRI_NUM = 3;
    /// <summary>
    /// Stars per tier. CheckRedPoint also uses it as the limit on how many slots it scans.
    /// </summary>
    public const int MAX_STAR_NUM = 10;
    /// <summary>
    /// Because this is 0, the wait check in Tick never holds, so the rows start ticking on the
    /// first frame after SucessTween arms them.
    /// </summary>
    private const float detailTime = 0f;

	public enum REINFORCE_TYPE
	{
		DMAGE = 0,		// 物理攻击
		DEFENCE = 1,	// 物理防御
		HIT = 2,		// 命中
		HP = 3,			// 生命
		DODGE = 4,		// 闪避
		COUNT = 5,
	}

    public DlgGridView _starView;
	public GameObject _centerInfo;
	public UILabel _nameLabel;
    public UILabel _currentReinforceLv;
    public UILabel _nextReinforceLv;
	public DlgGridView _attributeGrid;
    public UILabel _haveNumLabel;
	public UILabel _needNumLabel;
	public DlgButton _buyBtn;
    public UILabel _needMoneyLabel;
	public DlgButton _reinforceBtn;
    public UILabel _probability;
    public string _starSucessEffect;
    public string _nameSucessEffect;
    public Transform _nameEffectNode;
    public DlgButton _itemBtn;
    public UIPlayTween _playTween1;     // 界面淡入动画
    public UIPlayTween _playTween2;     // 成功动画
    public UIPlayTween _playTween3;     // 失败动画
    public UIPlayTween _playTween4;     // 概率变化动画
    public DlgSimpleGridView _equipGridView;
    public DlgInventoryItem _dlgIvtrItem;
    public GameObject _noEquipTip;
    public GameObject NormalCon;             // 普通强化界面
    public GameObject UpperlimitCon;         // 强化等级达到上限界面
    
	private UEIvtrEquip _curEquipItem;
    /// <summary>
    /// -1 means nothing is selected. UpdateDetailInfo fades out the center panel for any index
    /// outside the grid.
    /// </summary>
    private int _curSelectIndex = -1;
    private BlurManager.BlurMode _curBlurMode = BlurManager.BlurMode.NONE;
	private bool centerInfoVisible = false;
	private DlgEquipReinforceAttribute[] ReinforceAttris = new DlgEquipReinforceAttribute[MAX_ATTRI_NUM];
	private UISprite[] StarArray = new UISprite[MAX_STAR_NUM];
    private Transform[]  StarEffectNode = new Transform[MAX_STAR_NUM];
    /// <summary>
    /// One sprite per tier; UpDateStar picks the tier as level / 10. From level 80 up, every star
    /// uses the last entry.
    /// </summary>
    private string[] StarSp = new string[8];
    private UEInventory bagPack;
    private UECounter mCounter;
    private bool needTcik = false;
    private float timeCount = 0;

	public override void OnInit()
	{
		base.OnInit();

        mCounter = new UECounter();
        // Tick feeds this counter deltaTime * 1000, so the period is 500 ms between red point
        // checks.
        mCounter.period = 500;
        mCounter.pause = false;
        StarSp[0] = "Common_Star_Green";
        StarSp[1] = "Common_Star_Blue";
        StarSp[2] = "Common_Star_Purple";
        StarSp[3] = "Common_Star_Gold";
        StarSp[4] = "Common_Star_Green1";
        StarSp[5] = "Common_Star_Blue1";
        StarSp[6] = "Common_Star_Purple1";
        StarSp[7] = "Common_Star_Gold1";
        // Material counts come from this pack. It is a different inventory from the one the slot
        // grid reads through GetHostEquipment.
        bagPack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK);
		// With resetOnPlay set, the success and fail animations restart from the beginning on each
		// result, even if the previous one is still playing.
		_playTween2.resetOnPlay = true;
		_playTween3.resetOnPlay = true;

		// The create callbacks below cache each cell's components into ReinforceAttris and
		// StarArray. UpdateDetailInfo and UpDateStar index those arrays directly.
		_attributeGrid.Init(MAX_ATTRI_NUM, CreateAttribute);
		_attributeGrid.UpdateView();

		_starView.Init(MAX_STAR_NUM, CreateStar);
		_starView.UpdateView();

        _equipGridView.Init(OnCreateItemCell, OnClickItemCell);

        _reinforceBtn.SetOnClickCallback(ReinforceBtnClick);
        _itemBtn.SetOnClickCallback(ItemBtnClick);
        _buyBtn.SetOnClickCallback(BuyBtnClick);
        
        _equipGridView.UpdateView(0);
        // Sets the red points once at init; after that, Tick repeats the check every 500 ms.
        CheckRedPoint();
	}

    public override void OperateCall(string str)
    {
        base.OperateCall(str);
        // int.Parse throws on non-numeric text. Unlike the main dialog, there is no range check
        // before the grid type is set.
        int param = int.Parse(str);
        ShowEquipByType(param);
    }

    public void ShowEquipByType(int type)
    {
        _equipGridView.UpdateView(type);
    }

    private void CreateAttribute(DlgGridCell cell, int index)
    {
        // An existing row object is reused. Only its widget references are refreshed from cell
        // components 0, 1 and 2: base, current bonus and next value.
        if (ReinforceAttris[index] == null)
        {
            ReinforceAttris[index] = new DlgEquipReinforceAttribute();
        }

        ReinforceAttris[index]._attributeCon = cell.gameObject;
        ReinforceAttris[index]._attriBaseLabel = cell.GetCellComponent<UILabel>(0);
        ReinforceAttris[index]._attriAddCurrLabel = cell.GetCellComponent<UILabel>(1);
        ReinforceAttris[index]._attriNextLabel = cell.GetCellComponent<UILabel>(2);
        // Stores the next label's starting local position on the row.
        ReinforceAttris[index].nextLabelPos = ReinforceAttris[index]._attriNextLabel.transform.localPosition;
    }

    private void CreateStar(DlgGridCell cell, int index)
    {
        StarArray[index] = cell.GetComponent<UISprite>();
        // Child component 0 is the anchor where ReinforceSucess spawns the star effect, using the
        // index UpDateStar returns.
        StarEffectNode[index] = cell.GetCellComponent<Transform>(0);
    }

    private void OnCreateItemCell(DlgGridCell cell, int index)
    {
        UEIvtrItem ivtrItem = null;
        DlgInventoryItem ivtrCell = null;
        UEInventory invt = UEGlobal.GetHostEquipment();
        if (invt != null)
        {
            // Grid cell index and equipment slot index are the same number. A missing item marks
            // the cell Empty, which drives _noEquipTip on click.
            ivtrItem = invt.GetItem(index, false);
            ivtrCell = cell.GetComponent<DlgInventoryItem>();
            if (ivtrCell != null)
            {
                if (ivtrItem == null)
                {
                    //empty slot
                    ivtrCell.SetItem(index, DlgInventoryItem.State.Empty, null);
                }
                else
                {
                    //not empty
                    ivtrCell.SetItem(index, DlgInventoryItem.State.Occupied, ivtrItem);
                }
            }
        }
    }

    private void OnClickItemCell(DlgGridCell item, int index)
    {
        // Clicking the cell that is already selected does nothing: the detail panel is not rebuilt
        // and the tip is not updated.
        if (_curSelectIndex == index)
        {
            return;
        }

        DlgInventoryItem ivtrItem = item.GetComponent<DlgInventoryItem>();
        if (ivtrItem != null)
        {
            if (ivtrItem.IvtrSlotState == DlgInventoryItem.State.Empty)
            {
                _noEquipTip.SetActive(true);
            }
            else
            {
                _noEquipTip.SetActive(false);
            }
        }

        _curSelectIndex = index;
        UpdateDetailInfo();
    }

    public void UpdateDetailInfo()
    {
        // With no valid selection, _playTween1 plays backward, with HideCenterInfo as its finish
        // callback. The panel fades out and then deactivates, but only if it is visible.
        if (_curSelectIndex < 0 || _curSelectIndex >= _equipGridView.GetCellCount())
        {
            if (_centerInfo.activeSelf)
            {
                SetPlayTweenFinish(_playTween1, HideCenterInfo);
                _playTween1.StopAll();
                _playTween1.ResetTween(false);
                _playTween1.Play(false);
            }

            return;
        }

        DlgGridCell cell = _equipGridView.GetCell(_curSelectIndex);
        DlgInventoryItem ivtrItem = cell.GetComponent<DlgInventoryItem>();
        if (ivtrItem == null || ivtrItem.IvtrItem == null)
        {
            if (_centerInfo.activeSelf)
            {
                SetPlayTweenFinish(_playTween1, HideCenterInfo);
                _playTween1.StopAll();
                _playTween1.ResetTween(false);
                _playTween1.Play(false);
            }

            return;
        }

		// The item in the selected cell is cast to an equipment item. Every later step reads its
		// EquipProp.
		_curEquipItem = ivtrItem.IvtrItem as UEIvtrEquip;
		_starView.UpdateView();
		_nameLabel.color = UEUtility.GetQualityColor32(_curEquipItem.Quality);
		_nameLabel.text = _curEquipItem.Name;

        // The return value is ignored here; only ReinforceSucess uses it as an effect anchor.
        UpDateStar(_curEquipItem.EquipProp.level);

        _currentReinforceLv.text = string.Format(UEGlobal.GetString("EQUIP_REINFORCE_LV"), _curEquipItem.EquipProp.level, _curEquipItem.EquipProp.maxLevel);
        // The next level is clamped to the cap. Level 4 with max 20 shows 5, level 19 shows 20,
        // and level 20 also shows 20.
        int nextLevel = (_curEquipItem.EquipProp.level + 1) < _curEquipItem.EquipProp.maxLevel ? _curEquipItem.EquipProp.level + 1 : _curEquipItem.EquipProp.maxLevel;
        _nextReinforceLv.text = string.Format(UEGlobal.GetString("EQUIP_REINFORCE_LV"), nextLevel, _curEquipItem.EquipProp.maxLevel);

		// All rows are hidden first. SetInfo then fills rows from index 0 for each property above
		// zero, so an item with only defence and hit uses rows 0 and 1.
		for ( int i = 0; i < MAX_ATTRI_NUM; i++ )
		{
			ReinforceAttris[i]._attributeCon.SetActive(false);
		}	
		
		int index = 0;

		float currRatio = _curEquipItem.EquipProp.ratio;
		float nextRatio = _curEquipItem.EquipProp.nextRatio;
		UEIvtrEquip.ENHANCE_PROPERTY _curProperty = _curEquipItem.EquipProp;
		
      //Damage		
		if( _curEquipItem.EquipProp.damageMax > 0 && index < DlgEquipReinforce.MAX_ATTRI_NUM)
		{
			ReinforceAttris[index].SetInfo(_curProperty, DlgEquipReinforce.REINFORCE_TYPE.DMAGE, currRatio, nextRatio, _curSelectIndex);;
			
			index++;
		}
		
		//Defence
		if (_curEquipItem.EquipProp.defence > 0 && index < DlgEquipReinforce.MAX_ATTRI_NUM)
		{
			ReinforceAttris[index].SetInfo(_curProperty, DlgEquipReinforce.REINFORCE_TYPE.DEFENCE, currRatio, nextRatio, _curSelectIndex);
			
			index++;
		}
		
		//HP
		if (_curProperty.hpAdded > 0 && index < DlgEquipReinforce.MAX_ATTRI_NUM)
		{
			ReinforceAttris[index].SetInfo(_curProperty, DlgEquipReinforce.REINFORCE_TYPE.HP, currRatio, nextRatio, _curSelectIndex);
			
			index++;
		}
		
		//Hit
		if (_curProperty.hit > 0 && index < DlgEquipReinforce.MAX_ATTRI_NUM)
		{
			ReinforceAttris[index].SetInfo(_curProperty, DlgEquipReinforce.REINFORCE_TYPE.HIT,currRatio, nextRatio, _curSelectIndex);
			
			index++;
		}
		
		//Dodge
		if (_curProperty.dodge > 0 && index < DlgEquipReinforce.MAX_ATTRI_NUM)
		{
			ReinforceAttris[index].SetInfo(_curProperty, DlgEquipReinforce.REINFORCE_TYPE.DODGE, currRatio, nextRatio, _curSelectIndex);
			
			index++;
		}
		UpdateNeed();

		if (!_centerInfo.activeSelf)
		{
			_centerInfo.SetActive(true);
		}

		// Clearing onFinished stops a pending HideCenterInfo from an earlier fade-out from firing
		// after this forward play.
		_playTween1.StopAll();
		_playTween1.onFinished.Clear();
		_playTween1.Play();
    }

	/// <summary>
	/// level / 10 chooses the sprite tier, and level % 10 is the position of the blinking star. At
	/// level 23, stars 0..3 use StarSp[2] with star 3 blinking, stars 4..9 use StarSp[1], and the
	/// return value is 2. At level 5, stars 0..5 use StarSp[0] and stars 6..9 are hidden. At level
	/// 20, the return value is 9.
	/// </summary>
	private int UpDateStar(int level)
	{
		int tag = 0;
		int currStar = (level / MAX_STAR_NUM);
        int currDigree = (level % MAX_STAR_NUM);
        tag = currDigree == 0 ? MAX_STAR_NUM - 1 : (currDigree - 1);
		// Level 80 and above: all ten stars are shown with the last sprite, none blink, and the
		// function returns 0.
		if (currStar >= StarSp.Length)
		{
			for (int i = 0; i < MAX_STAR_NUM; ++i)
			{
                StarArray[i].gameObject.SetActive(true);
				StarArray[i].spriteName = StarSp[StarSp.Length-1];
				var tween = StarArray[i].gameObject.GetComponent<TweenAlpha>();
	   			if (tween != null)
	   			{
					tween.enabled = false;
					StarArray[i].alpha = 1.0f;
	   			}
			}
			return 0;
		}

		for (int i = 0; i < MAX_STAR_NUM; ++i)
		{
   			var tween = StarArray[i].gameObject.GetComponent<TweenAlpha>();
   			if (tween != null)
   			{
				tween.enabled = false;
				StarArray[i].alpha = 1.0f;
   			}
			if (i > currDigree)
			{
				if (currStar == 0)
				{	
					StarArray[i].gameObject.SetActive(false);
				}
				else
				{
                    StarArray[i].gameObject.SetActive(true);
					StarArray[i].spriteName = StarSp[currStar-1];
				}
			}
			else
			{
                StarArray[i].gameObject.SetActive(true);
				if (tween != null && i == currDigree)
				{
					tween.enabled = true;
				}

				StarArray[i].spriteName = StarSp[currStar];
			}
		}
		return tag;
	}

	private void UpdateNeed()
    {
        // A nextRatio of 0 is treated as the cap. The upper-limit panel replaces the normal one
        // and the cost labels are left unchanged.
        if (_curEquipItem.EquipProp.nextRatio == 0f)
        {
            //達到上限，無法強化
            if (NormalCon != null)
            {
                NormalCon.SetActive(false);
            }
            if (UpperlimitCon != null)
            {
                UpperlimitCon.SetActive(true);
            }
            return;
        }
        else
        {
            if (NormalCon != null)
            {
                NormalCon.SetActive(true);
            }
            if (UpperlimitCon != null)
            {
                UpperlimitCon.SetActive(false);
            }
        }

        if (_dlgIvtrItem != null)
        {
            _dlgIvtrItem.SetItem(_curEquipItem.EquipProp.needTid);
        }

        int itemNum = bagPack.GetItemTotalNum(_curEquipItem.EquipProp.needTid);
        int needCount = (int)_curEquipItem.EquipProp.needCount;
        int needMoney = (int)_curEquipItem.EquipProp.needMoney;
        //item
        if (itemNum >= needCount)
        {
            _buyBtn.gameObject.SetActive(false);
            _needNumLabel.color = Color.green;
        }
        else
        {
            _buyBtn.gameObject.SetActive(true);
            _needNumLabel.color = Color.red;
        }
        _needNumLabel.text = needCount.ToString();
        _needMoneyLabel.text = needMoney.ToString();
        _haveNumLabel.text = itemNum.ToString();
        string lastProbability = _probability.text;
        // The ratio is shown as a percentage, so 0.5 displays as 50%.
        _probability.text = _curEquipItem.EquipProp.enhanceRatio * 100 + "%";
        // _playTween4 plays only when the displayed probability changes, so selecting an item with
        // the same rate does not animate.
        if (lastProbability != _probability.text)
        {
            _playTween4.resetOnPlay = true;
            _playTween4.Play(true, true);
        }
	}

    private void ReinforceBtnClick()
    {
        if (_curSelectIndex < 0 || _curSelectIndex >= _equipGridView.GetCellCount())
        {
            return;
        }

        int itemNum = bagPack.GetItemTotalNum(_curEquipItem.EquipProp.needTid);
        int needCount = (int)_curEquipItem.EquipProp.needCount;
        string itemName = UEGlobal.GetDataMan().GetNameByID(ID_SPACE.ID_SPACE_ESSENCE, _curEquipItem.EquipProp.needTid);
        // Checks run in order: the level cap first, then the material count. Only when both pass
        // is the command sent.
        if (_curEquipItem.EquipProp.level >= _curEquipItem.EquipProp.maxLevel)
        {
            ENHANCE_LEVEL_LIMIT_CONFIG reinforceConfig = UEDataUtil.GetEnhanceLevelConfig();
            if (reinforceConfig != null)
            {
                int playerLv = UEGlobal.GetHostPlayerLevel();
                int levelLimit = 0;
                // Finds the first index whose limit value exceeds the item's current cap and shows
                // that index as the player level needed. For limits [0,10,10,20] and a cap of 10,
                // it finds 3.
                for (int i = 0; i < reinforceConfig.level_limit.Length; ++i)
                {
                    if (reinforceConfig.level_limit[i] > _curEquipItem.EquipProp.maxLevel)
                    {
                        levelLimit = i;
                        break;
                    }
                }
                // If no index is found, or only index 0, the general max-level message is shown
                // instead. A null config shows no message.
                if (levelLimit > 0 && levelLimit <= 100) //避免数组越界
                {
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("EQUIP_PLAYER_MAXLEVEL"), levelLimit), DlgTipMan.MessageType.ERROR, false);
                }
                else
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("EQUIP_MAXLEVEL"), DlgTipMan.MessageType.ERROR, false);
                }
            }
        }
        else if (needCount > itemNum)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("EQUIP_NOENOUGH_ITEM"), itemName), DlgTipMan.MessageType.ERROR, false);
        }
        else
        {
            DlgGridCell cell = _equipGridView.GetCell(_curSelectIndex);
            DlgInventoryItem ivtrItem = cell.GetComponent<DlgInventoryItem>();
            if (ivtrItem != null && ivtrItem.IvtrItem != null)
            {
                // The slot index is narrowed to UInt16. The result is applied by ReinforceSucess
                // or ReinforceFail, which take that index back.
                UEC2SCmd.UEGSC2SReinforce((UInt16)_curSelectIndex, (int)ivtrItem.IvtrItem.Tid);
            }
        }
    }

    public void ReinforceSucess(ushort itemIndex)
    {
        UEGlobal.ShowNotify(UEGlobal.GetString("EQUIP_REINFORCE_SUCCESS"), DlgTipMan.MessageType.SUCCES, false);
        // The cost panel refreshes for the item on display even when the result belongs to another
        // slot. The steps after the check run only for the selected slot.
        UpdateNeed();
        if (itemIndex != _curSelectIndex || _curEquipItem == null)
        {
            return;
        }

        // These steps read the level from _curEquipItem, so its EquipProp must already hold the
        // new level when this is called.
        _currentReinforceLv.text = string.Format(UEGlobal.GetString("EQUIP_REINFORCE_LV"), _curEquipItem.EquipProp.level, _curEquipItem.EquipProp.maxLevel);
        int nextLevel = (_curEquipItem.EquipProp.level + 1) < _curEquipItem.EquipProp.maxLevel ? _curEquipItem.EquipProp.level + 1 : _curEquipItem.EquipProp.maxLevel;
        _nextReinforceLv.text = string.Format(UEGlobal.GetString("EQUIP_REINFORCE_LV"), nextLevel, _curEquipItem.EquipProp.maxLevel);
        // All three rows get the new ratio and are flagged for ticking, including rows
        // UpdateDetailInfo left hidden.
        for ( int i = 0; i < MAX_ATTRI_NUM; i++ )
        {
            ReinforceAttris[i].AddReinforceNum(_curEquipItem.EquipProp, _curEquipItem.EquipProp.ratio);
            ReinforceAttris[i]._needTick = true;
        }

        // When the success animation ends, SucessTween arms needTcik, which starts the per-row
        // animation in Tick.
        SetPlayTweenFinish(_playTween2, SucessTween);
        _playTween2.Play();

        int index = UpDateStar(_curEquipItem.EquipProp.level);
        // The star effect is placed on the node at the index UpDateStar returns. For level 23 that
        // is star 2.
        UEGlobal.AddUIEffect( _starSucessEffect, StarEffectNode[index], null, null );
        DlgGridCell cell = _equipGridView.GetCell(_curSelectIndex);
        if (cell != null)
        {
            Transform trans = cell.GetCellComponent<Transform>(0);
            if (trans != null)
            {
                UEGlobal.AddUIEffect(_nameSucessEffect, trans, null, null);
            }
            DlgInventoryItem ivtrItem = cell.GetComponent<DlgInventoryItem>();
            // The grid cell is refreshed with the reinforced item.
            ivtrItem.SetItem(_curEquipItem);
        }
    }

    public void ReinforceFail(ushort itemIndex)
    {
        UEGlobal.ShowNotify(UEGlobal.GetString("EQUIP_REINFORCE_FAIL"), DlgTipMan.MessageType.ERROR, false);
        // As with success, cost labels refresh first, and the fail animation and star redraw apply
        // only to the selected slot.
        UpdateNeed();
        if (itemIndex != _curSelectIndex)
        {
            return;
        }

        SetPlayTweenFinish(_playTween3, FailTween);
        _playTween3.Play();

		int index = UpDateStar(_curEquipItem.EquipProp.level);
    }

    protected override void Tick()
    {
        base.Tick();
        if (mCounter != null)
        {
            // IncCounter gets the frame time in milliseconds. Each time the 500 ms period passes,
            // red points are rechecked and the counter resets.
            if (mCounter.IncCounter((uint)(Time.deltaTime * 1000)))
            {
                CheckRedPoint();
                mCounter.Reset(false);
            }
        }

        if (needTcik)
        {
            timeCount += Time.deltaTime;
            if (timeCount < detailTime)
            {
                return;
            }

            // needTcik stays set only while some row still has _needTick. Once every row finishes,
            // the loop turns itself off.
            needTcik = false;
            for (int i = 0; i < MAX_ATTRI_NUM; i++)
            {
                if (ReinforceAttris[i]._needTick)
                {
                    needTcik = true;
                    ReinforceAttris[i].Tick();
                }
            }
        }
    }

	private void SetPlayTweenFinish(UIPlayTween pt, EventDelegate.Callback callBack)
	{
		// Clearing first keeps exactly one finish callback, so a HideCenterInfo or tween callback
		// set earlier cannot fire as well.
		pt.onFinished.Clear();
		EventDelegate ed = new EventDelegate(callBack);
		pt.onFinished.Add(ed);
	}

	private void ShowCenterInfo()
	{
		_centerInfo.SetActive(true);
	}

	private void HideCenterInfo()
	{
		_centerInfo.SetActive(false);
	}

    private void SucessTween()//成功动画
    {
        // Resetting timeCount restarts the detailTime wait before the rows start ticking.
        needTcik = true;
        timeCount = 0;
        for (int i = 0; i < MAX_ATTRI_NUM; i++)
        {
            // The rows get the next-level values after the success animation, not when the result
            // arrives.
            ReinforceAttris[i].SetNextAttribute(_curEquipItem.EquipProp, _curEquipItem.EquipProp.nextRatio);
            ReinforceAttris[i].ResetAttriNextLabel();
        }
    }

    private void FailTween()//失败动画
    {
        for (int i = 0; i < MAX_ATTRI_NUM; i++)
        {
            ReinforceAttris[i].ResetAttriNextLabel();
        }
    }

    private void ProChangeTween()
    {

    }

    public void ItemBtnClick()
    {
		// A needTid of 0 or below means no material, so no hover is shown.
		if (_curEquipItem != null && _curEquipItem.EquipProp.needTid > 0)
		{
            UIUtility.ShowIvtrItemHover(_curEquipItem.EquipProp.needTid, DlgEquipHover.From.Other);
		}
    }

    public void BuyBtnClick()
    {
		DlgGeneralItemBuy dlg = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>(false);           
		if (dlg != null && _curEquipItem.EquipProp.needTid > 0)
		{
			// The buy dialog is set up only when a material id exists; otherwise it opens without
			// item data.
			dlg.InitData(_curEquipItem.EquipProp.needTid);
		}
    }

    /// <summary>
    /// Repeats the cost part of UpdateNeed, without the cap switch and the probability label, for
    /// callers that only need the counts refreshed.
    /// </summary>
    public void RefreshCostNum()
    {
        int itemNum = bagPack.GetItemTotalNum(_curEquipItem.EquipProp.needTid);
        int needCount = (int)_curEquipItem.EquipProp.needCount;
        int needMoney = (int)_curEquipItem.EquipProp.needMoney;
        //item
        if (itemNum >= needCount)
        {
            _buyBtn.gameObject.SetActive(false);
            _needNumLabel.color = Color.green;
        }
        else
        {
            _buyBtn.gameObject.SetActive(true);
            _needNumLabel.color = Color.red;
        }
        _needNumLabel.text = needCount.ToString();
        _needMoneyLabel.text = needMoney.ToString();
        _haveNumLabel.text = itemNum.ToString();
    }

    private void CheckRedPoint()
    {
        if (_equipGridView == null || bagPack == null)
        {
            return;
        }

        UEInventory invt = UEGlobal.GetHostEquipment();
        int count = invt == null ? 0 : invt.GetSize();
        // Scans at most ten slots, fewer if the equipment inventory is smaller. Empty slots keep
        // whatever red point state they had.
        for (int i = 0; i < count && i < MAX_STAR_NUM; ++i)
        {
            UEIvtrEquip itemInfo = invt.GetItem(i, false) as UEIvtrEquip;
            DlgGridCell slot = _equipGridView.GetCell(i);
            if (slot != null && itemInfo != null)
            {
                int itemNum = bagPack.GetItemTotalNum(itemInfo.EquipProp.needTid);
                int needCount = (int)itemInfo.EquipProp.needCount;
                bool money = false;
                if (UEGlobal.GetHostTreasure() != null)
                {
                    money = UEGlobal.GetHostTreasure().CheckMoney(itemInfo.EquipProp.needMoney, false);
                }
                // A red point shows only when the item is below its cap, enough material is in
                // bagPack and CheckMoney passes. With no treasure object, money counts as
                // insufficient.
                if (itemInfo.EquipProp.level < itemInfo.EquipProp.maxLevel && needCount <= itemNum && money)
                {
                    slot.ShowRedPoint(true, DlgButton.RedPointType.Red);
                }
                else
                {
                    slot.ShowRedPoint(false, DlgButton.RedPointType.Red);
                }
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // References are dropped on destroy; any callback that reaches the arrays after this would
        // fail.
        ReinforceAttris = null;
        StarArray = null;
        StarEffectNode = null;
        StarSp = null;
    }
}
