/*
 * Wraps cells already present in the hierarchy. It takes either the grid's children in grid order
 * or, with _manualSelectCell set, an assigned list or a list found by name. Each cell gets its
 * index, parent and Init before the base Init takes the list, and the init callback runs after
 * that.
 */
using UnityEngine;
using System.Collections.Generic;
using BelraVex;

/// <summary>
/// 静态滑动容器
/// 可以自动获取挂接在Grid下的Cell
/// </summary>
public class DlgSimpleGridView : DlgGridViewBase 
{
	public DlgGrid 						_uiGrid;							// Grid

	public bool 						_manualSelectCell;					// 手动设置Cell

	public string	 					_cellNamePre = "CellNamePre";		// 节点名前缀
	public string	 					_cellNamePost = "CellNamePost";		// 节点名后缀
	public int 							_FirstCellIndex;					// 首cellindex
	public int 							_tabCellCount = 5;					// tab点个数
	public List<DlgGridCell> 			_manualCellList;					// 手动选择的Cell列表

	/// <summary>
	/// 初始化滑动容器
	/// _cellNamePre: 子节点名字前缀
	/// _cellNamePost： 子节点名字后缀
	/// </summary>
	public void Init( DelegateCellEvent initCellCallback = null,
                      DelegateCellEvent selectCellCallback = null )
	{
		List<DlgGridCell> cellList = new List<DlgGridCell> ();
		
		// 自动遍历获取Cell;
		if ( !_manualSelectCell )
		{
			if ( _uiGrid != null )
			{
 				_uiGrid.hideInactive = false;
				
				BetterList<Transform> childList = _uiGrid.GetChildList ();
				for ( int i = 0; i < childList.size; i++ )
				{
					// A child without DlgGridCell adds a null entry here.
					cellList.Add ( childList[i].GetComponent<DlgGridCell>() );
				}
			}
		}
		else
		{
			if ( _manualCellList == null || _manualCellList.Count == 0 )
			{
				_manualCellList = FindCellList();
			}
			
			if  ( _manualCellList == null )
			{
				UELogMan.LogError( "_manualCellList == null", LoggerFile.LF_DEFAULT  );
			}
			
			for ( int i = 0; i < _manualCellList.Count; i++ )
			{
				cellList.Add( _manualCellList[i] );
			}
		}
		
		// 初始化Cell
		for ( int i = 0; i < cellList.Count; i++ )
		{
			DlgGridCell  cell = cellList[i];
			cell.Index = i;
			cell.ParentView = this;
			cell.Init ();
		}
		
		Init ( cellList, selectCellCallback );
		
		for ( int i = 0; i < cellList.Count; i++ )
		{
			if ( initCellCallback != null )
			{
				initCellCallback( cellList[i], i );
			}
		}
	}

	/// <summary>
	/// For each i up to _tabCellCount, the first cell whose name contains the prefix,
	/// i+_FirstCellIndex and the suffix is taken. For example, prefix "Tab", no suffix, a first
	/// index of 1 and a count of 3 look for Tab1, Tab2 and Tab3. Names with no match are skipped,
	/// so the result can be shorter than _tabCellCount.
	/// </summary>
	private List<DlgGridCell> FindCellList()
	{
		DlgGridCell[] allCellArray = UEMonoTools.GetComponentsInChildren<DlgGridCell> ( gameObject, true, true );
		List<DlgGridCell> ceilList = new List<DlgGridCell> ();
		
		// 由于顺序向下遍历，使得Cell的Index正好按序排列
		for ( int i = 0; i < _tabCellCount; i++ )
		{
			for ( int j = 0; j < allCellArray.Length; j++ )
			{
				if ( allCellArray[j].name.Contains ( _cellNamePre + (i + _FirstCellIndex) + _cellNamePost ) )
				{
					ceilList.Add ( allCellArray[j] );
					break;
				}
			}
		}

		return ceilList;
	}

	protected override void ChangeView()
	{
		// The grid is looked up among the children only when it was not assigned.
		if ( _uiGrid == null )
		{
			_uiGrid = UEMonoTools.GetComponentInChildren<DlgGrid> ( gameObject, true, true );
		}

		if ( _uiGrid == null )
		{
			UELogMan.LogError( "_uiGrid == null", LoggerFile.LF_DEFAULT  );
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy ();

		if ( _manualCellList != null )
		{
			_manualCellList.Clear();
			_manualCellList = null;
		}
	}
}
