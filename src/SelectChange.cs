/*
 * Makes one configurable visual change to a target transform when it is selected, and restores the
 * target's recorded original value when it is deselected. The first call to Select captures the
 * originals through Init, and _selectType decides which single property the call changes. Being
 * serializable, its settings can be stored with the owning component.
 */
using UnityEngine;
using BelraVex;

[System.Serializable]
public class SelectChange
{
	/// <summary>
	/// Only the _selected* field that matches the chosen type is used; the others are ignored.
	/// </summary>
	public enum SelectType
	{
		None,
		ChangeColor,
		ChangeSprite,
		ActiveObj,
		InactiveObj,
		ChangeWidgetSize,
		ChangePosition,
		ChangeRotation,
		ChangeScale,
		ChangeFontSize,
		PlayTween,
		PlayTweenReverse
	}
	
	public SelectType _selectType = SelectType.ChangeColor; 
	public Transform _target;
	public Color _selectedColor; 
	public string _selectedSpriteName;
	public Vector2 _selectedWidgetSize;
	public Vector3 _selectedPosition;
	public Vector3 _selectedRotation;
	public Vector3 _selectedScale;
	public int _selectedFontSize;
	public int _selectedTweenGroupID;
	
	/// <summary>
	/// Components found on _target by Init; any that are absent stay null, and the branches that
	/// need them do nothing.
	/// </summary>
	protected UIWidget mTargetWidget;
	protected UILabel mTargetLabel;
	protected UISprite mTargetSprite;
		
	/// <summary>
	/// Values read from the target on the first Select call and written back whenever Select(false)
	/// is called.
	/// </summary>
	protected Color mOriColor;
	protected string mOriSpriteName;
	protected Vector2 mOriWidgetSize;
	protected Vector3 mOriPos;
	protected Vector3 mOriRotation;
	protected Vector3 mOriScale;
	protected int mOriFontSize;
	protected bool mOriInited;

	public SelectChange()
	{
		mOriInited = false;
	}

	/// <summary>
	/// Each original is recorded only if its component exists, so fields for missing components
	/// keep their default values.
	/// </summary>
	private void Init () 
	{
		if(_target == null)
			return;
		
		if(_target != null)
		{
			mOriPos = _target.transform.localPosition;
			mOriRotation = _target.transform.localEulerAngles;
			mOriScale  = _target.transform.localScale;
			
			mTargetSprite = _target.GetComponent<UISprite>();
			if(mTargetSprite != null)
			{
				mOriSpriteName = mTargetSprite.spriteName;
			}
						
			// In NGUI, UISprite and UILabel derive from UIWidget, so a sprite or label target also
			// yields a widget for the colour and size changes.
			mTargetWidget = _target.GetComponent<UIWidget>();			
			if(mTargetWidget != null)
			{
				mOriColor = mTargetWidget.color;
				mOriWidgetSize = new Vector2(mTargetWidget.width, mTargetWidget.height);			
			}

			mTargetLabel = _target.GetComponent<UILabel>();
			if(mTargetLabel != null)
			{
				mOriFontSize = mTargetLabel.fontSize;
			}
		}
	}
	
	public void Select(bool isSelected)
	{
		// The originals are captured only once, so the values the target has at the first Select
		// become the values that deselection restores.
		if (!mOriInited)
		{
			Init();
			mOriInited = true;
		}
			
		if (_selectType == SelectType.None || _target == null) 
			return;
		
		if (_selectType == SelectType.ChangeColor)
		{
			if (mTargetWidget != null)
			{
				mTargetWidget.color = isSelected ? _selectedColor : mOriColor;
			}
		}
		else if (_selectType == SelectType.ChangeSprite)
		{
			if (mTargetSprite != null)
			{
				mTargetSprite.spriteName = isSelected ? _selectedSpriteName : mOriSpriteName;
			}
		}		
		else if (_selectType == SelectType.ActiveObj)
		{
			if (_target != null)
			{
				_target.gameObject.SetActive(isSelected);
			}	
		}
		else if (_selectType == SelectType.InactiveObj)
		{
			if (_target != null)
			{
				_target.gameObject.SetActive(!isSelected);
			}				
		}
		else if (_selectType == SelectType.ChangeWidgetSize)
		{
			if (mTargetWidget != null)
			{
				if (isSelected)
				{
					// The cast truncates toward zero, so a width of 120.7 becomes 120.
					mTargetWidget.width = (int)(_selectedWidgetSize.x);
					mTargetWidget.height = (int)(_selectedWidgetSize.y);
				}
				else
				{
					mTargetWidget.width = (int)(mOriWidgetSize.x);
					mTargetWidget.height = (int)(mOriWidgetSize.y);
				}
			}
		}		
		else if (_selectType == SelectType.ChangePosition)
		{
			if (_target != null)
			{
				_target.transform.localPosition = (isSelected ? _selectedPosition : mOriPos);
			}	
		}
		else if (_selectType == SelectType.ChangeRotation)
		{
			if (_target != null)
			{
				_target.transform.localEulerAngles = (isSelected ? _selectedRotation : mOriRotation);
			}	
		}
		else if (_selectType == SelectType.ChangeScale)
		{
			if (_target != null)
			{
				_target.transform.localScale = (isSelected ? _selectedScale : mOriScale);
			}	
		}
		else if (_selectType == SelectType.ChangeFontSize)
		{
			if (mTargetLabel != null)
			{
				mTargetLabel.fontSize = (isSelected ? _selectedFontSize : mOriFontSize);
			}
		}		
		else if (_selectType == SelectType.PlayTween)
		{
			if (_target != null)
			{
				// Deselection resets the tween group instead of playing it back. PlayTweenReverse
				// below differs only by passing false as the third argument.
				if (isSelected)
				{
					UEUITools.PlayTween(_target.gameObject, _selectedTweenGroupID, true, false);
				}
				else
				{
					UEUITools.ResetTween(_target.gameObject, _selectedTweenGroupID, true, false);
				}
			}
		}
		else if (_selectType == SelectType.PlayTweenReverse)
		{
			if (_target != null)
			{
				if (isSelected)
				{
					UEUITools.PlayTween(_target.gameObject, _selectedTweenGroupID, false, false);
				}
				else
				{
					UEUITools.ResetTween(_target.gameObject, _selectedTweenGroupID, false, false);
				}
			}
		}
		else 
		{
			// Reached for any SelectType that has no branch above.
			UELogMan.LogError("Unimpeemented type : " + _selectType, LoggerFile.LF_DEFAULT);
		}
	}
}
