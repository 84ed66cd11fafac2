/*
 * Base for grid views. It holds the list of cells, tracks one selected index, calls the select and
 * long-press callbacks, and plays the view's default tweens. Init here takes a ready-made list.
 * Subclasses build their own lists and override CheckResourceReference, ChangeView and UpdateView.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BelraVex;

/// <summary>
/// 适合内容不频繁变化的滑动列表
/// 
/// 滑动列表基类
/// </summary>
[ExecuteInEditMode]
public class DlgGridViewBase : DlgWidget
{
	public delegate void DelegateCellEvent( DlgGridCell cell, int index );
			
	protected DelegateCellEvent 			mSelectCellCallback;			// cell选中回调
	protected DelegateCellEvent 			mLongPressCellCallback;			// cell长按回调

	protected List<DlgGridCell> 			mCellList = new List<DlgGridCell>();		// cell列表
	protected int 							mDefaultSelectedIndex = -1;
	protected int 							mCellCount;
	private bool 							mNotSelectIfIndexSame;				// 如果点击的Index一样，是否自动不做选择

	public bool 							_test;
    public bool	                            PlayTweenOnEnable = true;   //显示时是否播放默认动画
	private bool 							mPlayTweenOnUpdateView = true;		// 是否播放Default动画
	private bool							mIsUnityVersion4_5;					// 是否为Unity4.5及以上版本
	
	/// <summary>
	/// A value of -1 means nothing is selected.
	/// </summary>
	public int CurSelectlIndex { get; protected set; }				// 当前选择的Cell

	public bool NotSelectIfIndexSame 
	{
		get{ return mNotSelectIfIndexSame; }
		set{ mNotSelectIfIndexSame = value; }
	}

	public bool IsTesting{ get; private set; }

	public bool PlayTweenOnUpdateView
	{
		get{ return mPlayTweenOnUpdateView; }
		set{ mPlayTweenOnUpdateView = value; }
	}

	/// <summary>
	/// 初始化滑动容器
 	/// </summary>
	public void Init( List<DlgGridCell> cellList, 
                      DelegateCellEvent selectCellCallback = null )
	{
		CurSelectlIndex = -1;

		if( CheckResourceReference() )
		{
			// The caller's list object is kept as it is, so the caller and the view share later
			// changes to it.
			mCellList = cellList;
			SetCellCount( mCellList.Count );
			mSelectCellCallback = selectCellCallback;
            base.Init();
		}
	}

   	public void SetOnLongPressCallback( DelegateCellEvent longPressCellCallback )
	{
		mLongPressCellCallback = longPressCellCallback;
	}

	public void SetCellCount( int cellCount ) 
	{
		mCellCount = cellCount;
	}

	public List<DlgGridCell> GetCellList()
	{
		return mCellList;
	}

	public int GetCellCount()
	{
		if ( mCellList != null )
		{
			return mCellList.Count;
		}
		return 0;
	}

	public DlgGridCell GetCell( int index )
	{
		if ( index < 0 || index >= mCellList.Count )
		{
			return null;
		}
		return mCellList[index];
	}

	public DlgGridCell GetSelectedCell()
	{
		if ( mCellList != null && CurSelectlIndex >= 0 && CurSelectlIndex < mCellList.Count )
		{
			return mCellList[CurSelectlIndex];
		}
		return null;
	}

	/// <summary>
	/// An empty list does nothing. An index out of range logs an error and clears the selection to
	/// -1. Selecting the same index again returns early when mNotSelectIfIndexSame is set.
	/// Otherwise every other cell is deselected, the target is selected and the callback runs.
	/// </summary>
	public virtual void SelectCell( int index, bool invokeCallback = true )
	{
		if ( mCellList == null || mCellList.Count == 0)
		{
			return;	
		}

		if ( index < 0 || mCellList.Count <= index )
		{
			UELogMan.LogError( "SelectCell Error : index < 0 || mCellList.Count <= index , mCellList.Count == " + mCellList.Count, LoggerFile.LF_DEFAULT );
			CurSelectlIndex = -1;
			return;
		}

		if ( CurSelectlIndex == index && mNotSelectIfIndexSame )
		{
			return;	
		}
	
		// 将其他cell置为未选中
		for ( int i = 0; i < mCellList.Count; i++ )
		{
			if( i == index )
			{
				CurSelectlIndex = index;
			}
			else
			{
				mCellList[i].Selected = false;
			}
		}
		
		// 将当前cell置为选中
		if ( CurSelectlIndex >= 0 && CurSelectlIndex < mCellList.Count )
		{
			mCellList[CurSelectlIndex].Selected = true;
		}
		
		// 选中回调
		if ( invokeCallback && mSelectCellCallback != null && index >= 0 && index < mCellList.Count )
		{
			mSelectCellCallback( mCellList[index], index );
		}
	}

	public virtual void LongPressCell( int index, bool invokeCallback = true )
	{
		// 长按回调
		if ( invokeCallback && mLongPressCellCallback != null && index >= 0 && index < mCellList.Count )
		{
			mLongPressCellCallback( mCellList[index], index );
		}
	}

	/// <summary>
	/// The default of -1 targets the current selection. CurSelectlIndex is cleared only if the
	/// target is the current selection.
	/// </summary>
	public void UnSelectCell( int index = -1 )
	{
		int unSelectIndex = CurSelectlIndex;
		
		if ( index != -1 )
		{
			unSelectIndex = index;
		}
		
		if ( unSelectIndex >= 0 && unSelectIndex < mCellList.Count )
		{
			mCellList[unSelectIndex].Selected = false;

			if ( unSelectIndex == CurSelectlIndex )
			{
			CurSelectlIndex = -1;
		}
	}
	}

	/// <summary>
	/// The same-index skip is turned off for this one call, so reselecting still runs the callback,
	/// and then the caller's setting is restored.
	/// </summary>
	public void ForceSelectCell( int index, bool invokeCallback = true )
	{
		bool orgNotSelecIfIndexSame = NotSelectIfIndexSame;
		NotSelectIfIndexSame = false;

		SelectCell ( index, invokeCallback );
		
		NotSelectIfIndexSame = orgNotSelecIfIndexSame;
	}

	public void ReselectCurCell( bool invokeCallback = true )
	{
		ForceSelectCell (CurSelectlIndex, invokeCallback);
	}
	
	/// <summary>
	/// Reapplying the default or current selection runs the select callback again before
	/// OnUpdateView.
	/// </summary>
	public virtual void UpdateView( int defaultSelectedIndex = -1 )
	{
		if ( defaultSelectedIndex >= 0 )
		{
			mDefaultSelectedIndex = defaultSelectedIndex;
			SelectCell( mDefaultSelectedIndex );
		}
		else if ( CurSelectlIndex >= 0 )
		{
			SelectCell ( CurSelectlIndex );
		}
		
		OnUpdateView();
	}

	protected virtual void OnUpdateView()
	{
		if ( mPlayTweenOnUpdateView )
		{
			PlayDefaultTween();			
		}
	}

	protected virtual bool CheckResourceReference()
	{
		return true;
	}

	protected virtual void ChangeView()
	{
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		// The tween is replayed on re-enable only in play mode, after Init has run.
		if( Application.isPlaying && mIsInited
			&&PlayTweenOnEnable )
		{
		PlayDefaultTween();
	}
	}
	
	protected void PlayDefaultTween()
	{		
		// 播放Tween
		if ( UEUITools.PlayTween( this, -1, true, "OnDefaultTweenStop", false ) )  
		{
			OnDefaultTweenPlay();
		}
	}

	protected virtual void OnDefaultTweenPlay()
	{
	}
	protected virtual void OnDefaultTweenStop()
	{
	}

	/// <summary>
	/// Each cell first has the group's tweens restaggered by its current Index, and then the group
	/// is played on the parent.
	/// </summary>
	public bool PlayViewTween( MonoBehaviour parent, int tweenGroupID, bool playForward = true, string callback = null )
	{
		if ( mCellList != null )
		{
			for ( int i = 0; i < mCellList.Count; i++ )
			{
				if ( mCellList[i] != null )
				{
					mCellList[i].ProcessAllTween( tweenGroupID );
				}
			}
		}

		return UEUITools.PlayTween ( parent, tweenGroupID, playForward, callback, false );
	}

	protected virtual void OnDestroy()
	{
		mCellList.Clear();

		if ( mCellList != null )
		{
			mCellList.Clear();
			mCellList = null;
		}
	
		mSelectCellCallback = null;
		mLongPressCellCallback = null;
	}		
}
