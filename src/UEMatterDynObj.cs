/*
 * Dynamic scene objects whose model path and collision convex come from scene data looked up by
 * tid. Init fetches that data and sets the model path before the base Init runs. InitModel then
 * positions the object and loads the convex before creating any entity; an empty model path leaves
 * the object as collision only. The convex comes either from a file loaded through the resource
 * manager and handed to OnLoadConvex, or from existing terrain data found by key, and each load or
 * unload rebuilds the scene collision map.
 */
using BelraVex;

public class UEMatterDynObj : UEMatter
{
    public UEMatterDynObj(UEMatterMan man) : base(man) { }

    public UEScnDataDynamicObj DynData { get; set; } 
    // 初始化前调用
    public override bool Init(InfoMatter info)
    {
        // Missing scene data fails Init before any base state is set.
        DynData = BelraVexRoot.Scene.GetScnData(ScnDataType.SDT_DYNOBJ, info.tid) as UEScnDataDynamicObj;
        if (DynData == null)
        {
            UELogMan.LogError("load dyndata error: " + info.tid, LoggerFile.LF_DEFAULT);
            return false;
        }
        // Set before base.Init so InitModel finds it.
        mMatterModelPath = DynData.DynPathName;
        return base.Init(info);
    }

    #region Mesh
    /// <summary>
    /// Unlike the base version, the convex is loaded after SetPos and SetDir, so the object's
    /// transform is already in place for OnLoadConvex. An empty model path returns true with no
    /// entity or pick effect, and no high load priority is set.
    /// </summary>
    public override bool InitModel(InfoMatter info)
    {
        /*新生成物件，地形坐标可能没有被地形加载*/
        var vecpos = info.pos;
        if (info.positionType == (byte)MATTER_POSITION_TYPE.SERVER_POSITION)
        {
            float fGroundHeight = MatterMan.masterWorld.GetGroundHeight(vecpos);
            if (vecpos.y < fGroundHeight)
            {
                vecpos.y = fGroundHeight;
            }
        }
        UnityEngine.Vector3 vecDir = UnityEngine.Vector3.right;
        if (info.sdir > 0)
        {
            vecDir = UEMathUtil.DecompressDirH(info.sdir);
        }
        SetPos(vecpos);
        SetDir(vecDir);
        CalculateDist();
        LoadConvex();
        /*如果已经创建了场景对象则直接返回*/
        if (mMatterEntity != null)
        {
            return true;
        }

        if (string.IsNullOrEmpty(mMatterModelPath))
        {
            return true;
        }

        if (mMatterEntity == null)
        {
            mMatterEntity = BelraVexRoot.Scene.AddActor(mMatterModelPath);
            mMatterEntity.OnLoadResource = OnMatterModelLoaded;
            mMatterEntity.Position = GetPos();
            mMatterEntity.Load();
        }

        UnityEngine.Vector3 vecpos2 = GetPos();
        vecpos2.y += 0.3f;
        EffectParam pickeffect = new EffectParam();
        pickeffect.Name = mPickFlyEffectPath;
        pickeffect.Position = vecpos2;
        pickeffect.CanRelease = true;
        pickeffect.StayType = ASSET_STAY_TYPE.SCENE_LIEF;
        PickFlyEffect = UEGlobal.AddSceneEffect(pickeffect);
        if (PickFlyEffect != null)
        {
            PickFlyEffect.Visible = false;
        }


        return true;
    }
    #endregion

    /// <summary>
    /// UnLoadConvex reads DynData, so DynData is cleared only after it.
    /// </summary>
    public override void Release()
    {
        base.Release();
        UnLoadConvex();
        DynData = null;
    }

