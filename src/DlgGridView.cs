/*
 * Adds a fixed cell size and a choice of vertical anchor to the dynamic grid. Container changes
 * also copy _cellSize into a DlgGrid and choose a bottom-left pivot when laying out upward, or a
 * top-left pivot otherwise.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DlgGridView : DlgDynGridViewBase 
{
	public Vector2				_cellSize;			// cell大小
	public bool 				_isUpForward;		// true：从下往上进行布局

	protected override void ChangeCellContainer()
	{
		base.ChangeCellContainer();
		
		DlgGrid uiGrid = _uiGridBase as DlgGrid;
		if ( uiGrid != null )
		{
			uiGrid.cellWidth = _cellSize.x;
			uiGrid.cellHeight = _cellSize.y;
			
			if ( _isUpForward )
			{
				uiGrid.pivot = UIWidget.Pivot.BottomLeft;
			}
			else
			{
				uiGrid.pivot = UIWidget.Pivot.TopLeft;
			}
		}
	}
}
