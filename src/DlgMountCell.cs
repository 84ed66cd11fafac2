/*
 * Draws one mount cell in a grid. Init sets the active marker, the locked or unlocked name label
 * and the level text from a MountCell, and keeps that data. Tick feeds elapsed milliseconds into a
 * counter, and each time the counter fires, CheckRedPoint asks the host user's mount state which
 * red point the cell shows, if any.
 */
using System;
using UnityEngine;

/// <summary>
/// 坐骑tableview的每个格子
/// </summary>
public class DlgMountCell : DlgGridCell {
    public UILabel UnlockItem;
    public UILabel LockItem;
    public UILabel Level;
    public GameObject Active;
    private UECounter mCounterForRedPoint;
    private MountCell mData;

    public DlgMountCell() {
        mCounterForRedPoint = new UECounter();
        // Tick feeds this counter milliseconds, so a period of 500 keeps the red-point check from
        // running every frame.
        mCounterForRedPoint.period = 500;
        mCounterForRedPoint.pause = false;
    }

    public void Init(int index, MountCell data) {
        mData = data;
        Index = index;

        if (data.isActive) {
            Active.gameObject.SetActive(true);
        }
        else {
            Active.gameObject.SetActive(false);
        }

        // A time-active mount is drawn like an unlocked one even when islock is set. Only locked
        // mounts without time activation reach the branch below.
        if (!data.islock || data.isTimeActive) {
            if (LockItem != null) {
                LockItem.gameObject.SetActive(false);
            }
            if (UnlockItem != null) {
                UnlockItem.gameObject.SetActive(true);
                UnlockItem.text = data.name;
            }

            if (Level != null) {
                // Level 0 shows no text. Otherwise a max-stage mount shows the full-level string
                // instead of the formatted level number.
                if (data.level == 0) {
                    Level.text = string.Empty;
                }
                else {
                    if (!data.isMaxStage) {
                        Level.text = string.Format(UEGlobal.GetString("MOUNT_LEVEL"), data.level);
                    }
                    else {
                        Level.text = UEGlobal.GetString("MOUNT_LEVELFULL");
                    }
                }
            }
        }
        else if (data.islock) {
            if (UnlockItem != null) {
                UnlockItem.gameObject.SetActive(false);
            }
            if (LockItem != null) {
                LockItem.gameObject.SetActive(true);
            }
            if (LockItem != null) {
                LockItem.text = data.name;
            }

            // This branch is reached only for a locked mount without time activation, so Active is
            // hidden here even if isActive turned it on above.
            if (Active != null && !data.isTimeActive) {
                Active.SetActive(false);
            }
        }
    }

    private void CheckRedPoint() {
        UEHostUser hostUser = UEGlobal.GetHostUser();
        if (hostUser == null) {
            return;
        }

        UEHostMount hostMount = hostUser.HostMount;
        if (hostMount == null) {
            return;
        }

        // Yellow wins over red: a mount that can be unlocked or time-activated shows yellow even
        // if it could also be upgraded.
        if (hostMount.CanMountBeTimeActive(mData.mountID) || hostMount.CanMountUnlock(mData.mountID)) {
            ShowRedPoint(true, DlgButton.RedPointType.Yellow);
        }
        else if (hostMount.CanMountBeUpgraded(mData.mountID)) {
            ShowRedPoint(true, DlgButton.RedPointType.Red);
        }
        else {
            ShowRedPoint(false);
        }
    }

    protected override void Tick() {
        base.Tick();

        if (mCounterForRedPoint != null) {
            // Time.deltaTime is in seconds, so it is turned into whole milliseconds; 0.016 s
            // becomes 16. Resetting after each check starts the next wait.
            if (mCounterForRedPoint.IncCounter((uint)(Time.deltaTime * 1000))) {
                CheckRedPoint();
                mCounterForRedPoint.Reset(false);
            }
        }
    }
}
