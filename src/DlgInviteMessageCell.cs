/*
 * One invite row with accept and decline buttons. ShowMessage stores the message property and
 * resets a timer. Tick hides the row once the message centre no longer has that invite, and after
 * 5 seconds auto-accepts friend or team invites when the game settings enable it for that type.
 * After 10 seconds it asks the parent DlgInviteMessage to move invites into the message ball. Both
 * buttons report the choice to the message centre, hide the row and call Clear.
 */
using UnityEngine;

public class DlgInviteMessageCell : DlgChild
{
	private const float TOTAL_TIME = 10f;

	private const float ACCEPT_TIME = 5f;

	public DlgButton OkBtn;

	public DlgButton CancelBtn;

	public UILabel Label;

	public UILabel TweenLabel;

	public UEMessageCenterMan.MessageDelegate CallBack;

	private float mCurrentTime;

	private UEMessageCenterMan.UEMessageProperty mProperty;

	public override void OnInit()
	{
		base.OnInit();
		if (OkBtn != null)
		{
			OkBtn.SetOnClickCallback(OnOkClickHandler);
		}
		if (CancelBtn != null)
		{
			CancelBtn.SetOnClickCallback(OnCancelHandler);
		}
	}

	private void OnOkClickHandler()
	{
		UEMessageCenterMan messageCenter = UEGlobal.GetMessageCenter();
		if (messageCenter != null)
		{
			messageCenter.ClickProperty(mProperty, true);
		}
		Hide();
		Clear();
	}

	private void OnCancelHandler()
	{
		UEMessageCenterMan messageCenter = UEGlobal.GetMessageCenter();
		if (messageCenter != null)
		{
			messageCenter.ClickProperty(mProperty, false);
		}
		Hide();
		Clear();
	}

	/// <summary>
	/// Called after Hide, so the parent's CheckClose sees this cell as hidden and can close the
	/// panel once both cells are.
	/// </summary>
	public void Clear()
	{
		CallBack = null;
		mProperty.clear();
		DlgInviteMessage dialog = UEGlobal.GetUIMan().GetDialog<DlgInviteMessage>();
		if (dialog != null)
		{
			dialog.CheckClose();
		}
	}

	public void ShowMessage(UEMessageCenterMan.UEMessageProperty property)
	{
		if (Label != null)
		{
			Label.text = property.Str;
		}
		if (TweenLabel != null)
		{
			TweenLabel.text = property.Str;
		}
		CallBack = null;
		CallBack = property.CallBack;
		mCurrentTime = 0f;
		mProperty = property;
		Show();
	}

	public override void OnShow()
	{
		base.OnShow();
		UEUITools.PlayTween(base.gameObject, 1, true, false);
	}

	protected override void Tick()
	{
		base.Tick();
		UEMessageCenterMan messageCenter = UEGlobal.GetMessageCenter();
		if (messageCenter == null)
		{
			return;
		}
		if (!messageCenter.HaveInviteProperty(mProperty.sid))
		{
			Hide();
			Clear();
			return;
		}
		mCurrentTime += Time.deltaTime;
		// Nothing more happens during the first 5 seconds.
		if (!(mCurrentTime >= 5f))
		{
			return;
		}
		UEMessageCenterMan.InviteInfo inviteInfo = mProperty.obj as UEMessageCenterMan.InviteInfo;
		if (inviteInfo != null)
		{
			if (inviteInfo.InvType == UEMessageCenterMan.InviteType.FriendInvite)
			{
				if (UEGlobal.GetConfig().GameSet.friendInvited)
				{
					mCurrentTime = 0f;
					OnOkClickHandler();
					return;
				}
			}
			else if ((inviteInfo.InvType == UEMessageCenterMan.InviteType.TeamInvite || inviteInfo.InvType == UEMessageCenterMan.InviteType.TeamApply || inviteInfo.InvType == UEMessageCenterMan.InviteType.TeamInviteSuggest) && UEGlobal.GetConfig().GameSet.teamInvited)
			{
				mCurrentTime = 0f;
				OnOkClickHandler();
				return;
			}
		}
		// Reached only when the invite was not auto-accepted; the timer restarts after the fly
		// request.
		if (mCurrentTime >= 10f)
		{
			mCurrentTime = 0f;
			AddToMessageBall();
		}
	}

	public void AddToMessageBall()
	{
		// Skipped when the stored property has been cleared or the parent is not a
		// DlgInviteMessage.
		if (!mProperty.isNull() && ParentPanel is DlgInviteMessage)
		{
			(ParentPanel as DlgInviteMessage).FlyToMessageBall();
		}
	}
}
