/*
 * Renders one inventory slot widget. SetItem records the slot index, state and item, then either
 * hides the item visuals (empty or locked) or fills them through SetItemContent. SetItemContent
 * draws the name, icon, quality colours, count, bind, freeze, reinforce level and tag flags. It
 * also requests a purple or orange glow under EffectRoot; the glow loads asynchronously and is
 * stored by a load callback so a later quality change can destroy it. ShowFakeQuality applies the
 * same glow and colour logic from a bare quality number, with no item. Every widget reference is
 * null-checked, so a prefab may leave any of them unassigned.
 */
using System;
using UnityEngine;

public class DlgInventoryItem : MonoBehaviour
{
	/// <summary>
	/// Slot state passed to SetItem: Occupied draws the item, Empty hides it, and Locked hides it
	/// and shows _lock.
	/// </summary>
	public enum State
	{
		Occupied,
		Empty,
		Locked
	}

	private const string ORANGE_EFFECTPATH = "Effect&UI&Prefabs&UI_Orange_Effect";

	private const string PURPLE_EFFECTPATH = "Effect&UI&Prefabs&UI_Purple_Effect";

	/// <summary>
	/// Stays -1 until SetItem(int, State, ...) assigns a pack position; the other SetItem overloads
	/// leave it unchanged.
	/// </summary>
	public int PackIndex = -1;

	public UISprite _icon;

	public UISprite _iconBg;

	public UISprite _frame;

	public UISprite _defaultIcon;

	public UISprite _bindLock;

	public UISprite _levelSp;

	public UILabel _nameLabel;

	public UILabel _countLabel;

	public UILabel _reinforce;

	public GameObject _freeze;

	public UILabel TotalNumLabel;

	public UEIvtrItem IvtrItem;

	public GameObject EffectRoot;

	public GameObject OrangeRoot;

	public GameObject PurpleRoot;

	public GameObject NewGetTag;

	public GameObject BetterFPTag;

	public GameObject CanNotPutTag;

	/// <summary>
	/// When true, a count of one or less hides the count label; when false, the label stays active
	/// and only its text is cleared.
	/// </summary>
	public bool ActiveCountLabelIfOne;

	/// <summary>
	/// Glow effects are stored by the AddUIEffect load callbacks; null means none is stored and a
	/// new one may be requested.
	/// </summary>
	private UIEffect mOrangeEffect;

	private UIEffect mPurpleEffect;

	public GameObject _lock;

	private UIEffectNode mEffectNode;

	public State IvtrSlotState
	{
		get;
		set;
	}

	private void Start()
	{
		// The effect node is looked up once, so ResetEffectDepth does nothing if EffectRoot has no
		// UIEffectNode.
		if (EffectRoot != null)
		{
			mEffectNode = EffectRoot.GetComponent<UIEffectNode>();
		}
	}

	public void ShowFakeQuality(int Quality)
	{
		// Quality 4 requests the purple glow and 5 the orange one; any other value destroys a
		// stored glow of that kind. The name label and frame are tinted from the same number.
		if (Quality == 4)
		{
			if (mPurpleEffect == null && EffectRoot != null)
			{
				// Skipped while a glow is stored, so calls made after the callback has run reuse
				// the existing effect.
				UEGlobal.AddUIEffect("Effect&UI&Prefabs&UI_Purple_Effect", EffectRoot.transform, AddPurpleEffectCallBack, null);
			}
		}
		else if (mPurpleEffect != null)
		{
			mPurpleEffect.Destory();
			mPurpleEffect = null;
		}
		if (Quality == 5)
		{
			if (mOrangeEffect == null && EffectRoot != null)
			{
				UEGlobal.AddUIEffect("Effect&UI&Prefabs&UI_Orange_Effect", EffectRoot.transform, AddOrangeEffectCallBack, null);
			}
		}
		else if (mOrangeEffect != null)
		{
			mOrangeEffect.Destory();
			mOrangeEffect = null;
		}
		if (_nameLabel != null)
		{
			_nameLabel.color = UEUtility.GetQualityColor32(Quality);
		}
		if (_frame != null)
		{
			_frame.color = UEUtility.GetQualityColor32(Quality);
		}
	}

	/// <summary>
	/// Full slot setup for pack grids. _lock is hidden first so that a reused slot does not keep
	/// it; only the Locked case turns it back on.
	/// </summary>
	public void SetItem(int packIndex, State st, UEIvtrItem item = null)
	{
		PackIndex = packIndex;
		IvtrSlotState = st;
		IvtrItem = item;
		if (_lock != null)
		{
			_lock.SetActive(false);
		}
		switch (st)
		{
		case State.Empty:
			ShowItem(false);
			break;
		case State.Locked:
			ShowItem(false);
			if (_lock != null)
			{
				_lock.SetActive(true);
			}
			break;
		case State.Occupied:
			SetItemContent();
			break;
		}
	}

