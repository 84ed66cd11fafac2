/*
 * Declares a panel with no members of its own, so it behaves exactly like DlgPanel.
 */
using UnityEngine;

public class DlgBountyHelp : DlgPanel
{
}
