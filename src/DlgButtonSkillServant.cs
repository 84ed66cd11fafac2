/*
 * Extends the skill button's notice with two markers. Showing the notice turns on exactly one of
 * them: the inactive marker when the host servant can activate a servant shape, the locked marker
 * otherwise. Hiding the notice turns both off.
 */
using UnityEngine;

public class DlgButtonSkillServant : DlgButtonSkill
{
	public GameObject NoticeLockedObj;

	public GameObject NoticeInactivedObj;

	public override void ShowNotice(bool isShow)
	{
		base.ShowNotice(isShow);
		if (isShow)
		{
			// Both markers must be set; if either is missing, only the base notice changes.
			if (this.NoticeLockedObj == null || this.NoticeInactivedObj == null)
			{
				return;
			}
			if (UEGlobal.GetHostServant() != null && UEGlobal.GetHostServant().CanActiveServantShape())
			{
				this.NoticeLockedObj.SetActive(false);
				this.NoticeInactivedObj.SetActive(true);
			}
			else
			{
				this.NoticeLockedObj.SetActive(true);
				this.NoticeInactivedObj.SetActive(false);
			}
		}
		else
		{
			if (this.NoticeLockedObj != null)
			{
				this.NoticeLockedObj.SetActive(false);
			}
			if (this.NoticeInactivedObj != null)
			{
				this.NoticeInactivedObj.SetActive(false);
			}
		}
	}
}
