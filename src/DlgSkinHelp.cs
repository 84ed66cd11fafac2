/*
 * Help panel with no logic of its own; DlgSkinMain opens it.
 */
using UnityEngine;

public class DlgSkinHelp : DlgPanel
{

}
