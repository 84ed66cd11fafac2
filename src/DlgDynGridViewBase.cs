/*
 * Keeps a grid of cells cloned from a template cell object, with the number of live cells matching
 * a requested count. Init resolves the template and grid references, can set up a pool of reusable
 * cell objects under a hidden child, and pushes the inspector layout settings into the grid.
 * UpdateView and UpdateViewOnly then create or remove cells to reach the count, then name, index
 * and fill them through the creation callback. If the view is not shown in the hierarchy, that
 * rebuild waits until OnEnable. AddCell, RemoveCell and MoveFirstCellToEnd edit the list one cell
 * at a time and renumber the cells they shift.
 */
using UnityEngine;
using BelraVex;
using System;
using System.Collections.Generic;

[ExecuteInEditMode]
public class DlgDynGridViewBase : DlgGridViewBase
{
	/// <summary>
	/// ChangeDirection maps each value onto the matching DlgGridBase.Arrangement.
	/// </summary>
	public enum ViewDirection
	{
		Horizontal,
		Vertical
	}

	public DlgGridBase			_uiGridBase;		
	public GameObject			_viewParent;
	public GameObject			_sourceCellObj;
	public ViewDirection		_direction;
	public Vector2				_firstCellPos;
	/// <summary>
	/// ChangeCellCount writes this into the grid's maxPerLine.
	/// </summary>
	public int					_rowCount = 1;
	/// <summary>
	/// When true, CreateChild and DestroyCell take cell objects from mResPool and hand them back,
	/// instead of instantiating and destroying them. ResPoolInitCount is passed to the pool's
	/// constructor.
	/// </summary>
	public bool					UseResPool;
	public int					ResPoolInitCount = 10;
	public bool 				_showCellRange = true;
	public float 				_cellCenterSize = 2f;
	public bool 				_add = false;
	public bool 				_remove = false;
	public int 					_removeIndex = 0;
	public int 					_testCellCount = 10;
	protected UIResPool					mResPool;			// 资源池	
	protected GameObject				mResPoolParent;
	protected DlgGridCell 				mSourceCell;		
	protected DelegateCellEvent 		mCreateCellCallback;
	protected UITweener[] 				mSourceCellTweens;
	/// <summary>
	/// Set when an update is asked for while the view is not shown. OnEnable then runs the waiting
	/// rebuild, and until then SelectCell only records the index.
	/// </summary>
	protected bool 						mIsCalledUpdateWhenInactive;
	protected Action 					mOnUpdateViewCallback;
	/// <summary>
	/// When true, _UpdateView leaves positions, layout, default tweens, SetToPos and the base
	/// OnUpdateView alone, and only refreshes data through the creation callback.
	/// </summary>
	protected bool 						mIsUpdateOnly;		// 是否仅更新数据

	/// <summary>
	/// 初始化
	/// </summary>
	public void Init( int cellCount, DelegateCellEvent createCellCallback, 
                      DelegateCellEvent selectCellCallback = null )
	{
		CurSelectlIndex = -1;
		mIsCalledUpdateWhenInactive = false;
		mIsUpdateOnly = false;

		// CheckResourceReference has to run first, because it fills mSourceCell and _uiGridBase,
		// which InitResPool, ChangeView and ChangeCell use. No cells are created here; they are
		// created on the first UpdateView.
		if (CheckResourceReference())
		{
			InitCellList();
			SetCellCount( cellCount );
			mCreateCellCallback = createCellCallback;
			mSelectCellCallback = selectCellCallback;
			InitSorceCell();
			InitResPool();
			ChangeView();
            base.Init();
		}
	}

	public void SetOnUpdateViewCallback( Action onUpdateViewCallback )
	{
		this.mOnUpdateViewCallback = onUpdateViewCallback;
	}

	protected virtual void InitCellList()
	{
		if ( mCellList == null )
		{
			mCellList = new List<DlgGridCell> ();
		}
	}

	protected void InitResPool()
	{
		// The pool is built only when pooling is enabled, the template cell was found and this
		// object has a parent. Once made, mResPool is kept across later Init calls.
		if ( UseResPool && mSourceCell != null && transform.parent)
		{
			if (mResPool == null)
			{
				if ( mResPoolParent == null )
				{
					mResPoolParent = UEMonoTools.NewGameObject( "ResPool" );
					// The pool parent is inactive, so cell objects parked in the pool stay hidden.
					mResPoolParent.SetActive ( false );
					UEMonoTools.SetChildIdentity( gameObject, mResPoolParent, true );
				}
				mResPool = new UIResPool (mResPoolParent, mSourceCell.gameObject, ResPoolInitCount );
			}
		}
	}

