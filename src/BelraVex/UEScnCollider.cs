/*
 * Manages one collider scene object and its convex collision data. LoadDynObj requests the prefab,
 * and its callback instantiates, parents and places it before calling ActiveConvex. ActiveConvex
 * then either requests convex bytes by path, which OnLoadConvex parses into a UECollide and adds
 * to the scene's terrain data, or fetches registered data by ConvexKey. Each change to registered
 * data is followed by ResetCollisionMan, and UnLoad undoes everything through DeActiveConvex.
 */
using UnityEngine;
using System;

namespace BelraVex
{
    public class UEScnCollider : UEScnObject
    {
        public UEScnCollider()
            : base(ScnObjType.SOT_COLLIDE)
        {

        }
        
        public UEScnDataDynamicObj DynData { get; set; }

        public string ObjPathName { get; set; }
        public string ConvexPathName { get; set; }

        /// <summary>
        /// Key into the scene's convex-hull terrain data, consulted only when ConvexPathName is
        /// empty; 0 means no key.
        /// </summary>
        public uint ConvexKey { get; set; }
        

        /// <summary>
        /// Convex data this collider currently refers to; null until loaded or found, and cleared
        /// again by DeActiveConvex.
        /// </summary>
        UECollide _Collide = null;

        public void LoadDynObj()
        {
            if (!string.IsNullOrEmpty(ObjPathName))
            {
                BelraVexRoot.ResMgrImp.GetAsset(ObjPathName, OnLoadDynObj);
            }
        }

        /// <summary>
        /// Returns false when neither a path nor a nonzero key yields data; with a path and no data
        /// yet, the result is whether the asset request was accepted, not whether parsing
        /// succeeded.
        /// </summary>
        public bool ActiveConvex()
        {
            if (!string.IsNullOrEmpty(ConvexPathName))
            {
                if (null == _Collide)
                {
                    return BelraVexRoot.ResMgrImp.GetAsset(ConvexPathName, OnLoadConvex);
                }
                else
                {
                    ResetCollisionMan();
                    return true;
                }
            }
            else
            {
                //有些碰撞数据未合到convexhull.bytes. 运行时加入。
                if (0 != ConvexKey)
                {
                    _Collide = BelraVexRoot.Scene.GetTerrData(ConvexKey, TERRAINDATA_TYPE.CONVEX_HULL) as UECollide;
                    if (null != _Collide)
                    {
                        ResetCollisionMan();
                        return true;
                    }
                }
            }

            return false;
        }

        public void DeActiveConvex()
        {
            if (!string.IsNullOrEmpty(ConvexPathName))
            {
                BelraVexRoot.ResMgrImp.ReleaseAssetCallback(ConvexPathName, OnLoadConvex);                   
            }

            if (null != _Collide)
            {
                // Only non-dynamic data is removed from the scene's terrain data; dynamic data is
                // simply dropped from this collider.
                if (false == _Collide.Info.IsDynamic)
                {
                    BelraVexRoot.Scene.RemoveTerrData(TERRAINDATA_TYPE.CONVEX_HULL, _Collide.ID);
                    ResetCollisionMan();
                }
                _Collide = null;

            }
        }

        internal override void UnLoad()
        {
            BelraVexRoot.ResMgrImp.ReleaseAssetCallback(ObjPathName, OnLoadDynObj);
            if (null != _ScnObj)
            {
                UEGameObjectUtil.Destroy(_ScnObj);
                _ScnObj = null;
            }            

            DeActiveConvex();
            DynData = null;
        }

        void SetPositionInfo()
        {
            if (null == _ScnObj)
            {
                return;
            }

            // Collider instances are grouped under a scene object named Collider when one exists.
            GameObject go = GameObject.Find("Collider");
            if (null != go)
            {
                _ScnObj.transform.parent = go.transform;
            }
            if (null != DynData)
            {
                _ScnObj.transform.position = DynData.Position;
                _ScnObj.transform.rotation = Quaternion.LookRotation(DynData.Dir, Vector3.up);
            }
        }
        void OnLoadDynObj(string name, object obj)
        {
            if (null != obj)
            {
                _ScnObj = UEGameObjectUtil.Instantiate(obj as UnityEngine.Object) as GameObject;
                // The instance survives scene loads, so UnLoad has to destroy it explicitly.
                UnityEngine.Object.DontDestroyOnLoad(_ScnObj);
                SetPositionInfo();
                ActiveConvex();
                
            }
        }

        void OnLoadConvex(string name, object obj)
        {
            TextAsset ta = obj as TextAsset;
            if (null == ta)
            {
                return;
            }
          
            _Collide = new UECollide();

            if (UEConvexSaveTool.LoadCollide(ta.bytes, _Collide))
            {
                if (null != _ScnObj)
                {
                    // The parsed data is transformed by the instance's local-to-world matrix so it
                    // lines up with the placed object; without an instance it is added
                    // untransformed.
                    _Collide.Transform(_ScnObj.transform.localToWorldMatrix);
                }
                BelraVexRoot.Scene.AddTerrData(_Collide);
                ResetCollisionMan();
            }
            // The text asset is released once read, whether or not parsing succeeded.
            BelraVexRoot.ResMgr.ReleaseAsset(name, false);
            
        }

        /// <summary>
        /// Rebuilds the scene collision map; every caller invokes it only while _Collide is set,
        /// because debug rendering dereferences it.
        /// </summary>
        void ResetCollisionMan()
        {
            BelraVexRoot.Scene.CollisioinMan.ResetCollisionMap();
            if (BelraVexRoot.Scene.CollisioinMan.DebugRender)
            {
                _Collide.DebugRender();
            }
        }

    }
}
