/*
 * Runs base initialisation, then the OnInit hook that subclasses override.
 */
using UnityEngine;
using BelraVex;

public class DlgWidget : DlgBase
{
    public DlgWidget():base()
    {
    }

	public override void Init()
	{
		base.Init();
		OnInit();
    }

	public virtual void OnInit()
	{
	}
}
