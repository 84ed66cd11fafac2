/*
 * Adds nothing to DlgPanel; every behaviour of this dialog comes from the base class.
 */
using UnityEngine;

public class DlgMarriageInfoHelp : DlgPanel
{
}
