/*
 * Grid cell for one wing. Init toggles the locked and unlocked objects, writes the wing name and a
 * stage label taken from the UI wing list, and caches the host wing info. Tick runs a 500 ms
 * counter and re-evaluates the red point each time it fires. A yellow dot marks a wing that can be
 * time-activated or unlocked, and a red dot marks one that can be upgraded or broken.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;


public class DlgWingCell : DlgGridCell
{
	public GameObject UnlockObj;
	public GameObject LockObj;
	public UILabel UnlockItem;
	public UILabel LockItem;
	public UILabel UnlockLevelLabel;
	public UILabel LockLevelLabel;
	public GameObject Active;
	public WingCell mData;

	private UECounter mCounterForRedPoint = new UECounter();
	private UEHostWing mInfo;

	public DlgWingCell()
	{
		// Tick feeds milliseconds (deltaTime × 1000), so the red point is checked about every 500
		// ms.
		mCounterForRedPoint.period = 500;
		mCounterForRedPoint.pause = false;
	}

	public void Init(int index, WingCell data)
	{
		
		mData = data;
		Index = index;
		//根据数据切换锁定和解锁的状态
		if (data.isActive)
		{
			Active.gameObject.SetActive(true);
		}
		else
		{
			Active.gameObject.SetActive(false);
		}
		// A locked wing that is time-active still uses the unlocked layout.
		if (data.state != WING_STATE.WING_STATE_LOCKED || data.isTimeActive) //解锁状态
		{
			if (LockObj != null)
				LockObj.gameObject.SetActive(false);
			if (UnlockObj != null)
				UnlockObj.gameObject.SetActive(true);

			if(UnlockItem != null && UnlockLevelLabel != null)
			{
				UnlockItem.text = data.name;
				List<UIDataWing> wingList = UIDataUtil.GetLstWing();
				for (int i = 0; i < wingList.Count; i++)
				{
					if (wingList[i].tid == data.wingID)
					{
						// A numeric level goes into the WING_STAGE format; any other level text is
						// shown as it is.
						if(CommonUtility.IsNum(wingList[i].level))
						{
							UnlockLevelLabel.text = string.Format(UEGlobal.GetString("WING_STAGE"), wingList[i].level);
						}
						else
						{
							UnlockLevelLabel.text = wingList[i].level;
						}

						break;
					}
				}
			}
			
		}
		else if (data.state == WING_STATE.WING_STATE_LOCKED) //未解锁状态
		{
			if (UnlockObj != null)
				UnlockObj.gameObject.SetActive(false);
			if (LockObj != null)
				LockObj.gameObject.SetActive(true);
			if(LockItem != null)
				LockItem.text = data.name;
			if(LockLevelLabel != null)
			{
				List<UIDataWing> wingList = UIDataUtil.GetLstWing();
				for (int i = 0; i < wingList.Count; i++)
				{
					if (wingList[i].tid == data.wingID)
					{
						if(CommonUtility.IsNum(wingList[i].level))
						{
							LockLevelLabel.text = string.Format(UEGlobal.GetString("WING_STAGE"), wingList[i].level);
						}
						else
						{
							LockLevelLabel.text = wingList[i].level;
						}

						break;
					}
				}
			}
			
			// Hides Active again for a locked wing that is not time-active.
			if (Active != null && !data.isTimeActive)
			{
				Active.SetActive(false);
			}
		}
		// Stays null when there is no host user, and CheckRedPoint then does nothing.
		mInfo = UEGlobal.GetHostUser() != null ? UEGlobal.GetHostUser().HostWing : null;
	}

    protected override void Tick()
    {
        base.Tick();

        if (mCounterForRedPoint != null && mCounterForRedPoint.IncCounter((uint)(Time.deltaTime * 1000)))
        {
            CheckRedPoint();
            // Resetting after each hit starts the next 500 ms period.
            mCounterForRedPoint.Reset(false);
        }
    }

    private void CheckRedPoint()
    {
        if (mInfo == null)
        {
            return;
        }

        // Unlock and time-activation take priority over upgrade or break, so the yellow dot wins
        // when both apply.
        if (mInfo.CanWingBeTimeActive((uint)mData.wingID) || mInfo.CanWingUnlock((uint)mData.wingID))
        {
            ShowRedPoint(true, DlgButton.RedPointType.Yellow);
        }
        else if (mInfo.CanWingUpgradeOrBreak((uint)mData.wingID))
        {
            ShowRedPoint(true, DlgButton.RedPointType.Red);
        }
        else
        {
            ShowRedPoint(false, DlgButton.RedPointType.Red);
        }
    }
}