    #region collie convex
    /// <summary>
    /// Collision data held by this object: either created from a file by OnLoadConvex, or shared
    /// terrain data looked up by ConvexKey.
    /// </summary>
    UEDynCollideData mDynCollideData = null;
    /// <summary>
    /// Returns false without DynData, and unloads any previous convex first. With a convex file
    /// path, it returns the asset request's result and the data arrives in OnLoadConvex. Otherwise
    /// a nonzero ConvexKey selects existing terrain data, which is marked not dynamic while held.
    /// No path with key 0, or no data for the key, returns false.
    /// </summary>
    public bool LoadConvex()
    {
        if(DynData == null)
            return false;

        UnLoadConvex();

        if (!string.IsNullOrEmpty(DynData.DynConvexPathName))
        {
            if (mDynCollideData == null)
            {
                return BelraVexRoot.ResMgrImp.GetAsset(DynData.DynConvexPathName, OnLoadConvex, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
            }
            else
            {
                ResetCollisionMan();
                return true;
            }
        }
        else
        {
            if (DynData.ConvexKey != 0)
            {
                mDynCollideData = BelraVexRoot.Scene.GetTerrData(DynData.ConvexKey, TERRAINDATA_TYPE.DYN_CONVEX_DATA) as UEDynCollideData;
                if (mDynCollideData != null)
                {
                    mDynCollideData.Info.IsDynamic = false;
                    ResetCollisionMan();
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// A file-loaded convex cancels a pending load callback and removes its terrain data by the ID
    /// that OnLoadConvex gave it. Key-based data is shared, so it is only marked dynamic again and
    /// left in the scene. The collision map is rebuilt either way.
    /// </summary>
    public void UnLoadConvex()
    {
        if (!string.IsNullOrEmpty(DynData.DynConvexPathName))
        {
            BelraVexRoot.ResMgrImp.ReleaseAssetCallback(DynData.DynConvexPathName, OnLoadConvex);
            if (mDynCollideData != null)
                BelraVexRoot.Scene.RemoveTerrData(TERRAINDATA_TYPE.DYN_CONVEX_DATA, mDynCollideData.ID);
        }
        else
        {
            if (mDynCollideData != null)
                mDynCollideData.Info.IsDynamic = true;
        }

        ResetCollisionMan();
        mDynCollideData = null;
    }

    /// <summary>
    /// An object that is not a TextAsset releases the asset and logs an error. Parsed data is moved
    /// to world space with the object's localToWorldMatrix, takes DynData.ID so UnLoadConvex can
    /// remove it, and is added to the scene. A parse failure drops the data, and the asset
    /// reference is released at the end in both cases.
    /// </summary>
    private void OnLoadConvex(string name, object obj)
    {
        UnityEngine.TextAsset file = obj as UnityEngine.TextAsset;
        if (null == file)
        {
            BelraVexRoot.ResMgr.ReleaseAsset(name);
            UELogMan.LogError("OnLoadConvex error convex name: " + name + " dynobj tid: " + TID + " dynobj mid: " + MID , LoggerFile.LF_DEFAULT);
            return;
        }

        mDynCollideData = new UEDynCollideData();
        if (UEConvexSaveTool.LoadCollide(file.bytes, mDynCollideData))
        {
            mDynCollideData.Transform(ObjTransform.localToWorldMatrix);
            mDynCollideData.ID = DynData.ID;
            BelraVexRoot.Scene.AddTerrData(mDynCollideData);
            ResetCollisionMan();
        }
        else
        {
            mDynCollideData = null;
        }

        if (string.IsNullOrEmpty(mMatterModelPath))
        {
            // Objects with no model are named after their convex, for example
            // MATTAR_CONVEX_12_345.
            ObjTransform.gameObject.name = "MATTAR_CONVEX_" + TID + "_" + MID;
        }
        // 释放引用
        BelraVexRoot.ResMgr.ReleaseAsset(name);
    }

    /// <summary>
    /// Rebuilds the scene collision map after any change and, in debug render mode, draws this
    /// object's data.
    /// </summary>
    private void ResetCollisionMan()
    {
        BelraVexRoot.Scene.CollisioinMan.ResetCollisionMap();
        if (BelraVexRoot.Scene.CollisioinMan.DebugRender && mDynCollideData != null)
        {
            mDynCollideData.DebugRender(true);
        }
    }
    #endregion
}
