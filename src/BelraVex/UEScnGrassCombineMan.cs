/*
 * Temporarily replaces scene grass hit by a skill effect with merged meshes and fades them back.
 * OnEvent groups the active grass inside the effect radius by material and builds one
 * CombineGrassHolder per material, each with a merged mesh and a private material copy. It then
 * hides the original grass and stores the holders under the effect parameter. Update, called each
 * frame, ramps each holder's strength up and then down and writes it to the material's _power
 * value. When a holder has faded out, Update destroys it and shows the original grass again.
 * UnLoad destroys all holders and empties the dictionaries.
 */
namespace BelraVex
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class UEScnGrassCombineMan
    {
        // 持续时间
        private float _showTime = 1.5f;
        // 增加强度系数
        private float _increaseSpeed = 10f;
        // 减少强度系数
        private float _decreaseSpeed = 5f;
        // 当前所有受到技能影响的草
        // key：技能效果参数
        // value：记录每种材质受技能影响的草，并将其合并成一个网格
        private Dictionary<UEScnSkillAffectedObjParam, List<CombineGrassHolder>> mAffectedGrassDic = new Dictionary<UEScnSkillAffectedObjParam, List<CombineGrassHolder>>();
        // 临时变量，避免GC
        private Dictionary<Material, List<UEScnGrass>> mTempAffectedGrassDic = new Dictionary<Material, List<UEScnGrass>>();
        /// <summary>
        /// Keys are collected during enumeration and removed afterwards, because a Dictionary
        /// cannot be changed while its enumerator is in use.
        /// </summary>
        private List<UEScnSkillAffectedObjParam> mTempParamLst = new List<UEScnSkillAffectedObjParam>();

        public void UnLoad()
        {
            mTempAffectedGrassDic.Clear();
            mTempParamLst.Clear();

            if (mAffectedGrassDic.Count == 0)
            {
                return;
            }

            var iter = mAffectedGrassDic.GetEnumerator();
            while (iter.MoveNext())
            {
                List<CombineGrassHolder> holderList = iter.Current.Value;
                for (int i = 0; i < holderList.Count; i++)
                {
                    // Each holder's material copy, mesh and GameObject are destroyed before the
                    // dictionary is cleared.
                    holderList[i].Destroy();
                }
            }
            mAffectedGrassDic.Clear();
        }

        public void Update()
        {
            if (mAffectedGrassDic.Count > 0)
            {
                mTempParamLst.Clear();

                var iter = mAffectedGrassDic.GetEnumerator();
                while (iter.MoveNext())
                {
                    var param = iter.Current.Key;
                    var holderList = iter.Current.Value;
                    for (int i = 0; i < holderList.Count; i++)
                    {
                        var holder = holderList[i];
                        if (holder.IsIncrease)
                        {
                            // Worked example: with power 3 at 60 frames per second, CurPow grows
                            // by about 10 × 0.0167 ≈ 0.17 a frame and reaches the cap after about
                            // 18 frames. It stays there until 1.5 s after StartTime, then falls by
                            // 5 per second and reaches zero about 0.6 s later.
                            holder.CurPow += _increaseSpeed * Time.deltaTime;
                            if (holder.CurPow > param.power)
                            {
                                holder.CurPow = param.power;
                            }

                            if ((Time.time - holder.StartTime) >= _showTime)
                            {
                                holder.IsIncrease = false;
                            }
                        }
                        else
                        {
                            holder.CurPow -= _decreaseSpeed * Time.deltaTime;
                        }
                        // The value sent to the shader is clamped to 0–10, while CurPow itself may
                        // go below zero during decay; a param.power above 10 is also cut to 10
                        // here.
                        float cLampPow = Mathf.Clamp(holder.CurPow, 0f, 10f);
                        holder.CombineMaterial.SetFloat("_power", cLampPow);

                        // A holder is retired only in the decay phase, so one created with power 0
                        // still lasts the full _showTime.
                        if (!holder.IsIncrease && holder.CurPow <= 0f)
                        {
                            holder.Destroy();
                            // reset active.
                            SetActiveGrassList(holder.CombineGrassList, true);
                            // remove holder.
                            holderList.RemoveAt(i);
                            // Stepping i back makes the next iteration look at the element that
                            // moved into slot i.
                            i--;
                        }
                        else
                        {
                            // CombineGrassHolder is a struct, so the changes to CurPow and
                            // IsIncrease exist only in the local copy until they are written back
                            // here.
                            holderList[i] = holder;
                        }
                    }

                    // 如果一种技能效果的所有合并草都已恢复，那么把这个参数加入删除列表.
                    if (holderList.Count <= 0)
                    {
                        mTempParamLst.Add(param);
                    }
                }

                if (mTempParamLst.Count > 0)
                {
                    for (int i = 0; i < mTempParamLst.Count; i++)
                    {
                        mAffectedGrassDic.Remove(mTempParamLst[i]);
                    }
                    mTempParamLst.Clear();
                }
            }
        }

        public void OnEvent(UEScnSkillAffectedObjParam param, List<UEScnGrass> scnGrassList)
        {
            // Null or empty input leaves existing holders untouched.
            if (scnGrassList == null || scnGrassList.Count == 0)
            {
                return;
            }

            // The temp dictionary is reused across calls, but each material gets a fresh list,
            // because a holder keeps that list as its CombineGrassList after this method returns.
            mTempAffectedGrassDic.Clear();
            for (int i = 0; i < scnGrassList.Count; i++)
            {
                var grass = scnGrassList[i];
                // Only active grass within effectRadius of centerPos is taken, and grass without a
                // material is skipped below.
                if (!grass.IsActive() || !grass.IsInRange(param.centerPos, param.effectRadius))
                {
                    continue;
                }

                var m = grass.GetGrassMaterial();
                if (null == m)
                {
                    continue;
                }
                if (mTempAffectedGrassDic.ContainsKey(m))
                {
                    mTempAffectedGrassDic[m].Add(grass);
                }
                else
                {
                    var tempList = new List<UEScnGrass>();
                    tempList.Add(grass);
                    mTempAffectedGrassDic.Add(m, tempList);
                }
            }

            if (mTempAffectedGrassDic.Count == 0)
            {
                return;
            }

            var holderList = new List<CombineGrassHolder>();
            var iter = mTempAffectedGrassDic.GetEnumerator();
            while (iter.MoveNext())
            {
                var holder = new CombineGrassHolder(iter.Current.Value);
                // The originals are hidden only when Create succeeds; a failed group keeps its
                // grass visible and produces no holder.
                if (holder.Create(iter.Current.Key))
                {
                    // set grass.isActive=false
                    SetActiveGrassList(iter.Current.Value, false);
                    holderList.Add(holder);
                }
            }

            if (holderList.Count == 0)
            {
                return;
            }

            // Keys are compared by reference, since the param class defines no equality of its
            // own; Dictionary.Add throws if the same param object is already present.
            mAffectedGrassDic.Add(param, holderList);
        }


        private static void SetActiveGrassList(List<UEScnGrass> grassList, bool isActive)
        {
            for (int i = 0; i < grassList.Count; i++)
            {
                var grass = grassList[i];
                grass.SetActive(isActive);
            }
        }

        
        /// <summary>
        /// Fills one CombineInstance per grass through the grass's own CombineGrassMesh and merges
        /// them. Returns null as soon as a list entry is null, which makes Create fail.
        /// </summary>
        private static Mesh CombineGrassMesh(List<UEScnGrass> grassList)
        {
            Mesh combineMesh = new Mesh();
            CombineInstance[] comtemp = new CombineInstance[grassList.Count];
            for (int i = 0; i < grassList.Count; i++)
            {
                UEScnGrass grass = grassList[i];
                if (grass == null)
                {
                    return null;
                }
                grass.CombineGrassMesh(ref comtemp[i]);
            }
            combineMesh.CombineMeshes(comtemp);
            return combineMesh;
        }

        /// <summary>
        /// Stored by value inside the lists, so any change must be written back into the list slot.
        /// </summary>
        public struct CombineGrassHolder
        {
            public CombineGrassHolder(List<UEScnGrass> grassLst)
            {
                CombineGrassList = grassLst;
                CombineMesh = null;
                CombineGrassObj = null;
                this.CombineMaterial = null;
                this.StartTime = 0f;
                this.IsIncrease = false;
                this.CurPow = 0f;
            }

            // save combine mesh
            public Mesh CombineMesh;
            // save combine grass object
            public GameObject CombineGrassObj;
            // 新创建的材质。
            public Material CombineMaterial;
            // 所有合并中的grass列表
            public List<UEScnGrass> CombineGrassList;
            // 开始时间
            public float StartTime;
            // 是否加强
            public bool IsIncrease;
            // 当前强度
            public float CurPow;

            /// <summary>
            /// Needs the grass list set by the constructor. Builds the merged mesh first and gives
            /// up before creating any GameObject if the mesh or the material is missing.
            /// </summary>
            public bool Create(Material mat)
            {
                this.CombineMesh = CombineGrassMesh(CombineGrassList);
                if (CombineMesh == null || null == mat)
                {
                    return false;
                }

                CombineGrassObj = UEGameObjectUtil.NewGameObject();
                CombineGrassObj.name = "CombineGrass";
                var m = CombineGrassObj.AddComponent<MeshFilter>();
                m.mesh = CombineMesh;
                var r = CombineGrassObj.AddComponent<MeshRenderer>();
                r.castShadows = false;
                r.receiveShadows = false;

                // A copy of the source material, so the per-holder _power written by Update does
                // not change the material still used by other grass.
                this.CombineMaterial = new Material(mat);
                r.sharedMaterial = this.CombineMaterial;
                // StartTime and IsIncrease start the ramp-up phase that Update drives.
                StartTime = Time.time;
                IsIncrease = true;
                return true;
            }

            /// <summary>
            /// Each resource is destroyed only if it was created, so this can also be called on a
            /// holder whose Create stopped partway.
            /// </summary>
            public void Destroy()
            {
                if (null != this.CombineMaterial)
                {
                    UEGameObjectUtil.Destroy(this.CombineMaterial, false);
                }

                if (null != CombineMesh)
                {
                    UEGameObjectUtil.Destroy(CombineMesh, false);
                }

                if (null != CombineGrassObj)
                {
                    UEGameObjectUtil.Destroy(CombineGrassObj, false);
                }
            }
        }
    }
}
