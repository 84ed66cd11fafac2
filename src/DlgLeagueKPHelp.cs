/*
 * An empty panel whose behaviour all comes from DlgPanel.
 */
using UnityEngine;

public class DlgLeagueKPHelp : DlgPanel
{
}
