/*
 * Keeps the registry of loaded assets and asset bundles for one content manager, keyed by asset
 * name and bundle name, with separate tables for items still loading. Assets enter through
 * AddAsset, the synchronous and asynchronous LoadAsset paths, or GetAssetInTime. AsyncLoadAsset
 * instead hands pending requests to the global loading manager. Release paths drop assets whose
 * CanRelease allows it and unload bundles whose CanUnLoad allows it, either all at once on scene
 * exit or one bundle per Update. Bundle unloading waits while the loading manager reports active
 * loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace BelraVex
{
	public class UEAssetMan
	{
		protected UEDLCMan mParent;
		protected float mLastClearTime;
		protected float mUnLoadBundleTime;
		/// <summary>
		/// Loaded assets by asset name, while mDicBundle holds loaded bundles by bundle name; the
		/// Loading tables hold entries still in progress.
		/// </summary>
		protected Dictionary<string, UEAsset> mDicAsset = new Dictionary<string, UEAsset>();
		protected Dictionary<string, UEAsset> mDicLoadingAsset = new Dictionary<string, UEAsset>();
		protected Dictionary<string, UEBundle> mDicBundle = new Dictionary<string, UEBundle>();
		protected Dictionary<string, UEBundle> mDicLoadingBundle = new Dictionary<string, UEBundle>();
		/// <summary>
		/// Scratch list of keys to remove, filled during enumeration and applied afterwards because
		/// a Dictionary can't be modified while it is being enumerated.
		/// </summary>
		protected List<string> mLstDelKey = new List<string>();
		private List<string> mLstDelBundleKey = new List<string>();

		public UEAssetMan(UEDLCMan parent)
		{
			mParent = parent;
			// Defaults: bundle unload delay 1, asset count threshold 1300 and sweep interval 30
			// seconds; the last two feed UpdateAsset.
			UnLoadBundleDelayTime = 1f;
			MaxAssetReleaseCount = 1300f;
			ReleaseAssetTime = 30f;
		}

		public float MaxAssetReleaseCount { get; set; }

		protected float ReleaseAssetTime { get; set; }

		public float UnLoadBundleDelayTime { get; set; }

		public Dictionary<string, UEAsset> DicAsset
		{
			get { return mDicAsset; }
		}

		public Dictionary<string, UEAsset> DicLoadingAsset
		{
			get { return mDicLoadingAsset; }
		}

		public int GetLoadedBundleCount()
		{
			return mDicBundle.Count;
		}

		public List<UEAsset> GetRefAssetLst()
		{
			List<UEAsset> result = new List<UEAsset>();
			foreach (KeyValuePair<string, UEAsset> pair in mDicAsset)
			{
				if (pair.Value.Reference > 0)
				{
					result.Add(pair.Value);
				}
			}
			return result;
		}

		internal List<UEAsset> GetStayAssetLst()
		{
			List<UEAsset> result = new List<UEAsset>();
			foreach (KeyValuePair<string, UEAsset> pair in mDicAsset)
			{
				if (pair.Value.AssetStayType == ASSET_STAY_TYPE.GAME_LIFE)
				{
					result.Add(pair.Value);
				}
			}
			return result;
		}

		internal virtual bool GetAsset(string name, Action<string, object> callback, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE, LOADPRIORITY priority = LOADPRIORITY.NORMAL)
		{
			// The base manager loads nothing here and reports false.
			return false;
		}

		internal virtual void Release()
		{
			// Bundles are released first, loading ones before loaded ones, then asset wrappers;
			// finally Unity unloads any objects left unreferenced.
			foreach (KeyValuePair<string, UEBundle> pair in mDicLoadingBundle)
			{
				pair.Value.Release(true);
			}
			mDicLoadingBundle.Clear();
			foreach (KeyValuePair<string, UEBundle> pair in mDicBundle)
			{
				pair.Value.Release(true);
			}
			mDicBundle.Clear();
			foreach (KeyValuePair<string, UEAsset> pair in mDicLoadingAsset)
			{
				pair.Value.Release();
			}
			mDicLoadingAsset.Clear();
			foreach (KeyValuePair<string, UEAsset> pair in mDicAsset)
			{
				pair.Value.Release();
			}
			mDicAsset.Clear();
			Resources.UnloadUnusedAssets();
		}

		internal bool HasAssetInLoadedDic(string assetname)
		{
			return mDicAsset.ContainsKey(assetname);
		}

		internal UEBundle GetBundleByBundleName(string bundlename)
		{
			if (string.IsNullOrEmpty(bundlename))
			{
				return null;
			}
			return mParent.BundleMap.GetBundle(bundlename);
		}

		internal UEBundle GetBundle(string assetname)
		{
			if (string.IsNullOrEmpty(assetname))
			{
				return null;
			}
			return mParent.GetBundleByAssetName(assetname);
		}

		internal void UnloadBundle(string bundlename, bool allasset = false)
		{
			UEBundle bundle = GetLoadedBundle(bundlename);
			if (bundle == null)
			{
				return;
			}
			// The reference is released under the bundle name and its hash before the unload, and
			// the table entry is removed by the bundle's own BundleName.
			bundle.ReleaseAssetReference(bundlename, bundlename.GetHashCode());
			bundle.UnloadBundle(allasset);
			mDicBundle.Remove(bundle.BundleName);
		}

		internal virtual bool ReleaseAssetCallback(string assetname, Action<string, object> func)
		{
			UEAsset asset = null;
			if (mDicLoadingAsset.TryGetValue(assetname, out asset))
			{
				asset.DelCallBack(func);
				return true;
			}
			return false;
		}

		public UEAsset GetLoadedAsset(string assetname)
		{
			UEAsset asset;
			mDicAsset.TryGetValue(assetname, out asset);
			return asset;
		}

		public UEAsset GetLoadingAsset(string assetname)
		{
			UEAsset asset;
			mDicLoadingAsset.TryGetValue(assetname, out asset);
			return asset;
		}

		public virtual bool HasAssetLoaded(string assetname)
		{
			return mDicAsset.ContainsKey(assetname);
		}

		public bool InLoadedDic(string bundlename)
		{
			return mDicBundle.ContainsKey(bundlename);
		}

		public bool InLoadingBundle(string bundlename)
		{
			return mDicLoadingBundle.ContainsKey(bundlename);
		}

		public UEBundle GetLoadedBundleByAssetName(string assetname)
		{
			UEBundle bundle = GetBundle(assetname);
			if (bundle == null)
			{
				return null;
			}
			if (!mDicBundle.ContainsKey(bundle.BundleName))
			{
				return null;
			}
			return bundle;
		}

		public UEBundle GetLoadingBundleByAssetName(string assetname)
		{
			UEBundle bundle = GetBundle(assetname);
			if (bundle == null)
			{
				return null;
			}
			if (!mDicLoadingBundle.ContainsKey(bundle.BundleName))
			{
				return null;
			}
			return bundle;
		}

		public UEBundle GetLoadedBundle(string bundlename)
		{
			UEBundle bundle;
			mDicBundle.TryGetValue(bundlename, out bundle);
			return bundle;
		}

		public UEBundle GetLoadingBundle(string bundlename)
		{
			UEBundle bundle;
			mDicLoadingBundle.TryGetValue(bundlename, out bundle);
			return bundle;
		}

		internal void AddLoadingBundle(string bundlename)
		{
			if (!mDicLoadingBundle.ContainsKey(bundlename))
			{
				mDicLoadingBundle.Add(bundlename, GetBundleByBundleName(bundlename));
			}
			else
			{
				UELogMan.LogError("add loading bundle double: " + bundlename, LoggerFile.LF_DEFAULT);
			}
		}

		internal void RemoveLoadingBundle(string bundlename)
		{
			mDicLoadingBundle.Remove(bundlename);
		}

		internal void AddLoadedBundle(UEBundle bundle)
		{
			if (bundle == null)
			{
				return;
			}
			if (mDicBundle.ContainsKey(bundle.BundleName))
			{
				return;
			}
			mDicBundle.Add(bundle.BundleName, bundle);
		}

		internal virtual UEAsset AddAsset(string assetname, UnityEngine.Object asset)
		{
			// A null object is not recorded and yields null, which callers pass on to handlers as
			// a failed load.
			if (asset == null)
			{
				return null;
			}
			if (mDicAsset.ContainsKey(assetname))
			{
				// A name already present returns the existing entry, so repeated loads share one
				// UEAsset.
				return mDicAsset[assetname];
			}
			UEAsset newAsset = new UEAsset(assetname, asset);
			mDicAsset.Add(assetname, newAsset);
			return newAsset;
		}

		internal object GetAssetInTime(string assetname)
		{
			// Returns the asset synchronously or null; it never starts an asynchronous load.
			if (string.IsNullOrEmpty(assetname))
			{
				return null;
			}
			if (HasAssetLoaded(assetname))
			{
				return mDicAsset[assetname].GetAsset(false);
			}
			UEBundle bundle = GetBundle(assetname);
			if (bundle == null)
			{
				UELogMan.LogError("GetAssetInTime of get bundle error: " + assetname, LoggerFile.LF_DEFAULT);
				return null;
			}
			// Bundles for which IsNotUnLoadPackage holds load the asset directly once loaded;
			// others must also be in the loaded table. Either way a bundle that isn't loaded gives
			// null.
			if (bundle.IsNotUnLoadPackage())
			{
				if (bundle.IsLoaded)
				{
					UEAsset asset = new UEAsset(assetname, bundle.LoadAsset(assetname));
					mDicAsset.Add(assetname, asset);
					return asset.GetAsset(false);
				}
				return null;
			}
			if (InLoadedDic(bundle.BundleName))
			{
				if (bundle.IsLoaded)
				{
					UEAsset asset = new UEAsset(assetname, bundle.LoadAsset(assetname));
					mDicAsset.Add(assetname, asset);
					return asset.GetAsset(false);
				}
				return null;
			}
			return null;
		}

		internal virtual void ReleaseBundleReference(string assetname, int hashcode)
		{
		}

		internal bool ReleaseAssetReference(string assetname, bool removeindic = false)
		{
			UEAsset asset;
			if (mDicAsset.TryGetValue(assetname, out asset))
			{
				asset.ReleaseAssetReference();
				// Removing from the table here skips UEAsset.Release, unlike the sweep in
				// ReleaseAsset.
				if (removeindic)
				{
					mDicAsset.Remove(assetname);
				}
				return true;
			}
			return false;
		}

		protected virtual void ReleaseAsset(bool forceOnlevel = false, bool UnloadAsset = true)
		{
			RESOURCE_LOADING_LEVEL level = BelraVexRoot.ResMgrImp.LoadingLevel;
			if (mDicAsset.Count > 0)
			{
				foreach (KeyValuePair<string, UEAsset> pair in mDicAsset)
				{
					// Keys are collected first and removed after the loop; LoadingLevel lets
					// CanRelease decide per asset.
					if (pair.Value.CanRelease(forceOnlevel, level))
					{
						pair.Value.ReleaseAsset();
						mLstDelKey.Add(pair.Key);
					}
				}
				if (mLstDelKey.Count > 0)
				{
					for (int i = 0; i < mLstDelKey.Count; i++)
					{
						mDicAsset[mLstDelKey[i]].Release();
						mDicAsset.Remove(mLstDelKey[i]);
					}
					// UEAsset.UnLoadUnUsedAssets runs only when something was removed and
					// UnloadAsset is set.
					if (UnloadAsset)
					{
						UEAsset.UnLoadUnUsedAssets();
					}
					mLstDelKey.Clear();
				}
			}
		}

		internal bool AsyncLoadAsset(UEBundle bundle)
		{
			if (bundle == null)
			{
				return false;
			}
			// Drains the bundle's pending requests. Assets already loaded get their stay type and
			// handler at once; the rest become queued loaders in the global loading manager, and
			// the list is cleared at the end.
			for (int i = 0; i < bundle.LstCallBack.Count; i++)
			{
				AssetCallBack entry = bundle.LstCallBack[i];
				if (mDicAsset.ContainsKey(entry.AssetName))
				{
					mDicAsset[entry.AssetName].SetStayType(entry.StayType);
					if (entry.Callback != null)
					{
						entry.Callback(entry.AssetName, mDicAsset[entry.AssetName].GetAsset(false));
						entry.Callback = null;
					}
				}
				else
				{
					UEAssetLoadParam param = new UEAssetLoadParam();
					param.Bundle = bundle;
					param.AssetMan = this;
					param.Name = entry.AssetName;
					param.CallAction = entry.Callback;
					param.Priority = entry.Priority;
					param.StayType = entry.StayType;
					BelraVexRoot.ResMgrImp.AssetLoadingMan.LoadAsset(param);
				}
			}
			bundle.LstCallBack.Clear();
			return true;
		}

		protected bool LoadAsset(string assetname, Action<string, object> callback, bool basync, UEBundle bundle)
		{
			if (bundle == null)
			{
				return false;
			}
			// Besides a null bundle, there are three outcomes. An already loaded asset calls back
			// immediately, and a synchronous load adds the asset and calls back. An asynchronous
			// load records a pending UEAsset that holds the handler for later.
			if (mDicAsset.ContainsKey(assetname))
			{
				if (callback != null)
				{
					callback(assetname, mDicAsset[assetname].GetAsset(false));
					callback = null;
				}
				return true;
			}
			if (!basync)
			{
				UEAsset asset = new UEAsset(assetname, bundle.LoadAsset(assetname));
				mDicAsset.Add(assetname, asset);
				if (callback != null)
				{
					callback(assetname, asset.GetAsset(false));
					callback = null;
				}
				return true;
			}
			AssetBundleRequest request = bundle.LoadAssetAsync(assetname);
			// A null request is logged and returns false without recording anything.
			if (request == null)
			{
				UELogMan.LogError("load asset async error: " + assetname + " bundlename: " + bundle.BundleName, LoggerFile.LF_DEFAULT);
				return false;
			}
			UEAsset loadingAsset = new UEAsset(assetname, bundle);
			loadingAsset.AddCallBack(callback);
			mDicLoadingAsset.Add(assetname, loadingAsset);
			return true;
		}

		internal virtual void OnLeaveScene(bool skip = false)
		{
			if (skip)
			{
				return;
			}
			// Leaving a scene forces asset release, then unloads every bundle that CanUnLoad
			// allows in one pass, again collecting keys before removing them.
			ReleaseAsset(true, true);
			mLstDelBundleKey.Clear();
			foreach (KeyValuePair<string, UEBundle> pair in mDicBundle)
			{
				if (pair.Value.CanUnLoad())
				{
					mLstDelBundleKey.Add(pair.Key);
				}
			}
			if (mLstDelBundleKey.Count > 0)
			{
				for (int i = 0; i < mLstDelBundleKey.Count; i++)
				{
					mDicBundle[mLstDelBundleKey[i]].UnloadBundle(false);
					mDicBundle.Remove(mLstDelBundleKey[i]);
				}
				mLstDelBundleKey.Clear();
			}
		}

		internal virtual void Update()
		{
			UnLoadBundle();
		}

		private void UpdateAsset()
		{
			// Example: the first call only stamps the time. A call 30 seconds later with 1400
			// assets (above 1300) runs a non-forced ReleaseAsset, and any call within the interval
			// returns at once.
			if (mLastClearTime == 0f)
			{
				mLastClearTime = Time.realtimeSinceStartup;
			}
			float elapsed = Time.realtimeSinceStartup - mLastClearTime;
			if (elapsed < ReleaseAssetTime)
			{
				return;
			}
			mLastClearTime = Time.realtimeSinceStartup;
			if (mDicAsset.Count > MaxAssetReleaseCount)
			{
				ReleaseAsset(false, true);
			}
		}

		protected virtual void ReleaseInLoadBundleError(UEBundle bundle)
		{
			if (bundle == null)
			{
				return;
			}
			bundle.Release(true);
			mDicLoadingBundle.Remove(bundle.BundleName);
		}

		public void ReleaseBundleFromDic(string bundlename)
		{
			UEBundle bundle = null;
			mDicBundle.TryGetValue(bundlename, out bundle);
			if (bundle == null)
			{
				return;
			}
			// Unlike ReleaseInLoadBundleError, which calls Release(true) on a loading bundle, this
			// releases a loaded bundle with Release(false).
			bundle.Release(false);
			mDicBundle.Remove(bundlename);
		}

		protected virtual void UnLoadBundle()
		{
			// No bundle is unloaded while the resource manager's loading manager has active loads.
			if (BelraVexRoot.ResMgr != null && BelraVexRoot.ResMgr.AssetLoadingMan != null && BelraVexRoot.ResMgr.AssetLoadingMan.HasAssetsLoading())
			{
				return;
			}
			UEBundle candidate = null;
			// Picks one unloadable bundle: a later entry replaces the candidate when its FreeTime
			// is larger, or otherwise when its Priority is lower. At most one bundle unloads per
			// Update.
			foreach (KeyValuePair<string, UEBundle> pair in mDicBundle)
			{
				if (pair.Value.CanUnLoad())
				{
					if (candidate == null)
					{
						candidate = pair.Value;
					}
					else if (candidate.FreeTime < pair.Value.FreeTime)
					{
						candidate = pair.Value;
					}
					else if (candidate.Priority > pair.Value.Priority)
					{
						candidate = pair.Value;
					}
				}
			}
			if (candidate != null)
			{
				mDicBundle.Remove(candidate.BundleName);
				candidate.UnloadBundle(false);
			}
		}

		internal bool HasUnloadBundle()
		{
			// True as soon as any loaded bundle can unload; the loading manager checks this to
			// hold off new loads.
			foreach (KeyValuePair<string, UEBundle> pair in mDicBundle)
			{
				if (pair.Value.CanUnLoad())
				{
					return true;
				}
			}
			return false;
		}

		public void SaveLoadedAssets(UETextFile file)
		{
			if (file == null)
			{
				return;
			}
			foreach (KeyValuePair<string, UEAsset> pair in mDicAsset)
			{
				// One line per asset whose object is still present, with name, reference count,
				// stay type and bundle name.
				if (pair.Value.Asset != null)
				{
					file.WriteLine(pair.Value.AssetName + " ref: " + pair.Value.Reference + " type: " + pair.Value.AssetStayType + " bunle: " + pair.Value.GetBundleName());
				}
			}
		}
	}
}
