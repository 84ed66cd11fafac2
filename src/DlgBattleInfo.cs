/*
 * An empty panel type; all behaviour comes from DlgPanel.
 */
using UnityEngine;

public class DlgBattleInfo : DlgPanel {
}
