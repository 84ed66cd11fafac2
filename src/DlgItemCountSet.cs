/// <summary>
/// Count picker whose confirm closes it and passes the count to an open DlgMailEdit; it defaults to
/// _maxValue.
/// </summary>
public class DlgItemCountSet : DlgItemCountSetBase
{
	protected override void ClickSureBtn()
	{
		base.ClickSureBtn();
		Close();
		DlgMailEdit dialog = UEGlobal.GetUIMan().GetDialog<DlgMailEdit>();
		if (dialog != null)
		{
			dialog.SetItemCount(ItemCount);
		}
	}

	protected override int GetDefaultItemCount()
	{
		return _maxValue;
	}
}