	/// <summary>
	/// Shows an item from its template id by looking up its info, without changing PackIndex or
	/// IvtrSlotState.
	/// </summary>
	public void SetItem(uint tid)
	{
		SetItem(UEDataUtil.GetIvrtInfo(tid));
	}

	/// <summary>
	/// A count of -1 keeps the item's own count drawn by SetItemContent; any other value overrides
	/// it afterwards. A null item hides the visuals and destroys the glows.
	/// </summary>
	public void SetItem(UEIvtrItem item, int count = -1)
	{
		IvtrItem = item;
		if (_lock != null)
		{
			_lock.SetActive(false);
		}
		SetItemContent();
		if (count != -1)
		{
			SetItemCount(count);
		}
	}

	/// <summary>
	/// Toggles the optional widgets together, with the default icon as the inverse of the rest.
	/// Showing does not turn on OrangeRoot or PurpleRoot, because SetItemContent decides those, but
	/// hiding forces them off. The icon background is dimmed to 0.4 alpha rather than hidden.
	/// </summary>
	protected virtual void ShowItem(bool isShow)
	{
		if (_bindLock != null)
		{
			_bindLock.gameObject.SetActive(isShow);
		}
		if (_freeze != null)
		{
			_freeze.SetActive(isShow);
		}
		if (_defaultIcon != null)
		{
			_defaultIcon.gameObject.SetActive(!isShow);
		}
		if (_icon != null)
		{
			_icon.gameObject.SetActive(isShow);
		}
		if (_iconBg != null)
		{
			if (isShow)
			{
				_iconBg.alpha = 1f;
			}
			else
			{
				_iconBg.alpha = 0.4f;
			}
		}
		if (_countLabel != null)
		{
			_countLabel.gameObject.SetActive(isShow);
		}
		if (_frame != null)
		{
			_frame.gameObject.SetActive(isShow);
		}
		if (_nameLabel != null)
		{
			_nameLabel.gameObject.SetActive(isShow);
		}
		if (_reinforce != null)
		{
			_reinforce.gameObject.SetActive(isShow);
		}
		if (_levelSp != null)
		{
			_levelSp.gameObject.SetActive(isShow);
		}
		if (TotalNumLabel != null)
		{
			TotalNumLabel.gameObject.SetActive(isShow);
		}
		if (EffectRoot != null)
		{
			EffectRoot.SetActive(isShow);
		}
		if (OrangeRoot != null && !isShow)
		{
			OrangeRoot.SetActive(false);
		}
		if (PurpleRoot != null && !isShow)
		{
			PurpleRoot.SetActive(false);
		}
		if (NewGetTag != null)
		{
			NewGetTag.SetActive(isShow);
		}
		if (BetterFPTag != null)
		{
			BetterFPTag.SetActive(isShow);
		}
		if (CanNotPutTag != null)
		{
			CanNotPutTag.SetActive(isShow);
		}
	}

	/// <summary>
	/// IvtrItem must be non-null, because it is dereferenced; SetItemContent calls this only in its
	/// non-null branch.
	/// </summary>
	public void reFreshFlag()
	{
		if (BetterFPTag != null)
		{
			if (IvtrItem.IsEquipment())
			{
				bool active = UIUtility.IsEquipBetter(IvtrItem as UEIvtrEquip);
				BetterFPTag.SetActive(active);
			}
			else
			{
				BetterFPTag.SetActive(false);
			}
		}
		if (NewGetTag != null)
		{
			NewGetTag.SetActive(IvtrItem.ShowNewTag);
		}
	}

