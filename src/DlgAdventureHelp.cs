/*
 * Declares the adventure help dialog, a panel with no behaviour of its own.
 */
using UnityEngine;

// 冒险帮助说明界面
public class DlgAdventureHelp : DlgPanel
{
	public DlgAdventureHelp()
	{
		
	}
}
