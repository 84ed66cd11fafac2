/*
 * Base for UI widgets that stores one unsigned number and one object reference for callers, and
 * routes Start through Init to an overridable OnInit hook. Subclasses must implement SetColor.
 */
using UnityEngine;

public abstract class UEUIWidgetBase : MonoBehaviour
{
    private uint _data;
    private System.Object _obj;

    public abstract void SetColor(Color c);

    public void SetData(uint data)
    {
        _data = data;
    }

    /// <summary>
    /// In C#'s default unchecked context, a negative value wraps, so -1 is stored as 4294967295.
    /// </summary>
    public void SetData(int data)
    {
        _data = (uint)data;
    }

    public uint GetData()
    {
        return _data;
    }

    public void SetDataPtr(System.Object data)
    {
        _obj = data;
    }

    public System.Object GetDataPtr()
    {
        return _obj;
    }

    protected virtual void Start()
    {
        Init();
    }

    private void Init()
    {
        OnInit();
    }

    protected virtual void OnInit()
    { 
        
    }

    public virtual void Show(bool isShow)
    {
        this.gameObject.SetActive(isShow);
    }
}
