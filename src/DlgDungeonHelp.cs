/*
 * Declares a panel type that adds no members of its own to DlgPanel.
 */
using UnityEngine;

public class DlgDungeonHelp : DlgPanel
{
   
}
