/*
 * A single cell of a grid view. It sends clicks and long presses to its parent view by Index, and
 * copies the template's tween settings with a delay that grows per index. It reports its corners
 * from the parent's cell size and turns its effect nodes on or off each tick, depending on whether
 * a scroll view shows it.
 */
using UnityEngine;
using BelraVex;

public class DlgGridCell : DlgCellBase
{
	public float 				_animDiffTime;
	public GameObject[] 		EffectNodes;

	protected UnityEngine.Vector2[] 		mCorners = new UnityEngine.Vector2[4];
	protected UITweener[] 					mTweens;
	private DlgScrollView 					mParentScrollView;

	public bool 							_showCellRange;

	public override void OnInit()
	{
		base.OnInit();

		SetOnClickCallback( ClickCell );
		SetOnLongPressCallback( LongPressCell );
		// Found once at init. IsInView falls back to it when ParentView is not itself a scroll
		// view.
		mParentScrollView = UEMonoTools.FindInParents<DlgScrollView>( gameObject, true );
	}

	public void ProcessAllDefaultTween()
	{
		if ( ParentView != null )
		{
			ProcessAllTween( -1 );
		}
	}

	/// <summary>
	/// The tweens are paired with the template's tweens by position in child order, and only when
	/// both have the same count. Otherwise none are processed.
	/// </summary>
	public void ProcessAllTween( int tweenGroupID )
	{
		DlgDynGridViewBase gridView = ParentView as DlgDynGridViewBase;
		if ( gridView != null )
		{
			UITweener[] tweenSource = gridView.GetSourceCellTweens();
			mTweens = UEMonoTools.GetComponentsInChildren<UITweener> ( gameObject, true, true );
			if ( mTweens != null && tweenSource != null
			    && mTweens.Length == tweenSource.Length )
			{
				for ( int i = 0; i < mTweens.Length; i++ )
				{
					if ( mTweens[i] != null && tweenSource[i] != null )
					{
						PreproccessTween ( mTweens[i], tweenSource[i], tweenGroupID );
					}
				}
			}
		}
	}

	private void PreproccessTween( UITweener destTween, UITweener sourceTween, int tweenGroupID )
	{
		if ( destTween == null || sourceTween == null ) 
		{
			return;
		}

		// Only tweens in the requested group are changed. ProcessAllDefaultTween passes -1.
		if ( destTween.tweenGroup != tweenGroupID )
		{
			return;
		}

		// Example: a template delay of 0.1, an _animDiffTime of 0.05 and Index 3 give a delay of
		// 0.25.
		destTween.delay = sourceTween.delay + Index * _animDiffTime;
		destTween.SetOnFinished( OnDefaultTweenFinish );

		// Only a position tween on the cell's own root is moved. The template's from and to act as
		// offsets from the cell's position; for example, a local position of (0,-100) with a
		// template from of (200,0) gives a from of (200,-100).
		if ( destTween is TweenPosition && destTween.gameObject == gameObject )
		{
			TweenPosition tweenPosition = destTween as TweenPosition;
			TweenPosition tweenPosition2 = sourceTween as TweenPosition;

			if ( tweenPosition != null )
			{
				if ( tweenPosition.worldSpace )
				{
					tweenPosition.from = tweenPosition2.from + transform.position;
					tweenPosition.to = tweenPosition2.to + transform.position;
				}
				else
				{
					tweenPosition.from = tweenPosition2.from + transform.localPosition;
					tweenPosition.to = tweenPosition2.to + transform.localPosition;
				}
			}
		}
	}

	protected virtual void OnDefaultTweenFinish()
	{
	}

	protected void ClickCell()
	{
		// In testing mode the overridable OnClickCell is skipped.
		if ( ParentView != null && ParentView.IsTesting )
		{
			ParentView.SelectCell( Index, true );
		}
		else
		{
			OnClickCell();
		}
	}

	public virtual void OnClickCell()
	{
		if ( ParentView != null )
		{
		ParentView.SelectCell ( Index, true );
	}
	}

	protected void LongPressCell()
	{
		if ( ParentView != null )
		{
			ParentView.LongPressCell ( Index, true );
		}
	}
	
	/// <summary>
	/// The corners lie around the cell's local origin, in the order bottom-left, top-left,
	/// top-right, bottom-right. For example, a size of (100,40) gives (-50,-20) first. The same
	/// array is reused and overwritten on each call.
	/// </summary>
	public UnityEngine.Vector2[] GetCorners( bool isLocal )
	{
		UnityEngine.Vector2 pos = UnityEngine.Vector2.zero;
		UnityEngine.Vector2 size = GetCellSize ();

		float harfX = size.x * 0.5f;
		float harfY = size.y * 0.5f;
		mCorners[0] = new UnityEngine.Vector3 ( pos.x - harfX, pos.y - harfY );
		mCorners[1] = new UnityEngine.Vector3 ( pos.x - harfX, pos.y + harfY );
		mCorners[2] = new UnityEngine.Vector3 ( pos.x + harfX, pos.y + harfY );
		mCorners[3] = new UnityEngine.Vector3 ( pos.x + harfX, pos.y - harfY );

		// 转为世界坐标
		if ( !isLocal ) 
		{ 
			for( int i = 0; i < mCorners.Length; i++ )
		{
				mCorners[i] = transform.TransformPoint( mCorners[i] );
			}
		}

		return mCorners;
	}

	protected UnityEngine.Vector2 GetCenterPos()
	{
		return transform.localPosition;
	}

	/// <summary>
	/// Returns zero unless the parent is a DlgGridView.
	/// </summary>
	protected UnityEngine.Vector2 GetCellSize()
	{
		DlgGridView gridView = ParentView as DlgGridView;
		if ( gridView != null )
		{
			return gridView._cellSize;
		}
		return UnityEngine.Vector2.zero;
	}
	
	protected override void Tick()
	{
		base.Tick();

		// Visibility is checked each tick only when the cell has effect nodes.
		if ( ExistEffect() )
		{
			ShowAllEffect( IsInView() );
		}
	}

	public bool IsInView()
	{
		DlgScrollView dlgScrollView = ParentView as DlgScrollView;
		if ( dlgScrollView != null )
		{
			return dlgScrollView.IsCellInView( this );
		}
		else if ( mParentScrollView != null )
		{
			return mParentScrollView.IsCellInView( this );
		}
		// Without any scroll view, the cell counts as in view.
		return true;
	}

	protected void ShowAllEffect( bool isShow )
	{
		for ( int i = 0; i < EffectNodes.Length; i++ )
		{
			if ( EffectNodes[i] != null )
			{
				EffectNodes[i].SetActive( isShow );
			}
		}
		
		if ( mEffectNode != null )
		{
			mEffectNode.SetActive( isShow );
		}
	}

	protected bool ExistEffect()
	{
		return ( ( EffectNodes != null && EffectNodes.Length>0 ) || mEffectNode != null );
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		mTweens = null;
		mParentScrollView = null;
	}
}
