/*
 * Holds inspector references for the QTE panel's buttons, result view, damage cells and total
 * damage label.
 */
using UnityEngine;

public class DlgQTE : DlgPanel
{
    public const float _offset = 300.0f;

    public GameObject _qteBtnParent;
    public GameObject _qteBtnObj;
    public GameObject _qteResult;
    public DlgQTEDamageCell _qteDamageCell;
    public Transform _qteDamageShowOffset;

    public UILabel _totalDamageText;
    public int _btnStartTweenGroup;
}
