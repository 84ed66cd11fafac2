/*
 * Runs one asynchronous asset load from a bundle, from request to callback. The constructor
 * registers a reference on the bundle, keyed by this object's hash code, and Release removes it
 * with the same key. BeginLoad starts the bundle request, and Update is polled each frame. Update
 * either reports completion through CallBack, which registers the result with the asset manager
 * and runs the queued handlers, or restarts a stalled request. Once State reaches Delete or Dead,
 * CanDestroy tells the owner to drop and Release the loader.
 */
using UnityEngine;
using System;
namespace BelraVex
{
	public class UEAssetLoading
	{
		private const int MAX_LOAD_COUNT = 50;
		/// <summary>
		/// Seconds of accumulated frame time one request may run before Update restarts it.
		/// </summary>
		internal static int MaxLoadTime = 4;

		private UEAssetMan mAssetMan;
		private UEAssetLoadParam mParam;
		/// <summary>
		/// Frame time accumulated since the current request began; BeginLoad zeroes it, so each
		/// restart gets a full MaxLoadTime.
		/// </summary>
		private float mBeginLoadTime;
		private AssetBundleRequest mLoadRequest;
		private int mLoadCount;

		public UEAssetLoading(UEAssetLoadParam param)
		{
			mParam = param;
			mAssetMan = mParam.AssetMan;
			if (mParam.Bundle != null)
			{
				mParam.Bundle.AddAssetReference(mParam.Name, GetHashCode());
			}
			mLoadCount = 0;
		}

		public UEAssetLoadParam Param
		{
			get { return mParam; }
		}

		public float LoadTime { get; set; }

		public LoadState State { get; set; }

		public AssetBundleRequest LoadRequest
		{
			get { return mLoadRequest; }
		}

		public bool IsDone
		{
			get { return State == LoadState.Done; }
		}

		public float Progress
		{
			get { return GetProgerss(); }
		}

		public void DecBundleReference()
		{
		}

		public bool CanDestroy()
		{
			return State == LoadState.Delete || State == LoadState.Dead;
		}

		public bool IsLoading(string name)
		{
			return mParam.Name == name;
		}

		private bool IsFinished()
		{
			return State == LoadState.Done;
		}

		private float GetProgerss()
		{
			return mLoadRequest.progress;
		}

		public void ResetCallBackAndStayType(Action<string, object> callback, ASSET_STAY_TYPE type)
		{
			ResetStayType(type);
			RegisterCallBack(callback);
		}

		public void ResetStayType(ASSET_STAY_TYPE type)
		{
			// Stay type only ever rises: a lower enum value leaves the stored one unchanged.
			if (type > mParam.StayType)
			{
				mParam.StayType = type;
			}
		}

		public void ResetParamInfo(UEAssetLoadParam param)
		{
			mParam.Priority = param.Priority;
			ResetCallBackAndStayType(param.CallAction, param.StayType);
			ResetPriority();
		}

		public void ResetPriority()
		{
			if (mLoadRequest != null && mLoadRequest.priority < (int)mParam.Priority)
			{
				mLoadRequest.priority = (int)mParam.Priority;
			}
		}

		public bool BeginLoad()
		{
			// Nothing to load from: marks the loader for removal without invoking any callback.
			if (string.IsNullOrEmpty(mParam.Name) || mParam.Bundle == null)
			{
				State = LoadState.Delete;
				return false;
			}
			LoadTime = Time.realtimeSinceStartup;
			try
			{
				mLoadRequest = mParam.Bundle.LoadAssetAsync(mParam.Name);
			}
			catch (Exception ex)
			{
				mLoadRequest = null;
				UELogMan.LogException(ex, LoggerFile.LF_DEFAULT);
			}
			// A thrown or null request still calls CallBack, which with no asset makes the
			// handlers receive a null object.
			if (mLoadRequest == null)
			{
				CallBack();
				State = LoadState.Delete;
				return false;
			}
			mLoadRequest.priority = (int)mParam.Priority;
			mBeginLoadTime = 0f;
			State = LoadState.Loading;
			return true;
		}

		public void Update()
		{
			if (mLoadRequest == null || State == LoadState.Done || State == LoadState.Dead)
			{
				if (mLoadRequest == null)
				{
					State = LoadState.Dead;
				}
				return;
			}
			if (mLoadRequest.isDone)
			{
				State = LoadState.Done;
				// Callbacks run even when the bundle reports it is not loaded; the error is only
				// logged.
				if (!mParam.Bundle.IsLoaded)
				{
					CallBack();
					State = LoadState.Delete;
					UELogMan.LogError("loading asset " + mParam.Name + " bundle is null: " + mParam.Bundle.BundleName, LoggerFile.LF_DEFAULT);
					return;
				}
				CallBack();
				State = LoadState.Delete;
				return;
			}
			mBeginLoadTime += Time.deltaTime;
			// Example: at 60 fps roughly 240 frames reach 4 seconds. The 51st timeout ends the
			// retries with a callback and Dead; each earlier one drops the request and starts a
			// new one.
			if (mBeginLoadTime >= MaxLoadTime)
			{
				mLoadCount++;
				if (mLoadCount > MAX_LOAD_COUNT)
				{
					CallBack();
					State = LoadState.Dead;
				}
				else
				{
					if (mLoadRequest != null)
					{
						mParam.Bundle.Request = null;
						mLoadRequest = null;
					}
					BeginLoad();
				}
				string isDone = mLoadRequest != null ? mLoadRequest.isDone.ToString() : "null";
				string progress = mLoadRequest != null ? mLoadRequest.progress.ToString() : "null";
				UELogMan.LogError("asest loading dead link: " + mParam.Name + " is done: " + isDone + " progress: " + progress + " loadcount: " + mLoadCount + " loadtime; " + mBeginLoadTime, LoggerFile.LF_DEFAULT);
			}
		}

		public void RegisterCallBack(Action<string, object> callback)
		{
			if (callback == null)
			{
				return;
			}
			// Removing before adding keeps a single handler from being registered twice when the
			// same asset is requested again.
			mParam.CallAction -= callback;
			mParam.CallAction += callback;
		}

		public bool ReleaseCallBack(Action<string, object> callback)
		{
			if (callback == null)
			{
				return false;
			}
			mParam.CallAction -= callback;
			// True when no handlers remain after removing this one.
			return mParam.CallAction == null;
		}

		private void CallBack()
		{
			UnityEngine.Object loaded = null;
			if (mLoadRequest != null)
			{
				loaded = mLoadRequest.asset;
			}
			// AddAsset returns null for a null object and the existing entry for a known name, so
			// handlers get either null or the shared asset.
			UEAsset asset = mAssetMan.AddAsset(mParam.Name, loaded);
			if (asset == null)
			{
				if (mParam.CallAction != null)
				{
					mParam.CallAction(mParam.Name, null);
					mParam.CallAction = null;
				}
				return;
			}
			asset.SetStayType(mParam.StayType);
			if (mParam.CallAction != null)
			{
				mParam.CallAction(mParam.Name, asset.GetAsset(false));
				mParam.CallAction = null;
			}
		}

		public void Release()
		{
			if (mParam.Bundle != null)
			{
				mParam.Bundle.ReleaseAssetReference(mParam.Name, GetHashCode());
			}
			if (mLoadRequest != null)
			{
				mParam.Bundle.Request = null;
				mLoadRequest = null;
			}
			mParam.Bundle = null;
			mAssetMan = null;
			State = LoadState.None;
			mLoadCount = 0;
			mBeginLoadTime = 0f;
		}
	}
}
