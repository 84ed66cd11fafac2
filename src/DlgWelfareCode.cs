/*
 * A gift-code panel. The claim button is enabled on each tick only while the input has text. On
 * click, the code is checked character by character, upper-cased and sent as bytes.
 */
using UnityEngine;

public class DlgWelfareCode : DlgWelfareBase
{
	public UIInput CodeInput;
	public DlgButton GetPrizeBtn;
	public override void OnInit()
	{
		base.OnInit();
		if(GetPrizeBtn != null)
		{
			GetPrizeBtn.SetOnClickCallback(PrizeBtnOnClick);
		}
	}
	private void PrizeBtnOnClick()
	{
		if (CodeInput != null)
		{
			if (string.IsNullOrEmpty(CodeInput.value))
			{
				return;
			}
			
			char[] codeArray = CodeInput.value.ToCharArray();
			byte[] codeByteArray = new byte[codeArray.Length];
			// Any character rejected by IsLetterOrNum aborts with an error notice before anything
			// is sent. Each accepted character is cast to a byte, so "ab1" is sent as the bytes
			// 65, 66 and 49.
			for(int i = 0; i < codeByteArray.Length; ++i)
			{
				if(!CommonUtility.IsLetterOrNum(codeArray[i]))
				{
					UEGlobal.ShowNotify(UEGlobal.GetString("WELFARE_GIFT_CARD_NUM_INVALIDE"), DlgTipMan.MessageType.ERROR);
					return;
				}
				codeArray[i] = char.ToUpper(codeArray[i]);
				codeByteArray[i] = (byte)codeArray[i];
			}
			UEC2SCmd.UseGiftCard(codeByteArray);
		}
	}
	protected override void Tick()
	{
		base.Tick();
		if(GetPrizeBtn != null && CodeInput != null)
		{
			GetPrizeBtn.SetEnable(!string.IsNullOrEmpty(CodeInput.value));
		}
	}
}
