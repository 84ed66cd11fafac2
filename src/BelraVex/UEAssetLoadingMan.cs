/*
 * Schedules asset loads in two lists: a waiting queue ordered by priority and an active list
 * capped at MaxLoadingNum. LoadAsset merges a request into an existing loader with the same asset
 * name or queues a new one. Update polls the active loaders and removes a finished one. It then
 * moves waiting loaders into free slots and starts each load at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
namespace BelraVex
{
	public class UEAssetLoadingMan
	{
		private bool mSortDirty;
		private List<UEAssetLoading> mLstWaiting = new List<UEAssetLoading>();
		private List<UEAssetLoading> mLstLoading = new List<UEAssetLoading>();

		public UEAssetLoadingMan()
		{
			// Defaults to 3 concurrent loads; a positive platform value overrides it.
			MaxLoadingNum = 3;
			if (UEPlatform.Platform.MaxAssetLoadCount > 0)
			{
				MaxLoadingNum = UEPlatform.Platform.MaxAssetLoadCount;
			}
		}

		internal int MaxLoadingNum { get; set; }

		internal void Release()
		{
			for (int i = 0; i < mLstWaiting.Count; i++)
			{
				mLstWaiting[i].DecBundleReference();
				mLstWaiting[i].Release();
			}
			mLstWaiting.Clear();
			for (int i = 0; i < mLstLoading.Count; i++)
			{
				mLstLoading[i].Release();
			}
			mLstLoading.Clear();
		}

		internal int GetDownLoadingCount()
		{
			return mLstLoading.Count;
		}

		internal int GetWaitingCount()
		{
			return mLstWaiting.Count;
		}

		internal UEAssetLoading GetLoadAsset(string assetname)
		{
			UEAssetLoading loading = GetLoading(assetname);
			if (loading == null)
			{
				loading = GetWaiting(assetname);
			}
			return loading;
		}

		internal UEAssetLoading GetLoading(string assetname)
		{
			for (int i = 0; i < mLstLoading.Count; i++)
			{
				if (mLstLoading[i].IsLoading(assetname))
				{
					return mLstLoading[i];
				}
			}
			return null;
		}

		internal UEAssetLoading GetWaiting(string assetname)
		{
			for (int i = 0; i < mLstWaiting.Count; i++)
			{
				if (mLstWaiting[i].IsLoading(assetname))
				{
					return mLstWaiting[i];
				}
			}
			return null;
		}

		internal UEAssetLoading GetDownLoadingByIndex(int index)
		{
			if (index < 0 || index >= mLstLoading.Count)
			{
				return null;
			}
			return mLstLoading[index];
		}

		internal UEAssetLoading GetWaitForLoaderByIndex(int index)
		{
			if (index < 0 || index >= mLstWaiting.Count)
			{
				return null;
			}
			return mLstWaiting[index];
		}

		internal bool ReleaseAssetCallback(string assetname, Action<string, object> func)
		{
			UEAssetLoading loading = GetWaiting(assetname);
			if (loading != null)
			{
				if (loading.ReleaseCallBack(func))
				{
					loading.DecBundleReference();
				}
				return true;
			}
			loading = GetLoading(assetname);
			if (loading != null)
			{
				loading.ReleaseCallBack(func);
				return true;
			}
			return false;
		}

		internal bool LoadAsset(UEAssetLoadParam param)
		{
			// Requests are deduplicated by asset name and this returns true only when a new loader
			// is queued. A waiting loader takes in the priority, handler and stay type; a running
			// one takes in the handler and stay type.
			UEAssetLoading loading = GetWaiting(param.Name);
			if (loading != null)
			{
				loading.ResetParamInfo(param);
				return false;
			}
			loading = GetLoading(param.Name);
			if (loading != null)
			{
				loading.ResetCallBackAndStayType(param.CallAction, param.StayType);
				return false;
			}
			UEAssetLoading newLoading = new UEAssetLoading(param);
			newLoading.State = LoadState.Wait;
			mLstWaiting.Add(newLoading);
			mSortDirty = true;
			return true;
		}

		internal void Update()
		{
			for (int i = 0; i < mLstLoading.Count; i++)
			{
				UEAssetLoading loading = mLstLoading[i];
				loading.Update();
				if (loading.CanDestroy())
				{
					// At most one finished loader is removed per call; stopping here avoids
					// continuing the scan over indices shifted by RemoveAt.
					mLstLoading.RemoveAt(i);
					loading.Release();
					break;
				}
			}
			int freeSlots = MaxLoadingNum - mLstLoading.Count;
			// No new loads start while the compressed asset manager has any bundle that can be
			// unloaded.
			if (freeSlots <= 0 || BelraVexRoot.ResMgrImp.DLCMan.CompressedAssetMan.HasUnloadBundle())
			{
				return;
			}
			SortLoader();
			int index = 0;
			while (index < mLstWaiting.Count)
			{
				if (freeSlots <= 0)
				{
					break;
				}
				UEAssetLoading waiting = mLstWaiting[index];
				// A loader whose bundle already has a request stays queued and the index moves
				// past it. Example: with 3 slots and 1 running, two waiting loaders with free
				// bundles move over and the loop stops.
				if (waiting.Param.Bundle.Request == null)
				{
					mLstWaiting.RemoveAt(index);
					mLstLoading.Add(waiting);
					waiting.BeginLoad();
					// The immediate Update marks a failed start Dead, or delivers an already
					// finished result in the same frame.
					waiting.Update();
					waiting.DecBundleReference();
				}
				else
				{
					index++;
				}
				freeSlots = MaxLoadingNum - mLstLoading.Count;
			}
		}

		private void BeginLoad()
		{
			if (mLstWaiting.Count == 0)
			{
				return;
			}
			// Moves every waiting loader into the active list without checking MaxLoadingNum.
			for (int i = 0; i < mLstWaiting.Count; i++)
			{
				UEAssetLoading loading = mLstWaiting[i];
				mLstLoading.Add(loading);
				loading.BeginLoad();
				loading.Update();
			}
			mLstWaiting.Clear();
		}

		private void SortLoader()
		{
			if (!mSortDirty)
			{
				return;
			}
			mSortDirty = false;
			if (mLstWaiting.Count >= 2)
			{
				mLstWaiting.Sort(SortLoaderByPriority);
			}
		}

		/// <summary>
		/// Sorts by descending priority; List.Sort is unstable, so equal priorities keep no
		/// guaranteed order.
		/// </summary>
		private int SortLoaderByPriority(UEAssetLoading l, UEAssetLoading r)
		{
			if (r.Param.Priority == l.Param.Priority)
			{
				return 0;
			}
			if (r.Param.Priority < l.Param.Priority)
			{
				return -1;
			}
			return 1;
		}

		public bool HasAssetsLoading()
		{
			return mLstLoading.Count > 0;
		}
	}
}
