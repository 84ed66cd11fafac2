/*
 * Declares a panel with no members of its own, so it behaves as a plain DlgPanel.
 */
using UnityEngine;

public class DlgWaiting : DlgPanel
{
}
