/*
 * Rename dialog. OnInit wires the buttons and the rename card item from the special ID config, and
 * updateView shows either the held card count or the cash cost. OK validates the typed name, then
 * RenameCostJuagement asks the player to confirm paying with one card or, without a card, with
 * cash. A card is used whenever at least one is held. BuyCallback repeats the validation and the
 * payment check on the name carried through the message box, then sends the rename command.
 */
using UnityEngine;

public class DlgChangeName : DlgPanel
{
	/// <summary>
	/// Number of rename cards one rename uses; CheckItemEnough and the displayed texts use the same
	/// count of 1.
	/// </summary>
	private const int CARDCOST = 1;

	public UIInput _newName;

	public DlgButton _btnOK;

	public DlgButton _randomName;

	public GameObject card;

	public UILabel cardNum;

	public DlgInventoryItem carditem;

	public DlgButton cardBtn;

	public GameObject gold;

	public UILabel goldNum;

	public UISprite goldSprite;

	public override void OnInit()
	{
		base.OnInit();
		if (this._btnOK != null)
		{
			this._btnOK.SetOnClickCallback(new DlgButton.ButtonDelegate(this.OnClickOK));
		}
		if (this._randomName != null)
		{
			// When random names are disabled for the district, the random-name button is hidden
			// instead of wired.
			if (UEDistrictConf.IsEnableRadomName())
			{
				this._randomName.SetOnClickCallback(new DlgButton.ButtonDelegate(this.OnCommandRandomName));
			}
			else
			{
				this._randomName.gameObject.SetActive(false);
			}
		}
		if (this.cardBtn != null)
		{
			this.cardBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.ItemBtnOnClick));
		}
		if (this.carditem != null)
		{
			SPECIAL_ID_CONFIG specialIDConfig = UEDataUtil.GetSpecialIDConfig();
			if (specialIDConfig != null)
			{
				// Shows the rename item taken from the config; without a config the slot is left
				// unset.
				this.carditem.SetItem((uint)specialIDConfig.rename_role_item_tid);
			}
		}
		this.updateView();
	}

	/// <summary>
	/// Outputs the held count of the rename item and returns true when it is at least one. With no
	/// config or no pack set, the count is 0 and the result is false.
	/// </summary>
	public bool CheckItemEnough(out int haveNum)
	{
		haveNum = 0;
		SPECIAL_ID_CONFIG specialIDConfig = UEDataUtil.GetSpecialIDConfig();
		if (specialIDConfig != null)
		{
			haveNum = ((UEGlobal.GetHostPackSet() != null) ? UEGlobal.GetHostPackSet().GetItemNum((uint)specialIDConfig.rename_role_item_tid, true) : 0);
			return haveNum >= 1;
		}
		return false;
	}

	public void updateView()
	{
		SPECIAL_ID_CONFIG specialIDConfig = UEDataUtil.GetSpecialIDConfig();
		if (specialIDConfig != null)
		{
			int cardCount;
			bool hasCard = this.CheckItemEnough(out cardCount);
			if (this.card != null)
			{
				// Exactly one of the card and gold groups is shown: the card group when a card is
				// held, the gold group otherwise.
				this.card.SetActive(hasCard);
			}
			if (this.gold != null)
			{
				this.gold.SetActive(!hasCard);
			}
			if (this.cardNum != null)
			{
				this.cardNum.color = ((!hasCard) ? Color.red : Color.white);
				// Shows needed/held: holding 3 cards gives 1/3 in white, holding none gives 1/0 in
				// red.
				this.cardNum.text = 1.ToString() + "/" + cardCount;
			}
			UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
			if (hostTreasure != null)
			{
				if (this.goldSprite != null)
				{
					this.goldSprite.spriteName = "common_ico_diamond_gold";
				}
				if (this.goldNum != null)
				{
					long newCash = 0L;
					// The gold label turns red when CheckCash reports the cash is short, and it
					// reads the cost followed by the current cash text.
					this.goldNum.color = ((!hostTreasure.CheckCash((long)specialIDConfig.rename_role_cash, ref newCash, false, false)) ? Color.red : Color.white);
					this.goldNum.text = specialIDConfig.rename_role_cash.ToString() + "/" + hostTreasure.GetCashStr();
				}
			}
		}
	}

	private void ItemBtnOnClick()
	{
		SPECIAL_ID_CONFIG specialIDConfig = UEDataUtil.GetSpecialIDConfig();
		if (specialIDConfig != null)
		{
			UIUtility.ShowIvtrItemHover((uint)specialIDConfig.rename_role_item_tid, DlgEquipHover.From.Other);
		}
	}

	private void OnCommandRandomName()
	{
		if (this._newName != null)
		{
			string randomName = UIRandomname.GetRandomName();
			this._newName.value = randomName;
		}
	}

	private void OnClickOK()
	{
		if (this._newName != null)
		{
			// Strips newlines, then checks in this order: empty, one character or fewer, longer
			// than the district maximum, then CheckNameBadWords; the first failure shows its
			// error. For example, "a" gets TOLITTLE_NAME.
			string name = UEUITools.RemoveNewLine(this._newName.value);
			if (string.IsNullOrEmpty(name))
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("EMPTY_NAME"), DlgTipMan.MessageType.ERROR, false);
			}
			else if (name.Length <= 1)
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("TOLITTLE_NAME"), DlgTipMan.MessageType.ERROR, false);
			}
			else if (name.Length > UEDistrictConf.GetMaxNameLen())
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("TOLONG_NAME"), DlgTipMan.MessageType.ERROR, false);
			}
			else if (UEGlobal.CheckNameBadWords(name))
			{
				this.RenameCostJuagement();
			}
			else
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("INVALID_NAME"), DlgTipMan.MessageType.ERROR, false);
			}
		}
	}

	private void RenameCostJuagement()
	{
		// The name is read again from the input and handed to the message box as its first info
		// value, so BuyCallback receives it back as newName.
		string name = UEUITools.RemoveNewLine(this._newName.value);
		SPECIAL_ID_CONFIG specialIDConfig = UEDataUtil.GetSpecialIDConfig();
		if (specialIDConfig != null)
		{
			int cardCount;
			if (this.CheckItemEnough(out cardCount))
			{
				UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, string.Format(UEGlobal.GetString("RENAME_UES_ITEM"), 1), string.Empty, new DlgMsgBox.DelegateMsgBox(this.BuyCallback), name, null, null, false, false, false);
			}
			else
			{
				UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
				if (hostTreasure != null)
				{
					long renameCash = (long)specialIDConfig.rename_role_cash;
					long newCash = 0L;
					// Without a card, cash is checked against rename_role_cash. The confirmation
					// appears only when CheckCash passes; otherwise a not-enough notice is shown.
					if (hostTreasure.CheckCash(renameCash, ref newCash, false, true))
					{
						UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, string.Format(UEGlobal.GetString("RENAME_UES_BINDCASH"), renameCash), string.Empty, new DlgMsgBox.DelegateMsgBox(this.BuyCallback), name, null, null, false, false, false);
					}
					else
					{
						UEGlobal.ShowNotify(UEGlobal.GetString("RENAME_ERROR_NOT_ENOUGH"), DlgTipMan.MessageType.ERROR, false);
					}
				}
			}
		}
	}

	public void BuyCallback(DlgMsgBox.MB_BUTTON btn, object newName = null, object info2 = null, object info3 = null)
	{
		// Only OK does anything. The name checks and the card-or-cash check are repeated here
		// against current holdings, so the rename is sent only if they still pass when the button
		// is clicked.
		if (btn == DlgMsgBox.MB_BUTTON.OK)
		{
			if (newName.ToString() == string.Empty)
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("EMPTY_NAME"), DlgTipMan.MessageType.ERROR, false);
			}
			else if (newName.ToString().Length <= 1)
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("TOLITTLE_NAME"), DlgTipMan.MessageType.ERROR, false);
			}
			else if (newName.ToString().Length > UEDistrictConf.GetMaxNameLen())
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("TOLONG_NAME"), DlgTipMan.MessageType.ERROR, false);
			}
			else if (UEGlobal.CheckNameBadWords(newName.ToString()))
			{
				SPECIAL_ID_CONFIG specialIDConfig = UEDataUtil.GetSpecialIDConfig();
				if (specialIDConfig != null)
				{
					int cardCount;
					if (this.CheckItemEnough(out cardCount))
					{
						// The card path and the cash path send the same rename command with the
						// same false argument.
						UEC2SCmd.UEGSC2SRename(newName.ToString(), false);
					}
					else
					{
						UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
						if (hostTreasure != null)
						{
							long newCash = 0L;
							if (hostTreasure.CheckCash((long)specialIDConfig.rename_role_cash, ref newCash, false, true))
							{
								UEC2SCmd.UEGSC2SRename(newName.ToString(), false);
							}
							else
							{
								UEGlobal.ShowNotify(UEGlobal.GetString("RENAME_ERROR_NOT_ENOUGH"), DlgTipMan.MessageType.ERROR, false);
							}
						}
					}
				}
			}
			else
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("INVALID_NAME"), DlgTipMan.MessageType.ERROR, false);
			}
		}
	}
}
