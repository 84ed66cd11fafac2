/*
 * Shows one gem socket. SetGem with tid 0 hides the gem icon and turns the quality sprite a fixed
 * grey. Any other tid builds an item from tid and uses that item for the icon and the quality
 * colour.
 */
using UnityEngine;

public class DlgEquipItemSlot : MonoBehaviour
{
	public UISprite GemIcon;
	public UISprite QualitySp;
	public DlgEquipItemSlot()
	{

	}

	public void SetGem(uint tid)
	{
		if (tid == 0)
		{
			if (GemIcon != null)
			{
				GemIcon.gameObject.SetActive(false);
			}
            if (QualitySp != null)
            {
                QualitySp.color = new Color32(123, 144, 151, 255);
            }
		} 
		else
		{
			UEIvtrItem item = UEIvtrItem.CreateItem(tid, 0, 1, null);
			if(item != null && GemIcon != null)
			{
				GemIcon.gameObject.SetActive(true);
                GemIcon.spriteName = item.GetIconName();
			}
            if (item != null && QualitySp != null)
            {
                QualitySp.color = UEUtility.GetQualityColor32(item.Quality);
            }
		}
	}


	public void Show(bool isShow)
	{
		gameObject.SetActive(isShow);
	}


}
