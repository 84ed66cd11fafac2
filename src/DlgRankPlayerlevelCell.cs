/*
 * Adds nothing to DlgRankCell; it lets GetComponent find level-board rows.
 */
using LANRAREL.Rpcdata;
using UnityEngine;

public class DlgRankPlayerlevelCell : DlgRankCell
{
	public DlgRankPlayerlevelCell()
	{
	}
}
