/*
 * Pop-up holding up to two invite cells. AddMessage puts a new invite in the first free cell while
 * the message centre lists two or fewer invites; with more, it hides both cells and flies an
 * effect toward the next message ball of DlgMessageCenter. Tick ends the flight after FlyTime
 * seconds, releases the effect, adds the first pending invite as a message ball and closes the
 * panel. Without a flight, Tick closes the panel once both cells are hidden.
 */
using System;
using UnityEngine;

public class DlgInviteMessage : DlgPanel
{
	public DlgInviteMessageCell _cell1;

	public DlgInviteMessageCell _cell2;

	public GameObject EffectNode;

	public string EffectPath = "Effect&UI&Prefabs&UI_JingYanHuoDe";

	public float FlyTime = 0.5f;

	/// <summary>
	/// True from the start of a flight until Tick finishes it, which prevents a second flight from
	/// starting.
	/// </summary>
	private bool effectFly;

	private float beginTime;

	public override void OnInit()
	{
		base.OnInit();
		if (_cell1 != null)
		{
			_cell1.OnInit();
			_cell1.Hide();
		}
		if (_cell2 != null)
		{
			_cell2.OnInit();
			_cell2.Hide();
		}
	}

	public override void OnShow()
	{
		base.OnShow();
		effectFly = false;
	}

	public void AddMessage(UEMessageCenterMan.UEMessageProperty property)
	{
		UEMessageCenterMan messageCenter = UEGlobal.GetMessageCenter();
		if (messageCenter == null)
		{
			return;
		}
		System.Collections.Generic.List<UEMessageCenterMan.UEMessageProperty> invitePropertyList = messageCenter.InvitePropertyList;
		// If both cells are busy, the new invite gets no cell here.
		if (invitePropertyList.Count <= 2)
		{
			if (property.Type == UEMessageCenterMan.MessageType.Invite)
			{
				if (!_cell1.IsShow())
				{
					_cell1.ShowMessage(property);
					_cell1.Show();
				}
				else if (!_cell2.IsShow())
				{
					_cell2.ShowMessage(property);
					_cell2.Show();
				}
			}
		}
		else if (!effectFly)
		{
			FlyToMessageBall();
		}
	}

	public void FlyToMessageBall()
	{
		UEMessageCenterMan messageCenter = UEGlobal.GetMessageCenter();
		if (messageCenter == null)
		{
			return;
		}
		// While the centre holds an invite-type message, the panel simply closes, without the fly
		// effect.
		if (messageCenter.ContainType(UEMessageCenterMan.MessageType.Invite))
		{
			Close();
			return;
		}
		_cell1.Hide();
		_cell2.Hide();
		if (UEGlobal.GetUIMan() != null && EffectNode != null && !effectFly)
		{
			effectFly = true;
			beginTime = UETimeUtil.GetMilliSecond();
			UEGlobal.AddUIEffect(EffectPath, EffectNode.transform, EffectLoadback, null);
		}
	}

	private void EffectLoadback(UIEffect effect)
	{
		DlgMessageCenter dialog = UEGlobal.GetUIMan().OpenDialog<DlgMessageCenter>(false);
		// Timing restarts once the effect has loaded, so FlyTime counts from the start of the
		// motion.
		beginTime = UETimeUtil.GetMilliSecond();
		if (dialog != null)
		{
			Vector3 position = EffectNode.transform.position;
			Vector3 nextBallPos = dialog.GetNextBallPos();
			Vector3 offset = nextBallPos - position;
			// Bezier control points: for example, start (0,0) and target (4,2) give middle (2,0)
			// and middle2 (4,1), bending the path horizontally first and then vertically.
			Vector3 middle = new Vector3(0.5f * offset.x + position.x, position.y, 0f);
			Vector3 middle2 = new Vector3(nextBallPos.x, position.y + 0.5f * offset.y, 0f);
			UEUITools.MoveOnRandomBezier(EffectNode, position, nextBallPos, middle, middle2, FlyTime, 0f, iTween.EaseType.linear);
		}
	}

	protected override void Tick()
	{
		base.Tick();
		UEMessageCenterMan messageCenter = UEGlobal.GetMessageCenter();
		if (messageCenter == null)
		{
			return;
		}
		if (effectFly)
		{
			float elapsedMs = UETimeUtil.GetMilliSecond() - beginTime;
			// FlyTime is in seconds while the clock is in milliseconds, so 0.5 gives 500 ms.
			if (elapsedMs >= FlyTime * 1000f)
			{
				effectFly = false;
				UEGlobal.GetUIMan().ReleaseEffect(EffectPath);
				System.Collections.Generic.List<UEMessageCenterMan.UEMessageProperty> invitePropertyList = messageCenter.InvitePropertyList;
				if (invitePropertyList != null && invitePropertyList.Count > 0)
				{
					messageCenter.AddMessageBall(invitePropertyList[0]);
				}
				Close();
			}
		}
		else
		{
			CheckClose();
		}
	}

	public void CheckClose()
	{
		if (!_cell1.IsShow() && !_cell2.IsShow())
		{
			Close();
		}
	}
}
