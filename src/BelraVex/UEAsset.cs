/*
 * Wraps one loaded asset with a reference count, a stay type and a list of waiting callbacks, so
 * its owner can decide when the asset may be dropped. SetAsset parses objects whose name ends in
 * .mod or .att into UEModel or UEAttackAction data and keeps any other object as it is. Each
 * handout through GetAsset or CallBack adds a reference, and ReleaseAssetReference removes one.
 * When a count at zero or below is recorded, SetTime stamps the free time. CanRelease later
 * measures from that stamp against a 30-second delay unless forced, and GAME_LIFE assets are
 * always kept.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// SetStayType only ever raises the value, so the declared order ranks how long an asset stays,
    /// and a later member outranks an earlier one.
    /// </summary>
    public enum ASSET_STAY_TYPE
    {
        NO,
        TEMPORARY,
        USE_LIFE,
        SCENE_LIEF,
        SCENE_LIEF_HIGH_PERFORMANCE,
        SCENE_LIEF_HIGH_PERFORMANCE_PAGIN,
        GAME_LIEF_HIGH_PERFORMANCE,
        GAME_LIFE,
    }

    public class UEAsset
    {
        /// <summary>
        /// Seconds of Time.time that an unreferenced asset must wait before an unforced CanRelease
        /// returns true.
        /// </summary>
        public const int AssetReleaseDelayTime = 30;
        internal float LoadTime { get; set; }
        internal String AssetName { get; set; }
        internal object Asset { get { return mAsset; } }
        private int mReference;
        /// <summary>
        /// Setting the count also calls SetTime, so a count of 0 starts the release delay and a
        /// positive count marks the asset as in use.
        /// </summary>
        internal int Reference
        {
            get { return mReference; }
            set
            {
                mReference = value;
                SetTime();
            }
        }
        internal ASSET_STAY_TYPE AssetStayType { get; private set; }

        private object mAsset = null;
        private float FreeTime;
        private UEBundle mBundle;
        private List<Action<string, object>> mLstCallback = new List<Action<String, object>>();

        /// <summary>
        /// The asset object stays null until SetAsset is called with the loaded object.
        /// </summary>
        internal UEAsset(string name, UEBundle bundle)
        {
            AssetName = name;
            mBundle = bundle;
            LoadTime = Time.realtimeSinceStartup;
        }

        internal UEAsset(string name, UnityEngine.Object obj)
        {
            AssetName = name;
            SetAsset(obj);
        }


        /// <summary>
        /// A failed parse clears mAsset and returns false, while a plain object is stored and
        /// always succeeds.
        /// </summary>
        internal bool SetAsset(UnityEngine.Object obj)
        {
            if (AssetName.EndsWith(".mod"))
            {
                UEModel md = new UEModel();
                if (!md.LoadDataFromBytes(AssetName, obj))
                {
                    mAsset = null;
                    return false;
                }
                mAsset = md;
            }
            else if (AssetName.EndsWith(".att"))
            {
                UEAttackAction ueaa = new UEAttackAction(default(UEAttackActionParam));
                if (!ueaa.LoadDataFromBytes(AssetName, obj))
                {
                    mAsset = null;
                    return false;
                }
                mAsset = ueaa;
            }
            else
            {
                mAsset = obj;
            }
            return true;
        }

        internal string GetBundleName()
        {
            if (null != mBundle)
                return mBundle.BundleName;
            return string.Empty;
        }

        /// <summary>
        /// Raises only: an asset at USE_LIFE asked for TEMPORARY stays USE_LIFE, and one asked for
        /// GAME_LIFE becomes GAME_LIFE.
        /// </summary>
        internal void SetStayType(ASSET_STAY_TYPE type)
        {
            if (type > AssetStayType)
            {
                AssetStayType = type;
            }
        }

        internal void AddCallBack(Action<string, object> callback)
        {
            if (null == callback)
                return;
            // A duplicate delegate is ignored, so each callback runs once per CallBack.
            if (!mLstCallback.Contains(callback))
                mLstCallback.Add(callback);
        }

        internal void DelCallBack(Action<string, object> callback)
        {
            if (null == callback)
                return;
            mLstCallback.Remove(callback);
        }

        /// <summary>
        /// Each callback counts as one reference, so three waiting callbacks add three. The list is
        /// cleared afterwards, and a second call does nothing.
        /// </summary>
        internal void CallBack()
        {
            for (int i = 0; i < mLstCallback.Count; i++)
            {
                mLstCallback[i](AssetName, mAsset);
                mReference++;
            }
            mLstCallback.Clear();
        }

        internal object GetAsset(bool hasSet = false)
        {
            // With hasSet true the asset is returned without counting a reference.
            if (!hasSet)
                mReference++;
            return mAsset;
        }

        internal void ReleaseAssetReference()
        {
            if (AssetStayType == ASSET_STAY_TYPE.GAME_LIFE)
            {
                return;
            }

            // The count never drops below zero.
            if (mReference > 0)
            {
                mReference--;
            }
            SetTime();
        }

        private void SetTime()
        {
            if (mReference <= 0)
                FreeTime = Time.time;
            else
                FreeTime = -1.0f;
        }

        /// <summary>
        /// The level decides which stay types are kept; LOW also keeps GAME_LIEF_HIGH_PERFORMANCE.
        /// Unforced example: with no references and FreeTime 100, Time.time 125 gives 25 &lt; 30
        /// and returns false, and Time.time 130 returns true.
        /// </summary>
        internal bool CanRelease(bool force, RESOURCE_LOADING_LEVEL level)
        {
            if (level == RESOURCE_LOADING_LEVEL.SLOW)
            {
                if (AssetStayType == ASSET_STAY_TYPE.GAME_LIFE)
                {
                    return false;
                }
            }
            else if (level == RESOURCE_LOADING_LEVEL.LOW)
            {
                if (AssetStayType == ASSET_STAY_TYPE.GAME_LIFE || AssetStayType == ASSET_STAY_TYPE.GAME_LIEF_HIGH_PERFORMANCE)
                {
                    return false;
                }
            }
            else
            {
                if (AssetStayType == ASSET_STAY_TYPE.GAME_LIFE)
                {
                    return false;
                }
            }

            if (force)
            {
                // A forced release of a SCENE_LIEF asset ignores any remaining references.
                if (AssetStayType == ASSET_STAY_TYPE.SCENE_LIEF)
                    return true;
                return mReference <= 0;
            }

            return (mReference <= 0 && (Time.time - FreeTime) >= AssetReleaseDelayTime);
        }

        /// <summary>
        /// Drops the bundle link and the pending callbacks as well, while ReleaseAsset clears only
        /// the asset and its count.
        /// </summary>
        internal void Release()
        {
            mBundle = null;
            mAsset = null;
            mLstCallback.Clear();
            mReference = 0;
        }

        internal void ReleaseRequest()
        {
        }

        internal void ReleaseAsset()
        {
            mAsset = null;
            mReference = 0;
        }

        internal static void UnLoadUnUsedAssets()
        {
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// One asset request: the target name, the callbacks to run, the stay type and the load
    /// priority.
    /// </summary>
    public class AssetCallBack
    {
        public string AssetName;
        public Action<string, object> Callback;
        public Action SceneCallBack;
        public ASSET_STAY_TYPE StayType;
        public LOADPRIORITY Priority = LOADPRIORITY.NORMAL;

        public void ReleaseCallBack(Action<string, object> callback)
        {
            if (null == callback)
                return;
            // Removes one delegate from the multicast callback and leaves the others subscribed.
            Callback -= callback;
        }
    }
}