	protected virtual void InitSorceCell()
	{
		// 从原始Cell对象上查找Tween
		mSourceCellTweens = UEMonoTools.GetComponentsInChildren<UITweener> ( _sourceCellObj, true, true );
		
		// The template is deactivated under the view parent so that it is only cloned and never
		// shown itself. Its tweens, collected above, are later matched one by one against each
		// clone's tweens in DlgGridCell.ProcessAllTween.
		_sourceCellObj.transform.parent = _viewParent.transform;
		_sourceCellObj.gameObject.SetActive ( false );
	}

	/// <summary>
	/// Every cell goes back to the pool or is destroyed, but mCellCount stays unchanged, so the
	/// next UpdateView recreates the same number of cells.
	/// </summary>
	public virtual void Clear()
	{
		if ( mCellList != null )
		{
			for ( int i = 0; i < mCellList.Count; i++ )
			{
				DestroyCell( mCellList[i] );
			}
			mCellList.Clear();
		}
	}

	public override void UpdateView( int defaultSelectedIndex = -1 )
	{
		mIsUpdateOnly = false;
		_UpdataView ( defaultSelectedIndex );
	}

	public void UpdateViewOnly( int defaultSelectedIndex = -1 )
	{
		mIsUpdateOnly = true;
		_UpdataView ( defaultSelectedIndex );
	}

