/*
 * Declares a servant help panel that adds nothing to DlgPanel.
 */
using UnityEngine;

public class DlgServantHelp : DlgPanel {
}
