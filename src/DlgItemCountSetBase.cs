/*
 * Lets the player choose a count between _minValue and _maxValue with add/subtract buttons,
 * min/max buttons, a text input and a slider, optionally showing the item the count applies to.
 * Callers run an InitData overload, which sets the range and ends in BaseInit to wire every
 * control. Every control handler only assigns ItemCount, and its setter calls UpdateUI. UpdateUI
 * greys the buttons at the limits and writes the count back into the input and the slider.
 * Subclasses override GetDefaultItemCount, the click handlers and ClickSureBtn, which does nothing
 * here.
 */
using System;
using UnityEngine;

public class DlgItemCountSetBase : DlgPanel
{
	public int _minValue;
	public int _maxValue;
	public int _step;
	public DlgInventoryItem _ivtrItem;
	public UIInput _inputCount;
	public DlgButton _showItem;
	public UISlider _countSlider;
	public DlgButton _addButton;
	public DlgButton _subButton;
	public DlgButton _buyButton;
	public DlgButton _minBtn;
	public DlgButton _maxBtn;
	public UILabel _min;
	public UILabel _max;
	protected uint mItemTid;
	protected UEIvtrItem mItem;
	private int mItemCount;
	protected int mCurCount;
	protected float mStep;
	protected EventDelegate mSliderDelegate;

	/// <summary>
	/// Assigning this always runs UpdateUI, so handlers never refresh the controls themselves.
	/// </summary>
	protected int ItemCount
	{
		get
		{
			return this.mItemCount;
		}
		set
		{
			this.mItemCount = value;
			this.UpdateUI();
		}
	}

	public virtual void InitData(int maxValue = -1)
	{
		// Only a value above 1 replaces the range end; otherwise the _maxValue already on the
		// component is kept.
		if (maxValue > 1)
		{
			this._maxValue = maxValue;
		}
		this.BaseInit();
	}

	public virtual void InitData(UEIvtrItem item, int maxValue = -1)
	{
		// Returns before BaseInit, so with no item or no item widget none of the controls get
		// wired.
		if (item == null || this._ivtrItem == null)
		{
			return;
		}
		this.mItem = item;
		this.mItemTid = item.Tid;
		this._ivtrItem.SetItem(item, -1);
		this.mCurCount = item.Count;
		// An explicit maxValue wins; otherwise the item's own maximum is used only when it is
		// positive.
		if (maxValue > 1)
		{
			this._maxValue = maxValue;
		}
		else
		{
			int itemMaxCount = UEGlobal.GetItemMaxCount((int)this.mItemTid);
			if (itemMaxCount > 0)
			{
				this._maxValue = itemMaxCount;
			}
		}
		this._showItem.SetOnClickCallback(new DlgButton.ButtonDelegate(this.ClickItemIcon));
		this.BaseInit();
	}

