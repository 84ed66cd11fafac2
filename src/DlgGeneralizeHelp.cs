/*
 * Panel that adds no behaviour to DlgPanel.
 */
using UnityEngine;

public class DlgGeneralizeHelp : DlgPanel 
{
}
