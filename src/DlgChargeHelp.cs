/*
 * Declares a help dialog that adds nothing to DlgPanel.
 */
using UnityEngine;

public class DlgChargeHelp : DlgPanel
{
}