	public void BaseInit()
	{
		// Fraction of the slider per unit, e.g. min 1 and max 11 give 0.1.
		this.mStep = 1f / (float)(this._maxValue - this._minValue);
		this.ItemCount = this.GetDefaultItemCount();
		this._min.text = this._minValue.ToString();
		this._max.text = this._maxValue.ToString();
		this._addButton.SetOnClickCallback(new DlgButton.ButtonDelegate(this.ClickAddBtn));
		this._addButton.SetKeepPressTickCallback(new DlgButton.ButtonDelegate(this.ClickAddBtn));
		this._subButton.SetOnClickCallback(new DlgButton.ButtonDelegate(this.ClickSubBtn));
		this._subButton.SetKeepPressTickCallback(new DlgButton.ButtonDelegate(this.ClickSubBtn));
		this._buyButton.SetOnClickCallback(new DlgButton.ButtonDelegate(this.ClickSureBtn));
		this._minBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.ClickMinBtn));
		this._maxBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.ClickMaxBtn));
		// Cleared first so repeated initialisation does not stack duplicate input handlers.
		this._inputCount.onChange.Clear();
		this._inputCount.onChange.Add(new EventDelegate(new EventDelegate.Callback(this.InputValueChange)));
		// Only created here; UpdateSlider attaches it after each programmatic slider move.
		this.mSliderDelegate = new EventDelegate(new EventDelegate.Callback(this.SliderValueChange));
		this.UpdateUI();
	}

	protected virtual int GetDefaultItemCount()
	{
		return this._minValue;
	}

	private void SliderValueChange()
	{
		// Maps the 0..1 slider back to a count, e.g. min 1, max 11, slider 0.46: 0.46*10 = 4.6,
		// rounds to 5, plus 1 gives 6. Math.Round rounds halves to even.
		this.ItemCount = (int)Math.Round((double)(this._countSlider.value * (float)(this._maxValue - this._minValue)), 0) + this._minValue;
	}

	public virtual void InitData(uint id, int maxValue = -1)
	{
		UEIvtrItem item = UEIvtrItem.CreateItem(id, 0, 1, null);
		this.InitData(item, maxValue);
	}

	protected virtual void ClickAddBtn()
	{
		// Clamps at the top, e.g. step 5, count 8, max 10 gives 10 rather than 13.
		if (this.ItemCount + this._step <= this._maxValue)
		{
			this.ItemCount += this._step;
		}
		else
		{
			this.ItemCount = this._maxValue;
		}
	}

	protected virtual void ClickSubBtn()
	{
		if (this.ItemCount - this._step > this._minValue)
		{
			this.ItemCount -= this._step;
		}
		else
		{
			this.ItemCount = this._minValue;
		}
	}

	protected virtual void ClickSureBtn()
	{
	}

	protected virtual void ClickMinBtn()
	{
		this.ItemCount = this._minValue;
	}

	protected virtual void ClickMaxBtn()
	{
		this.ItemCount = this._maxValue;
	}

	protected virtual void UpdateUI()
	{
		if (this.mItem != null && this._ivtrItem != null)
		{
			this.mCurCount = this.mItem.Count;
			if (this._ivtrItem._countLabel != null)
			{
				this._ivtrItem._countLabel.gameObject.SetActive(true);
				this._ivtrItem._countLabel.text = this.mCurCount.ToString();
			}
		}
		if (this.ItemCount <= this._minValue)
		{
			this._subButton.SetGray(true);
		}
		else
		{
			this._subButton.SetGray(false);
		}
		if (this.ItemCount >= this._maxValue)
		{
			this._addButton.SetGray(true);
		}
		else
		{
			this._addButton.SetGray(false);
		}
		this._inputCount.value = this.ItemCount.ToString();
		this.UpdateSlider();
	}

	private void UpdateSlider()
	{
		// Skipped while the pointer is over the thumb, so a drag in progress is not overwritten.
		if (UICamera.hoveredObject == null || UICamera.hoveredObject != this._countSlider.thumb.gameObject)
		{
			// The handler is removed before setting the value and added back after, so this write
			// does not loop back through SliderValueChange.
			this._countSlider.onChange.Clear();
			this._countSlider.value = (float)(this.ItemCount - this._minValue) / (float)(this._maxValue - this._minValue);
			this._countSlider.onChange.Add(this.mSliderDelegate);
		}
	}

	protected virtual void InputValueChange()
	{
		int count = 1;
		// Text that does not parse falls back to the minimum; parsed values are clamped into the
		// range.
		if (!int.TryParse(this._inputCount.Validate(this._inputCount.value), out count))
		{
			this.ItemCount = this._minValue;
		}
		else
		{
			if (count > this._maxValue)
			{
				this.ItemCount = this._maxValue;
			}
			else
			{
				if (count < this._minValue)
				{
					this.ItemCount = this._minValue;
				}
				else
				{
					this.ItemCount = count;
				}
			}
		}
	}

	protected void ClickItemIcon()
	{
		if (this.mItem != null)
		{
			UIUtility.ShowIvtrItemHover(this.mItem, DlgEquipHover.From.Other, EQUIPMENT_SLOT.INVALID, -1);
		}
	}
}
