/// <summary>
/// Panel with a skip button. If the current camera control is an animation control, the button
/// stops the animation that is playing, and then the panel closes itself.
/// </summary>
public class DlgCameraMove : DlgPanel
{
	public DlgButton _skipBtn;

	public override void OnInit()
	{
		base.OnInit();
		this._skipBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.SkipAnimCallBack));
	}

	public override void OnHide()
	{
		base.OnHide();
	}

	private void SkipAnimCallBack()
	{
		UECamCtrlMan camCtrlMan = UEGlobal.GetCamCtrlMan();
		if (camCtrlMan != null)
		{
			UEAnimCamCtrl curCtrlAsAnim = camCtrlMan.GetCurCtrlAsAnim();
			if (curCtrlAsAnim != null)
			{
				curCtrlAsAnim.StopCurAnim();
			}
		}
		this.Close();
	}
}
