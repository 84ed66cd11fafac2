/*
 * Shows gem inlay slots on an equipment inventory cell. Slots holds one slot group per possible
 * slot count, and the group at the equipment's slot number minus one is the only one shown and
 * filled with inlaid gem ids.
 */
using UnityEngine;

public class DlgGemEquipItem : DlgInventoryItem {
	
	[System.Serializable]
	public class SlostNum
	{
		public DlgEquipItemSlot[] slots = null;
		
		public void Show(bool isShow)
		{
			if (slots != null)
			{
				for(int i=0; i< slots.Length; i++)
				{
					if (slots[i] != null)
						slots[i].Show(isShow);
				}
			}
		}
	}

	public DlgGemEquipItem.SlostNum[] Slots = null;

	override protected void SetItemContent()
	{
		// Gem slots are refreshed before the base item content is set.
		RefreshGemSlot();
		
		base.SetItemContent ();
	}

	override protected void ShowItem(bool isShow)
	{
		base.ShowItem(isShow);
		
		UEIvtrEquip equip = IvtrItem as UEIvtrEquip;
		if (equip == null || equip.GetSlotNum() == 0)
		{
			if (Slots != null)
			{
				for(int i=0;i<Slots.Length;i++)
				{
					if (Slots[i] != null)
					{
						Slots[i].Show(false);
					}
				}
			}
		}
		else
		{
			// An item with 3 slots uses group 2, and every other group is hidden.
			uint slotType = (uint)(equip.GetSlotNum()-1);
			if (Slots != null)
			{
				for (int i=0;i<Slots.Length;i++)
				{
					if ( i == slotType )
					{
						Slots[i].Show(isShow);
					}
					else
					{
						Slots[i].Show(false);
					}
				}
			}
		}
	}

	public void RefreshGemSlot()
	{
		UEIvtrEquip equip = IvtrItem as UEIvtrEquip;
		if (equip != null && equip.GetSlotNum() != 0)
		{
			int slotType = equip.GetSlotNum() -1;
			uint[] gem = equip.GetInlayGem();
			// Slot counts with no matching group are skipped and nothing is filled.
			if (Slots != null && slotType < Slots.Length && Slots[slotType] != null && Slots[slotType].slots != null)
			{
				for(int i=0;i<Slots[slotType].slots.Length;i++)
				{
					// Slots past the end of the inlaid gem array are not updated and keep their
					// previous gem.
					if (i < gem.Length)
					{
						Slots[slotType].slots[i].SetGem(gem[i]);
					}
				}
			}
		}
	}
}
