/*
 * Holds the label used to show one QTE damage value.
 */
using UnityEngine;

public class DlgQTEDamageCell : DlgChild
{
    public UILabel _damageText;
}
