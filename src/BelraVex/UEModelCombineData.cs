/*
 * Holds model data version numbers and a container that gathers mesh pieces, materials and bones,
 * then builds a skinned renderer from them. SetSkinRender either reuses the mesh of an existing
 * SkinRender or combines the collected instances into a new mesh; in both cases it instantiates a
 * material copy for each non-null slot.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace BelraVex {
    public class UEModelDataVersion
    {
        public const uint MODEL_DATA_VERSION = 14;
        public const uint SKIN_DATA_VERSION = 1;
        public const uint ATTACKACTION_DATA_VERSION = 3;
    }
    #region 模型组合相关

    /// <summary>
    /// 模型组合用的数据
    /// 提供模型合并相关支持
    /// </summary>
    public class UEModelCombineData
    {
        private List<CombineInstance> mCombineInstances = new List<CombineInstance>();
        private List<Material> mMaterials = new List<Material>();
        private List<Transform> mBones = new List<Transform>();
        private Mesh _SharedMesh;
        public UEModelSkin ModelSkin
        {
            get;
            set;
        }
        public SkinnedMeshRenderer SkinRender
        {
            get;
            set;
        }
        public List<CombineInstance> CombineInstances
        {
            get
            {
                return mCombineInstances;
            }
            set { mCombineInstances = value; }
        }
        public List<Material> Materials
        {
            get
            {
                return mMaterials;
            }
            set { mMaterials = value; }
        }
        public List<Transform> Bones
        {
            get
            {
                return mBones;
            }
            set { mBones = value; }
        }
        public Mesh SharedMesh
        {
            get
            {
                return _SharedMesh;
            }
            set { _SharedMesh = value; }
        }
        /// <summary>
        /// Only the combine instance count is checked; materials and bones are not.
        /// </summary>
        public bool IsValid()
        {
            return CombineInstances.Count > 0;
        }

        /// <summary>
        /// ModelSkin is left as it is.
        /// </summary>
        public void Clear()
        {
            SkinRender = null;
            CombineInstances.Clear();
            Materials.Clear();
            Bones.Clear();
            SharedMesh = null;
        }

        /// <summary>
        /// Appends without removing duplicates, so the order of calls fixes the order of
        /// sub-meshes, materials and bones.
        /// </summary>
        public void CombineData(UEModelCombineData data)
        {
            CombineInstances.AddRange(data.CombineInstances);
            Materials.AddRange(data.Materials);
            Bones.AddRange(data.Bones);
        }

        /// <summary>
        /// With SkinRender set, the target shares its mesh and takes bones from this object's list;
        /// a source without materials returns early and leaves the target's materials untouched.
        /// Without it, the mesh is combined with mergeSubMeshes and useMatrices false, giving one
        /// sub-mesh per instance and ignoring instance transforms.
        /// </summary>
        public void SetSkinRender(SkinnedMeshRenderer target)
        {
            if (null != SkinRender)
            {
                target.sharedMesh = SkinRender.sharedMesh;
                target.bones = Bones.ToArray();
                if (SkinRender.sharedMaterials == null || SkinRender.sharedMaterials.Length == 0)
                    return;
                int count = SkinRender.sharedMaterials.Length;
                Material[] mats = new Material[count];
                for (int i = 0; i < count; ++i)
                {
                    // A null slot stays null in the copy, so slot indices keep matching
                    // sub-meshes.
                    if (null != SkinRender.sharedMaterials[i])
                    {
                        mats[i] = UnityEngine.Object.Instantiate(SkinRender.sharedMaterials[i]) as Material;
                    }
                }
                target.sharedMaterials = mats;
            }
            else
            {
                target.sharedMesh = new Mesh();
                target.sharedMesh.name = "SharedMesh";
                target.sharedMesh.CombineMeshes(CombineInstances.ToArray(), false, false);
                target.bones = Bones.ToArray();

                // With no materials collected, the target keeps its current materials.
                int count2 = Materials.Count;
                if (count2 > 0)
                {
                    Material[] mats2 = new Material[count2];

                    for (int j = 0; j < count2; j++)
                    {
                        if (null != Materials[j])
                            mats2[j] = UnityEngine.Object.Instantiate(Materials[j]) as Material;
                    }
                    target.sharedMaterials = mats2;
                }
                target.sharedMesh.RecalculateBounds();
                target.sharedMesh.RecalculateNormals();
            }
        }
    }
    #endregion    
}
