/*
 * Marks a screen touch point with a short animation. ShowTouchPos creates the panel from the
 * "Update/DlgTouchScreen" resource on first use and caches it in a static field. SetPos then moves
 * Offset to the matching world position, shows the panel and plays its Hide tween.
 */
using UnityEngine;

public class DlgTouchScreen : DlgPanel
{
	private static DlgTouchScreen msDlgTouchScreen;
	public Transform Offset;
	public GameObject PadObj;
	public GameObject PhoneObj;
    public static void ShowTouchPos(Vector3 screenPos)
	{
		if(msDlgTouchScreen == null)
		{
			// If creation returns null nothing is shown, and the next call tries to create it
			// again.
			msDlgTouchScreen = DlgPanel.CreateFromResource<DlgTouchScreen>("Update/DlgTouchScreen");
		}

		if(msDlgTouchScreen != null)
		{
			msDlgTouchScreen.SetPos(screenPos);
		}
	}

	public override void OnInit()
	{
		base.OnInit();

		if(UEGlobal.GetUIMan().GetAdapter() !=  null)
		{
			// The phone flag turns one of PhoneObj and PadObj on and the other off.
			ShowPadObj(UEGlobal.GetUIMan().GetAdapter().IsPhone());
		}
	}

	private void ShowPadObj(bool isPhone)
	{
		if(PadObj != null)
		{
			PadObj.SetActive(!isPhone);
		}
		if(PhoneObj != null)
		{
			PhoneObj.SetActive(isPhone);
		}
	}

    /// <summary>
    /// 根据窗口设置触点坐标
    /// </summary>
    /// <param name="screenPos">Screen pos.</param>
    public void SetPos(Vector3 screenPos)
	{
		if(Offset != null)
		{
			Offset.position = UEUITools.GetWorldPos(screenPos);
		}
		Show();
		Play();
    }
    /// <summary>
    /// 播放动画
    /// </summary>
	public void Play()
	{
		//播动画
		UEUITools.PlayTween(this, (int)EnumTweenType.Hide, true, "Hide", false);
	}

	public override void ResetLayer()
	{
		NGUITools.SetLayer(this.gameObject, (int)RES_LAYER.LAYER_SCREEN_SHOW);
	}
}
