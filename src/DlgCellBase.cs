/*
 * Base cell for grid views. It holds an index that is copied into an optional label and a selected
 * flag whose setter forwards to each SelectChange. It also holds an array of components that
 * callers can query by slot.
 */
using UnityEngine;

/// <summary>
/// 表格基础类,用于格子之间的处理
/// 注：用户使用表格组件时需要注意该类中的变量初始化
/// </summary>
public class DlgCellBase : DlgButton
{
    public SelectChange[] _selectChanges;
    public Component[] _cellComponents;
    public UILabel IndexLabel;

    protected bool mSelected;
    protected int mIndex;

    public DlgGridViewBase ParentView
    {
        get;
        set;
    }

    public bool Selected
    {
        get { return mSelected; }
        set
        {
            mSelected = value;
            OnSelected(mSelected);
        }
    }

    public int Index
    {
        get { return mIndex; }
        set
        {
            mIndex = value;

            if (IndexLabel != null)
            {
                IndexLabel.text = mIndex.ToString();
            }
        }
    }

    public virtual void OnSelected(bool isSelected)
    {
        // Gray cells, and cells hidden in the hierarchy, still have mSelected updated by the
        // Selected setter, but they skip the visual SelectChange calls.
        if (IsGray() || !IsShowInHierarchy())
        {
            return;
        }

        if (_selectChanges != null)
        {
            for (int i = 0; i < _selectChanges.Length; i++)
            {
                _selectChanges[i].Select(isSelected);
            }
        }
    }

    public void Init()
    {
        OnInit();
    }

    public virtual void OnInit()    //尽量不要直接用
    {
        Selected = false;
    }

    public T GetCellComponent<T>(int index) where T : Component
    {
        // An index past the end of the array, or an empty slot, gives null. If the slot holds a
        // component of another type, the first T found under that slot's GameObject is returned
        // instead.
        if (_cellComponents != null && _cellComponents.Length > index && _cellComponents[index] != null)
        {
            T v_obj = _cellComponents[index] as T;

            if (v_obj == null)
            {
                v_obj = UEMonoTools.GetComponentInChildren<T>(_cellComponents[index].gameObject, true, true);
            }

            return v_obj;
        }

        return null;
    }

    public void SetLocalPos(Vector3 localPos)
    {
        transform.localPosition = localPos;
    }
}
