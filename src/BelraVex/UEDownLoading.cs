using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// Value type: UEDownLoading keeps its own copy, so CallBack and ReleaseReferenceLoading act on
    /// the loader's field, while the Param getter hands out a separate copy.
    /// </summary>
    public struct UELoadParam
    {
        public string Name;
        public LOADPRIORITY Priority;
        public bool SaveBundle;

        /// <summary>
        /// Multicast delegate; every handler added through AddCallBack receives the request name
        /// and the loader when CallBack runs.
        /// </summary>
        public Action<string, UEDownLoading> CallAction;
		public bool FromStreamingAssets;

		/// <summary>
		/// Created by the first AddReferenceLoading call, so it stays null for requests that never
		/// get a reference.
		/// </summary>
		private List<UEReferenceLoading> RefLoading;

		/// <summary>
		/// Set by UEDownLoading.Update to the real seconds from BeginLoad to completion; left
		/// unchanged when a load ends by timeout or empty name.
		/// </summary>
		public float LoadTime;

        /// <summary>
        /// Null handlers are ignored so they never join the delegate chain.
        /// </summary>
        public void AddCallBack(Action<string, UEDownLoading> callback)
        {
            if (callback == null)
            {
                return;
            }

            CallAction += callback;
        }

		/// <summary>
		/// Fires the handlers once and then clears them, so a second call reaches no handler;
		/// either way it marks the loader Delete, which lets UEDownLoadingMan.Update remove it.
		/// </summary>
		public void CallBack(UEDownLoading loading)
        {
            if ( UEPlatform.Platform.ShowLoadDebugLog)
            {
                LoadTimeLog();
            }

            // Highest-priority requests are logged on every callback; others are logged only when
            // the platform's load debug flag is on.
            if (Priority == LOADPRIORITY.HIGHEST)
            {
                UELogMan.LogMsg("load www callback " + Name + " use time: " + LoadTime + " acton: " + CallAction, LoggerFile.LF_DEFAULT);
            }
            if (CallAction != null)
            {
				CallAction(Name, loading);
				CallAction = null;
            }
			loading.State = LoadState.Delete;
        }

        public void AddReferenceLoading(UEReferenceLoading loading)
        {
            if (RefLoading == null)
            {
                RefLoading = new List<UEReferenceLoading>();
            }
            RefLoading.Add(loading);
        }

        /// <summary>
        /// Handlers are cleared only when a reference list exists; without one they stay attached.
        /// </summary>
        public void ReleaseReferenceLoading()
        {
            if (RefLoading == null)
            {
                return;
            }
            RefLoading.Clear();
            CallAction = null;
        }

        public void LoadTimeLog()
        {
            UELogMan.LogMsg("load www " + Name + " use time: " + LoadTime, LoggerFile.LF_DEFAULT);
        }
    }
    /// <summary>
    /// 下载器.  主要通过WWW 进行处理.下载指定的URL，然后将URL的资源拷贝到指定目录下.
    /// </summary>
    public class UEDownLoading
    {
	    /// <summary>
	    /// start load time.
	    /// </summary>
	    float mBeginLoadTime;

        /// <summary>
        /// if beging load to loaded time by sec.
        /// </summary>
        public float LoadTime { get; set; }

        /// <summary>
        /// real loader.
        /// </summary>
        WWW mLoad = null;

	    /// <summary>
	    /// max time wait for load.
	    /// </summary>
	    internal static int MaxLoadTime = 15;

	    /// <summary>
	    /// The loader's own copy of the request; timing and handler clearing happen on this copy.
	    /// </summary>
	    UELoadParam mParam;

	    public UEDownLoading(UELoadParam param)
	    {
		    mParam = param;
	    }

	    public LoadState State { get; set; }
	    public WWW WWWLoad
	    {
		    get { return mLoad; }
	    }
	    public UELoadParam Param
	    {
		    get { return mParam; }
		    set { mParam = value; }
	    }

	    public bool IsDone
	    {
		    get { return State == LoadState.Done; }
	    }
	    public float Progress
	    {
		    get { return GetProgerss(); }
	    }
	    /// <summary>
	    /// True only after BeginLoad has created a WWW that reports no error text.
	    /// </summary>
	    public bool IsValid()
	    {
		    return mLoad != null && string.IsNullOrEmpty(mLoad.error);
	    }
	    /// <summary>
	    /// Delete comes from a completed callback, an empty name or a failed save; Dead comes from
	    /// a timeout.
	    /// </summary>
	    public bool CanDestroy()
	    {
		    return (State == LoadState.Delete)
			    || (State == LoadState.Dead);
	    }
	    /// <summary>
	    /// Exact string match on the request name, which is how the manager finds duplicates.
	    /// </summary>
	    public bool IsLoading(string name)
	    {
		    return mParam.Name == name;
	    }

	    bool IsFinished()
	    {
		    if (State != LoadState.Done)
		    {
			    return false;
		    }
		    return true;
	    }
	    /// <summary>
	    /// Needs BeginLoad to have run first, since it reads mLoad directly.
	    /// </summary>
	    float GetProgerss()
	    {
		    return mLoad.progress;
	    }

	    /// <summary>
	    /// create WWW.
	    /// </summary>
	    /// <returns></returns>
	    public bool BeginLoad()
	    {
		    if (string.IsNullOrEmpty(mParam.Name))
		    {
                UELogMan.LogMsg("load www BeginLoad " + mParam.Name + " name is null " , LoggerFile.LF_DEFAULT);

			    mParam.CallBack(this);
                State = LoadState.Delete;
			    return false;
		    }

            if (mParam.Priority == LOADPRIORITY.HIGHEST)
            {
                UELogMan.LogMsg("load www BeginLoad " + mParam.Name + " use time: " + LoadTime,LoggerFile.LF_DEFAULT);
            }
            // Start stamp in real seconds; Update subtracts it, e.g. start 10.0 and finish 12.5
            // give 2.5.
            LoadTime = Time.realtimeSinceStartup;
            mLoad = UEWWWUtil.CreateWWW(mParam.Name, mParam.FromStreamingAssets);
		    // Resets the timeout counter that Update grows by frame delta.
		    mBeginLoadTime = 0;
		    State = LoadState.Loading;
            return true;
	    }

	    bool SaveAssetBundle()
	    {
		    // Requests that do not ask for saving count as success without touching disk.
		    if (!mParam.SaveBundle)
		    {
			    return true;
		    }
		    byte[] bundle = mLoad.bytes;

		    // No bytes means nothing to save; the loader is marked Delete and Update skips the
		    // callback, so handlers never hear of this request.
		    if (bundle == null)
		    {
			    State = LoadState.Delete;
			    return false;
		    }

		    // Only the last path segment is kept, e.g. "bundles/ui.unity3d" becomes "ui.unity3d";
		    // FileInfo.Create overwrites an existing file of that name.
		    string fileName = System.IO.Path.GetFileName(mParam.Name);

		    string path = BelraVexRoot.PersistentDataPath + "//" + fileName;

		    Stream fStream = new FileInfo(path).Create();
		    fStream.Write(bundle, 0, bundle.Length);
		    fStream.Close();
		    fStream.Dispose();

		    UELogMan.LogMsg("save bundle: " + fileName , LoggerFile.LF_DEFAULT);

		    return true;
	    }

	    /// <summary>
	    /// updata loading state.
	    /// </summary>
	    public void Update()
	    {   
		    // A Done loader is not checked again; CallBack normally moves it on to Delete right
		    // after Done.
		    if (mLoad == null || State == LoadState.Done)
		    {
			    return;
		    }

		    if (mLoad.isDone)
		    {
                mParam.LoadTime = Time.realtimeSinceStartup - LoadTime;
			    // Done is set before the callback so that CallBack can then overwrite it with
			    // Delete.
			    State = LoadState.Done;
			    if (!mParam.SaveBundle)
			    {
				    mParam.CallBack(this);
			    }
			    else if (SaveAssetBundle())
			    {
				    mParam.CallBack(this);
			    }
				
			    return;
		    }

		    // Timeout counts accumulated frame time, not wall time; with MaxLoadTime 15, a request
		    // unfinished after 15 seconds of frames is abandoned.
		    mBeginLoadTime += Time.deltaTime;

		    if (mBeginLoadTime >= MaxLoadTime)
		    {
			    // Handlers are still called on timeout, with the unfinished loader; State is then
			    // moved from Delete to Dead.
			    mParam.CallBack(this);
			    State = LoadState.Dead;
                UELogMan.LogError("dead link: " + mParam.Name, LoggerFile.LF_DEFAULT);
                return;
		    }
	    }

        /// <summary>
        /// Called by the manager after taking the loader out of its lists.
        /// </summary>
        public void Release()
        {
            if(mLoad != null)
            {
                mLoad.Dispose();
                mLoad = null;
            }

            State = LoadState.None;
            mParam.ReleaseReferenceLoading();
        }
    }

    /// <summary>
    /// A name sits in at most one of the two lists, because AddLoader refuses names already present
    /// in either.
    /// </summary>
    public class UEDownLoadingMan
    {
        internal int MaxLoadingNum { get; set; }

        public UEDownLoadingMan()
        {
            // Default of 3 concurrent downloads unless the platform gives a positive
            // MaxBundleLoadCount.
            MaxLoadingNum = 3;
            if (UEPlatform.Platform.MaxBundleLoadCount > 0)
            {
                MaxLoadingNum = UEPlatform.Platform.MaxBundleLoadCount;
            }
        }

        /// <summary>
        /// Waiting loaders are dropped without Release, since BeginLoad never ran for them; only
        /// active ones are released.
        /// </summary>
        internal void Release()
        {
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

        /// <summary>
        /// Searches waiting first, then loading; the removed loader is released without invoking
        /// its handlers, and false means the name is in neither list.
        /// </summary>
        internal bool ReleaseDownLoading(string bundlename)
        {
            UEDownLoading loading = GetWaiting(bundlename);
                
            if (loading != null)
            {
                mLstWaiting.Remove(loading);
                loading.Release();
                return true;
            }

            loading = GetLoading(bundlename);
            if (loading != null)
            {
                mLstLoading.Remove(loading);
                loading.Release();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same lookup order as ReleaseDownLoading, without removing anything.
        /// </summary>
        internal UEDownLoading GetLoadingInMan(string bundlename)
        {
            UEDownLoading loading = GetWaiting(bundlename);
            if (loading != null)
            {
                return loading;
            }
            return GetLoading(bundlename);
        }

        internal UEDownLoading GetLoading(string name)
        {
            for (int i = 0; i < mLstLoading.Count; i++)
            {
                if (mLstLoading[i].IsLoading(name))
                {
                    return mLstLoading[i];
                }
            }
            return null;
        }
        internal UEDownLoading GetWaiting(string name)
        {
            for (int i = 0; i < mLstWaiting.Count; i++)
            {
                if (mLstWaiting[i].IsLoading(name))
                {
                    return mLstWaiting[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Out-of-range indexes give null instead of throwing.
        /// </summary>
        internal UEDownLoading GetDownLoadingByIndex(int index)
        {
            if (index < 0 || index >= mLstLoading.Count)
            {
                return null;
            }
            return mLstLoading[index];
        }

        internal UEDownLoading GetWaitForLoaderByIndex(int index)
        {
            if (index < 0 || index >= mLstWaiting.Count)
            {
                return null;
            }
            return mLstWaiting[index];
        }

        /// <summary>
        /// Returns true only when a new waiting loader was queued. A duplicate still waiting with a
        /// larger priority value replaces the stored param wholesale, handlers included, so the
        /// earlier request's handlers are lost; a duplicate already loading is ignored.
        /// </summary>
        internal bool AddLoader(UELoadParam param)
        {
            UEDownLoading loader = GetWaiting(param.Name);
            if (loader != null)
            {
                if (loader.Param.Priority < param.Priority)
                {
                    loader.Param = param;
                    mSortDirty = true;
                }
                return false;
            }
            loader = GetLoading(param.Name);
            if (loader != null)
            {
                return false;
            }
            UEDownLoading l = new UEDownLoading(param);
            l.State = LoadState.Wait;
            mLstWaiting.Add(l);
            mSortDirty = true;

            return true;
        }

        internal void Update()
        {
            for (int i = 0; i < mLstLoading.Count; i++)
            {
                UEDownLoading loading = mLstLoading[i];
                loading.Update();

                if (loading.CanDestroy())
                {
                    // The break means loaders after this index miss their tick this frame, and a
                    // second finished loader waits for the next frame.
                    mLstLoading.RemoveAt(i);
                    loading.Release();
                    break;
                }
            }

            // if can not load bundle in target platform, will return.
            if ( !BelraVexRoot.ResMgr.CanLoadBundleByCount(MaxLoadingNum) )
            {
                // The resource manager can block new starts this frame; active downloads were
                // already ticked above.
                return;
            }

            if (mLstLoading.Count < MaxLoadingNum
                && mLstWaiting.Count > 0)
            {
                // Sorts only when AddLoader changed the list; afterwards the head has the largest
                // priority value.
                SortLoader();
                UEDownLoading loading = mLstWaiting[0];
                mLstWaiting.RemoveAt(0);
                mLstLoading.Add(loading);
                // Ticked once right away, so a WWW that completes at once finishes this frame; an
                // empty-name request is already Delete and is removed next frame.
                loading.BeginLoad();
                // upload once.
                loading.Update();
            }
        }

        /// <summary>
        /// Set by AddLoader when the waiting list gains a loader or a priority rises; cleared by
        /// SortLoader.
        /// </summary>
        bool mSortDirty = false;
        void SortLoader()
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
        /// Descending by priority value: with l at 3 and r at 1, r &lt; l gives -1 and l comes
        /// first. Equal priorities compare as 0, and List.Sort is unstable, so their relative order
        /// may change.
        /// </summary>
        int SortLoaderByPriority(UEDownLoading l, UEDownLoading r)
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

        /// <summary>
        /// loader in waiting.
        /// </summary>
        List<UEDownLoading> mLstWaiting = new List<UEDownLoading>();
        /// <summary>
        /// loader in loading!
        /// </summary>
        List<UEDownLoading> mLstLoading = new List<UEDownLoading>();
    }
}
