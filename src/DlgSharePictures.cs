/*
 * Closes the panel on the quit button and captures a main-camera screenshot on the share button; a
 * button left unassigned gets no handler.
 */
using UnityEngine;

public class DlgSharePictures : DlgPanel
{
	public DlgButton QuitBtn;
	public DlgButton ShareBtn;

	public override void OnInit()
	{
		base.OnInit();

		if(QuitBtn != null)
			QuitBtn.SetOnClickCallback(OnQuitClicked);

		if(ShareBtn != null)
			ShareBtn.SetOnClickCallback(OnShareClicked);
	}

	private void OnQuitClicked()
	{
		Close();
	}

	private void OnShareClicked()
	{
		UEUITools.CaptureScreenByWay(UEConfig.ScreenShotType.SST_MAINCAMERA);
	}
}
