/*
 * Handles item replies from the server: RegistGSCmdItem binds the reinforce-result handler to its
 * id, and that handler passes the item index to the equip-reinforce dialog as a success or a
 * failure.
 */
using UnityEngine;

public class UEGSCmdItem
{
	public static int On_GSCmd_PLAYER_REINFORCE_RESULT(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerReinforceResult uEGSS2CPlayerReinforceResult = gsCmd as UEGSS2CPlayerReinforceResult;
		DlgEquipReinforce dialog = UEGlobal.GetUIMan().GetDialog<DlgEquipReinforce>();
		// An op_result of 0 takes the success path and any other value the failure path, and the
		// dialog hears of either only while it exists and is shown.
		if (0 == uEGSS2CPlayerReinforceResult.op_result)
		{
			if (dialog != null && dialog.IsShow())
			{
				dialog.ReinforceSucess(uEGSS2CPlayerReinforceResult.item_index);
			}
		}
		else if (dialog != null && dialog.IsShow())
		{
			dialog.ReinforceFail(uEGSS2CPlayerReinforceResult.item_index);
		}
		return 0;
	}

	public static int On_GSCmd_ITEM_TO_MONEY(UEGSCmd gsCmd)
	{
		UEGSS2CItemToMoney uEGSS2CItemToMoney = gsCmd as UEGSS2CItemToMoney;
		return 0;
	}

	public static void RegistGSCmdItem(UEGSCmdHandler handler)
	{
		if (handler == null)
		{
			return;
		}
		handler.RegisterCmdHandler(127, new UEGSCmdHandler.GSCmdHandler(UEGSCmdItem.On_GSCmd_PLAYER_REINFORCE_RESULT));
	}
}
