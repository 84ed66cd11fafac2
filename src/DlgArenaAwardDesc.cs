/*
 * Opened by DlgArenaAwardInfo's rule button; it adds no members to DlgPanel.
 */
using UnityEngine;

public class DlgArenaAwardDesc : DlgPanel
{
}
