/*
 * 3D viewport that shows one wing model at a time. SetWingID hides every cached entity, then shows
 * the cached entity for the id or creates and loads a new actor and stores it in WingEntityDict.
 * When a model finishes loading, OnWingModelLoaded finds the wing whose model path matches, places
 * it under mTransform, scales and offsets it, plays its show action and raises two flags. The next
 * Tick attaches mTransform under Parent and enables drag rotation. Close deletes every entity and
 * the root object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DlgWingViewPort : Dlg3DViewPort 
{
	public GameObject Parent;
	public GameObject RotateCollider;
	private struct WingData
	{
		public int id;
		public float scale;
		public float y_offset;
		public BelraVex.UEActorEntity entity;
	}

	/// <summary>
	/// Both flags are set by OnWingModelLoaded. Tick clears waitForModelLoaded, so the attach step
	/// runs once per finished load.
	/// </summary>
	private bool IsResReady = false;
	private bool waitForModelLoaded = false;
	private Transform mTransform;
	public UECounter WingCounter; 
	Dictionary<int, WingData> WingEntityDict = new Dictionary<int, WingData>();
	public WING_CONFIG confData;
	private int mID;
	public override void OnInit()
	{
		base.OnInit();
		// Shared parent of every wing entity and the target of drag rotation.
		mTransform = UEMonoTools.NewGameObject().transform;
	}

	public void SetWingID(int id, float scale, float yOffset)
	{

		foreach (var item in WingEntityDict)
		{
			if (item.Value.entity != null)
				item.Value.entity.Visible = false;
		}
		mID = id;
		// For an already cached id, the scale and yOffset arguments are ignored.
		if (WingEntityDict.ContainsKey(id))
		{
			WingData data;
			WingEntityDict.TryGetValue(id, out data);
			if (data.entity != null)
				data.entity.Visible = true;
		}
		else
		{
			WingData data = new WingData();
			data.id = id;
			data.scale = scale;
			data.y_offset = yOffset;
			WING_CONFIG config = UEDataUtil.GetWingConfig((uint)id);
			// Returning before caching means a later call with this id tries again.
			if (config == null) return;
			string path = UEGlobal.GetDataMan().GetPathByID(config.file_model);

			if (string.IsNullOrEmpty(path)) return;

			// When UI model loading is refused, the entry is cached with a null entity, so later
			// calls for this id show nothing and do not reload.
			if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.WING))
			{
				data.entity = BelraVex.BelraVexRoot.Scene.AddActor(path);
				// The callback is attached before Load so the load result is received.
				data.entity.OnLoadResource = OnWingModelLoaded;
				data.entity.Load();
			}
			
			WingEntityDict[data.id] = data;
		}


		
	}

	protected override void Tick()
	{
		base.Tick();
		if (WingEntityDict.ContainsKey(mID))
	{
		// Runs once the current wing's entity exists and a load has finished since the last
		// attach.
		if (WingEntityDict[mID].entity != null && IsResReady && waitForModelLoaded)
		{
			waitForModelLoaded = false;

			if (Parent != null)
			{
				UEMonoTools.SetChildIdentity(Parent.gameObject, mTransform.gameObject, true);
			}
			OnWingLoaded();
		}
	}
	}

	void OnWingModelLoaded(BelraVex.UEEntityMessageParam param)
	{
		// The current id only gates the handler; the loaded wing is identified by its model path.
		// A wing with no config or path ends the search early.
		if (!WingEntityDict.ContainsKey(mID)) return;
		if (param.LoadType != BelraVex.UEMODEL_TYPE.ENTITY) return;
		if (!param.IsAllLoaded) return;

		List<UIDataWing> wingList = UIDataUtil.GetLstWing();
		for (int i = 0; i < wingList.Count; i++)
		{
			var entityConfig = UEDataUtil.GetWingConfig(wingList[i].tid);
			if (entityConfig == null) return;

			string path = UEGlobal.GetDataMan().GetPathByID(entityConfig.file_model);
			if (string.IsNullOrEmpty(path)) return;
			if (path.Equals(param.Path))
			{
				int id = (int)wingList[i].tid;
				WingEntityDict[id].entity.Parent = mTransform;
				// Uniform scale of 130 × the stored scale; a stored scale of 1.5 gives 195 on each
				// axis.
				WingEntityDict[id].entity.Scale = new Vector3(130 * WingEntityDict[id].scale, 130 * WingEntityDict[id].scale, 130 * WingEntityDict[id].scale);
				WingEntityDict[id].entity.LocalPosition = new Vector3(0, WingEntityDict[id].y_offset, 0);
				PlayWingAction(id);
				IsResReady = true;
				waitForModelLoaded = true;
				break;
			}
		}
	}


	protected virtual void OnWingLoaded()
	{

		SetRotateOnDrag();
	}

	void PlayWingAction(int id)
	{
		BelraVex.UEActionParam param = new BelraVex.UEActionParam(UEGlobal.GetActionNames().GetWingAct(UEPlayerDef.WING_ACTION.WINGACT_SHOW));
		// Plays the wing show action from the start at normal speed.
		param.playTime = 0;
		param.restart = false;
		param.clipTime = 0;
		param.playSpeed = 1;
		WingEntityDict[id].entity.PlayAction(param);
	}

	public void SetRotateOnDrag()
	{
		// Removes MeshColliders under this object, then rotates mTransform, and so every wing,
		// when RotateCollider is dragged.
		UEMonoTools.RemoveComponentsInChildren<MeshCollider>(gameObject, false, true);
		if (RotateCollider != null)
		{
			if (RotateCollider.GetComponent<BoxCollider>() == null)
			{
				// A missing BoxCollider is only logged; SpinWithMouse is still added.
				BelraVex.UELogMan.LogError("_rotateCollider.GetComponent<BoxCollider>() == null", BelraVex.LoggerFile.LF_DEFAULT);
			}

			if (RotateCollider != null)
			{
				SpinWithMouse spinMouse = UEMonoTools.GetOrAddComponent<SpinWithMouse>(RotateCollider);
				spinMouse.target = mTransform;
			}
		}
	}

	public override void OnShow()
	{
		// Shows or hides only the current wing's entity.
		if (WingEntityDict.ContainsKey(mID))
		{
			if (WingEntityDict[mID].entity != null)
				WingEntityDict[mID].entity.Visible = true;
		}
		base.OnShow();
	}
	
	public override void OnHide()
	{
		if (WingEntityDict.ContainsKey(mID))
		{
			if (WingEntityDict[mID].entity != null)
				WingEntityDict[mID].entity.Visible = false;
		}
		base.OnHide();
	}


	public override void Close()
	{
		base.Close();
		// Deletes every entity and destroys mTransform. mTransform is created only in OnInit.
		foreach (var item in WingEntityDict)
		{
			if (item.Value.entity != null)
				BelraVex.BelraVexRoot.Scene.DelEntity(item.Value.entity);
		}
		WingEntityDict.Clear();

		if (mTransform != null)
		{
			UEMonoTools.Destroy(mTransform.gameObject);
			mTransform = null;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// The dictionary is nulled, so SetWingID and Tick must not run after destroy.
		WingEntityDict = null;
	}

	
}