	protected void _UpdataView( int defaultSelectedIndex )
	{
		// The default selection is stored before the visibility check, so a rebuild put off until
		// OnEnable still applies it.
		mDefaultSelectedIndex = defaultSelectedIndex;
		
		if ( IsShowInHierarchy() )
		{
			_UpdateView();
		}
		else
		{
			mIsCalledUpdateWhenInactive = true;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		
		if ( mIsCalledUpdateWhenInactive )
		{
			_UpdateView();
		}
	}

	protected void _UpdateView()
	{
		if ( mCellList == null )
		{
			UELogMan.LogError( "_UpdateView error : mCellList == null", LoggerFile.LF_DEFAULT );
			return;
		}
		
		mIsCalledUpdateWhenInactive = false;

		// Example with 5 cells and a count of 3: indexes 4 and then 3 are removed. Going from the
		// end keeps RemoveAt from shifting the entries still to be visited. With 3 cells and a
		// count of 5, the else branch creates indexes 3 and 4.
		if ( mCellCount <= mCellList.Count )
		{
			for ( int i = mCellList.Count - 1; i >= mCellCount; i-- ) 
			{
				DlgGridCell cell = mCellList[i];
				DestroyCell( cell );
				mCellList.RemoveAt( i );
			}
		}
		else
		{
			for ( int i = mCellList.Count; i < mCellCount; i++ ) 
			{
				DlgGridCell cell = CreateChild( i );
				mCellList.Add( cell );
			}
		}

		// Null results from CreateChild are still added, so they count toward this check.
		if ( mCellCount != mCellList.Count )
		{
			UELogMan.LogError( "_cellCount != _cellList.Count", LoggerFile.LF_DEFAULT );
			return;
		}
		
		for ( int i = 0; i < mCellList.Count; i++ ) 
		{
			DlgGridCell cell = mCellList[i];
			if ( cell != null )
			{
				if ( !mIsUpdateOnly )
				{
				cell.SetLocalPos( Vector3.zero );
				}
				cell.Show( true );
				// For example, index 2 with a template named "Item" gives "2_Item".
				cell.name = i + "_" + _sourceCellObj.gameObject.name;
				cell.Index = i;
				cell.ParentView = this;
				if ( mCreateCellCallback != null )
				{
					mCreateCellCallback( cell, i );
				}
			}
		}

		// The layout has to run before the tween pass below. PreproccessTween offsets position
		// tweens by each cell's current position.
		if ( !mIsUpdateOnly )
		{
		Reposition();
		}

		// 重设tween
		for ( int i = 0; i < mCellList.Count; i++ ) 
		{
			DlgGridCell cell = mCellList[i];
			if ( cell != null )
			{
				cell.Init();
				if ( !mIsUpdateOnly )
				{
				cell.ProcessAllDefaultTween();
				}
			}
		}

		if ( !mIsUpdateOnly )
		{
		SetToPos( 0f );
		}
		
		// The selection is applied after every cell has been filled by the callback.
		if ( mDefaultSelectedIndex >= 0 )
		{
			SelectCell( mDefaultSelectedIndex );
		}
		
		if ( mOnUpdateViewCallback != null )
		{
			mOnUpdateViewCallback();
		}
		
		OnUpdateView();
	}

	public override void SelectCell( int index, bool invokeCallback = true )
	{
		// While a rebuild is waiting, only the index is kept. _UpdateView selects it once OnEnable
		// runs.
		if ( mIsCalledUpdateWhenInactive )
		{
			mDefaultSelectedIndex = index;
		}
		else
		{
			base.SelectCell( index, invokeCallback );
		}
	}

	protected override void OnUpdateView ()
	{
		// In update-only mode the view's default tween is not replayed.
		if ( !mIsUpdateOnly )
		{
			base.OnUpdateView ();
		}
	}				

	protected void DestroyCell( DlgGridCell cell )
	{
		if ( cell != null )
		{
			// With pooling on, the object goes back to the pool if a pool exists. Without pooling,
			// it is moved under this view's parent, hidden and destroyed.
			if ( UseResPool )
			{
				if ( mResPool != null )
				{
					mResPool.ReleaseRes( cell.gameObject );
				}
			}
			else
			{
				cell.transform.parent = transform.parent;
				cell.Hide();
				UEMonoTools.Destroy( cell.gameObject, false );
			}
		}
	}

	protected DlgGridCell CreateChild( int index )
	{
		// Returns null when the grid or template is missing, when pooling is on but there is no
		// pool, or when the new object has no DlgGridCell.
		if ( _uiGridBase != null && _sourceCellObj != null  )
		{
			GameObject createdObj = null;
			if ( UseResPool )
			{
				if ( mResPool != null )
				{
					createdObj = mResPool.GetRes ();
					UEMonoTools.SetChildIdentity( _uiGridBase.gameObject, createdObj, true );
				}
			}
			else
			{
				createdObj = UEMonoTools.CreateChild( _uiGridBase.gameObject, _sourceCellObj.gameObject );
			}
			
			if ( createdObj != null )
			{
				return createdObj.GetComponent<DlgGridCell>();
			}
		}
		return null;
	}

	/// <summary>
	/// Appends one cell without any layout. The public AddCell adds the Reposition call.
	/// </summary>
	protected virtual DlgGridCell AddCell( int index )
	{
		if ( mCellList == null ) 	return null;

		DlgGridCell cell = CreateChild ( index );	
		if ( cell == null )		return null;
		if ( mCreateCellCallback != null )
		{
			mCreateCellCallback( cell, index );
		}
		cell.Show ();
		cell.Index = index;
		cell.ParentView = this;
		mCellList.Add ( cell );
		cell.Init ();

		return cell;
	}

	public virtual DlgGridCell AddCell()
	{
		if ( mCellList == null ) 	return null;

		// The new cell takes index mCellCount. For example, with 4 cells it becomes index 4 and
		// the count becomes 5.
		DlgGridCell createdCell = AddCell( mCellCount );
		mCellCount = mCellList.Count;
		Reposition ();

		// The scroll position is reset only when the first cell appears.
		if ( mCellCount == 1 )
		{
		SetToPos ( 0 );
		}

		return createdCell;
	}

	public virtual void RemoveCell( int index )
	{
		if ( mCellList == null ) 	return;

		// Example: removing index 1 of 4 makes the old cells 2 and 3 into 1 and 2, and the count
		// becomes 3. If anything was selected, the selection moves to cell 0.
		if ( index >= 0 && index < mCellList.Count )
		{
			DlgGridCell cell = mCellList[index];
			if ( cell != null )
			{
				DestroyCell( cell );
			}
			mCellList.RemoveAt( index );
			ReindexCellsFrom( index );
			mCellCount = mCellList.Count;
			Reposition ();

			if ( mCellList.Count > 0 && CurSelectlIndex >= 0)
			{
			SelectCell ( 0 );
			}
		}
   	}

   	public virtual void RemoveCell( DlgGridCell cell )
   	{
   		if ( mCellList == null ) 	return;

		// Cells are matched by reference and not by Index.
		for ( int i = 0; i < mCellList.Count; i++ )
		{
			if ( mCellList[i] == cell )
			{
				DestroyCell ( cell );
				mCellList.Remove ( mCellList[i] );
				ReindexCellsFrom( i );
				mCellCount = mCellList.Count;
				Reposition();

				if ( mCellList.Count > 0 && CurSelectlIndex >= 0 )
				{
					SelectCell ( 0 );
				}
			}
		}
   	}

	// The cells from start on move up one place after a removal; each takes its new index.
	private void ReindexCellsFrom( int start )
	{
		for ( int i = start; i < mCellList.Count; i++ )
		{
			if ( mCellList[i] != null )
			{
				mCellList[i].Index = i;
			}
		}
	}
   	
	public virtual void Reposition( )
	{
		if ( _uiGridBase != null )
		{
			_uiGridBase.Reposition();
		}
	}
	
	/// <summary>
	/// This does nothing here. Subclasses override it to move the view, and _UpdateView and AddCell
	/// call it with 0.
	/// </summary>
	protected virtual void SetToPos( float pos )
	{
    }
    
	/// <summary>
	/// Copies the inspector settings onto the grid and the template. Init calls this after
	/// CheckResourceReference succeeds.
	/// </summary>
	protected override void ChangeView()
	{
		ChangeDirection();
		ChangeCellCount();
		ChangeCellContainer();
		ChangeCell();
	}

	protected virtual void ChangeCellContainer()
	{
		_uiGridBase.transform.localPosition = _firstCellPos;
	}

	protected virtual void ChangeCellCount()
	{
		_uiGridBase.maxPerLine = _rowCount;
	}

	protected virtual void ChangeCell()
	{
		mSourceCell.SetLocalPos ( Vector3.zero );
	}

	protected virtual void ChangeDirection()
	{
		if ( _direction == ViewDirection.Horizontal)
		{
			_uiGridBase.arrangement = DlgGridBase.Arrangement.Horizontal;
		}
		else if ( _direction == ViewDirection.Vertical )
		{
			_uiGridBase.arrangement = DlgGridBase.Arrangement.Vertical;
		}
	}

	/// <summary>
	/// Only a missing grid makes this return false. A template without DlgGridCell is only logged,
	/// which leaves mSourceCell null.
	/// </summary>
	protected override bool CheckResourceReference()
	{
		if ( mSourceCell == null )
		{		
			mSourceCell = _sourceCellObj.GetComponent<DlgGridCell>();
			if ( mSourceCell == null )
			{
				UELogMan.LogError( "Cannot GetComponent on _sourceCellObj !", LoggerFile.LF_DEFAULT  );
			}
		}
		
		if ( _uiGridBase == null )
		{
			_uiGridBase = UEMonoTools.GetComponentInChildren<DlgGridBase> ( gameObject, true, true );
			if ( _uiGridBase == null )
			{
				UELogMan.LogError( "_uiGrid == null", LoggerFile.LF_DEFAULT  );
				return false;
			}
		}

		return true;
	}

	public UITweener[] GetSourceCellTweens() { 	return mSourceCellTweens; }

	/// <summary>
	/// The grid supplies the next free slot, using the template's z. When isLocal is false, the
	/// slot is converted to world space through the grid's transform.
	/// </summary>
	public virtual Vector3 GetNextPos( bool isLocal )
	{
		if ( _uiGridBase != null )
		{
			float cellZ = 0f;
			if ( _sourceCellObj != null )
			{
				cellZ = _sourceCellObj.transform.localPosition.z;
			}

			Vector3 localPos = _uiGridBase.GetNextPos( cellZ );
			if ( isLocal )
			{
				return localPos;
			}
			else
			{
				return _uiGridBase.transform.TransformPoint( localPos );
			}
		}
		return Vector3.zero;
	}

	public Vector3 GetFirstCellPos( bool isLocal )
	{
		if ( _uiGridBase != null )
		{
			if ( isLocal )
			{
				return _firstCellPos;
			}
			else
			{
				return _uiGridBase.transform.localToWorldMatrix.MultiplyPoint3x4 ( _firstCellPos );
			}
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Rotates the list so that A,B,C becomes B,C,A, with indexes 0,1,2. The moved cell is
	/// reattached under the grid. No Reposition is done here.
	/// </summary>
	public void MoveFirstCellToEnd()
	{
		if ( mCellList != null && mCellList.Count > 1 )
		{
			DlgGridCell firstCell = mCellList[0];
			mCellList.RemoveAt ( 0 );
			mCellList.Add ( firstCell );
			if ( firstCell != null && _uiGridBase != null )
			{
				UEMonoTools.SetChildIdentity ( _uiGridBase.gameObject, firstCell.gameObject, true );
			}

			for ( int i = 0; i < mCellList.Count; i++ )
			{
				if ( mCellList[i] != null )
				{
					mCellList[i].Index = i;
				}
			}
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy ();

		mSourceCellTweens = null;
		mOnUpdateViewCallback = null;
	}
}
