/*
 * Holds the lock, in-use and caption widgets that DlgFlash toggles for each list entry.
 */
using UnityEngine;

public class DlgFlashCell : DlgGridCell
{
    public GameObject _locked;
    public GameObject _beingUsed;

    public UILabel _usingFont;
    public UILabel _lockedFont;
    public UILabel _unLockFont;
}
