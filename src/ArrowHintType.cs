/*
 * Integer codes for arrow hint placement; DlgGuidMoving.ShowInfo switches on RIGHT_DOWN and
 * RIGHT_UP.
 */
using UnityEngine;

public class ArrowHintType
{
    #region MEMBERS
    public const int LEFT_DOWN = 0;

    public const int LEFT_UP = 1;

    public const int RIGHT_DOWN = 2;

    public const int RIGHT_UP = 3;

    public const int NO = 4;
    #endregion
}