	/// <summary>
	/// Calls ShowItem(true) first and then narrows the bind lock, freeze, level sprite and tags to
	/// what the item has, so this order matters.
	/// </summary>
	protected virtual void SetItemContent()
	{
		if (IvtrItem != null)
		{
			ShowItem(true);
			if (_nameLabel != null)
			{
				_nameLabel.text = IvtrItem.Name;
				UIUtility.AppendDebugID(_nameLabel, IvtrItem.Tid);
				_nameLabel.color = UEUtility.GetQualityColor32(IvtrItem.Quality);
			}
			if (_icon != null)
			{
				_icon.spriteName = IvtrItem.GetIconName();
			}
			if (IvtrItem.Quality == (int)ID_COLOR.PURPLE)
			{
				if (mPurpleEffect == null && EffectRoot != null)
				{
					UEGlobal.AddUIEffect("Effect&UI&Prefabs&UI_Purple_Effect", EffectRoot.transform, AddPurpleEffectCallBack, null);
				}
			}
			else if (mPurpleEffect != null)
			{
				mPurpleEffect.Destory();
				mPurpleEffect = null;
			}
			if (IvtrItem.Quality == (int)ID_COLOR.ORANGE)
			{
				if (mOrangeEffect == null && EffectRoot != null)
				{
					UEGlobal.AddUIEffect("Effect&UI&Prefabs&UI_Orange_Effect", EffectRoot.transform, AddOrangeEffectCallBack, null);
				}
			}
			else if (mOrangeEffect != null)
			{
				mOrangeEffect.Destory();
				mOrangeEffect = null;
			}
			// A suite root lights up only for equipment of the matching quality with ShowSuiteFlag
			// set. Non-equipment forces both roots and the cannot-equip tag off.
			if (IvtrItem is UEIvtrEquip)
			{
				UEIvtrEquip uEIvtrEquip = IvtrItem as UEIvtrEquip;
				if (OrangeRoot != null)
				{
					if (uEIvtrEquip != null && uEIvtrEquip.Quality == (int)ID_COLOR.ORANGE && uEIvtrEquip.ShowSuiteFlag)
					{
						OrangeRoot.SetActive(true);
					}
					else
					{
						OrangeRoot.SetActive(false);
					}
				}
				if (PurpleRoot != null)
				{
					if (uEIvtrEquip != null && uEIvtrEquip.Quality == (int)ID_COLOR.PURPLE && uEIvtrEquip.ShowSuiteFlag)
					{
						PurpleRoot.SetActive(true);
					}
					else
					{
						PurpleRoot.SetActive(false);
					}
				}
				if (CanNotPutTag != null)
				{
					if (uEIvtrEquip != null)
					{
						// The tag shows when the equipment cannot be put on.
						CanNotPutTag.SetActive(!uEIvtrEquip.CanEquipPutOnBase(true));
					}
					else
					{
						CanNotPutTag.SetActive(false);
					}
				}
			}
			else
			{
				if (OrangeRoot != null)
				{
					OrangeRoot.SetActive(false);
				}
				if (PurpleRoot != null)
				{
					PurpleRoot.SetActive(false);
				}
				if (CanNotPutTag != null)
				{
					CanNotPutTag.SetActive(false);
				}
			}
			SetItemCount(IvtrItem.Count);
			if (TotalNumLabel != null)
			{
				// Shows the total held across the host pack set for this template id, or "0" when
				// there is no pack set.
				TotalNumLabel.text = ((UEGlobal.GetHostPackSet() == null) ? "0" : UEGlobal.GetHostPackSet().GetItemNum(IvtrItem.Tid, true).ToString());
			}
			if (_frame != null)
			{
				_frame.color = UEUtility.GetQualityColor32(IvtrItem.Quality);
			}
			if (_bindLock != null)
			{
				_bindLock.gameObject.SetActive(IvtrItem.IsBind());
			}
			UEIvtrEquip uEIvtrEquip2 = IvtrItem as UEIvtrEquip;
			if (uEIvtrEquip2 != null && _reinforce != null)
			{
				// Reinforce level 3 renders as "+3"; level 0 clears the text.
				if (uEIvtrEquip2.EquipProp.level > 0)
				{
					_reinforce.text = "+" + uEIvtrEquip2.EquipProp.level;
				}
				else
				{
					_reinforce.text = string.Empty;
				}
			}
			if (_freeze != null)
			{
				_freeze.SetActive(IvtrItem.Frozen);
			}
			if (_levelSp != null)
			{
				uint levelPathId = IvtrItem.GetLevelPathId();
				// A path id of 0 means no level badge, so the sprite is hidden.
				if (levelPathId != 0)
				{
					_levelSp.spriteName = UIUtility.GetSpNameById(levelPathId);
					_levelSp.gameObject.SetActive(true);
				}
				else
				{
					_levelSp.gameObject.SetActive(false);
				}
			}
			reFreshFlag();
		}
		else
		{
			// With no item, everything is hidden and any stored glows are destroyed, unlike the
			// Empty path of SetItem, which only hides.
			ShowItem(false);
			if (mOrangeEffect != null)
			{
				mOrangeEffect.Destory();
				mOrangeEffect = null;
			}
			if (mPurpleEffect != null)
			{
				mPurpleEffect.Destory();
				mPurpleEffect = null;
			}
		}
	}

	/// <summary>
	/// Load callbacks for AddUIEffect store the created effect so that later quality changes can
	/// destroy it.
	/// </summary>
	private void AddPurpleEffectCallBack(UIEffect effect)
	{
		mPurpleEffect = effect;
	}

	private void AddOrangeEffectCallBack(UIEffect effect)
	{
		mOrangeEffect = effect;
	}

	private void ResetEffectDepth()
	{
		if (mEffectNode != null)
		{
			mEffectNode.ResetRenderQueue(false);
		}
	}

	/// <summary>
	/// Counts above 1 show the number, for example 5 shows "5"; for 1 or less,
	/// ActiveCountLabelIfOne decides between hiding and emptying the label.
	/// </summary>
	private void SetItemCount(int count)
	{
		if (_countLabel != null)
		{
			if (count > 1)
			{
				_countLabel.gameObject.SetActive(true);
				_countLabel.text = count.ToString();
			}
			else if (ActiveCountLabelIfOne)
			{
				_countLabel.gameObject.SetActive(false);
			}
			else
			{
				_countLabel.text = string.Empty;
			}
		}
	}
}
