/*
 * A help panel with no behaviour of its own beyond DlgPanel.
 */
using UnityEngine;

public class DlgTaskHelp : DlgPanel
{
}
