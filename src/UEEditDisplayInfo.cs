/*
 * While an action is set, draws a yellow label at the top-left showing that action's current local
 * play time; otherwise draws nothing.
 */
using System;
using BelraVex;
using UnityEngine;

public class UEEditDisplayInfo : MonoBehaviour {


	#region public methods
	public bool Show;
    public UEEntityAction Action;

	public UEEditDisplayInfo()
	{
	}

	public virtual void Update () {

	}

	public virtual void OnGUI()
	{
        if (Action == null)
            return;
        string timeInfo = "当前动作播放时间:" + Action.GetActionLocalTime();
        GUI.color = new Color(1f, 1, 0.0f);
        GUI.Label(new Rect(0, 5, 300, 50), timeInfo);


	}

	#endregion
}
