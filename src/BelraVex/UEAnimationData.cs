/*
 * Holds a model's animation clip list, reads and writes it in a binary file, and loads the clip
 * assets at run time. Load() turns the clips into a list of unique asset names and asks the
 * resource manager for each one, with OnLoadAnimRes as the callback. That callback marks the part
 * LOADING_SUCCED and calls SendOnLoaded once every name has called back. The load and release
 * paths share the name list and the arrived-name list, so ReleaseData must run before the name
 * list is rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 模型动画数据
    /// </summary>
    public class UEAnimationData : UEModelCompData
    {
        protected List<UEModelAnimationData> mClipData;  //动作数据

        private List<string> mAnimBundleList = new List<string>();
        /// <summary>
        /// Unique asset names requested by the current run-time load; ReleaseData walks this same
        /// list to release or cancel them.
        /// </summary>
        private List<string> mLoadNameList = new List<string>();
        /// <summary>
        /// Names whose load callback has already arrived; completion is detected by comparing its
        /// count with mLoadNameList.
        /// </summary>
        private List<string> mCatchForDestroy = new List<string>();

        public UEAnimationData():base(UEMODEL_TYPE.ANIMATION)
        {
            mClipData = new List<UEModelAnimationData>();
        }

        /// <summary>
        /// 动作数据列表
        /// </summary>
        public List<UEModelAnimationData> ClipData
        {
            get { return mClipData; }
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || null == fs.Reader)
            {
                return false;
            }

            mClipData.Clear();

            // The stored count is read first, and one clip record is then read for each entry.
            int count = fs.Reader.ReadInt32();

            for (int i = 0; i < count; i++)
            {
                UEModelAnimationData clipData = new UEModelAnimationData(null);
                // A clip whose Load returns false is dropped, so ClipData can end up shorter than
                // the stored count.
                if (clipData.Load(fs, version))
                {
                    mClipData.Add(clipData);
                }
            }

            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (fs == null || null == fs.Writer)
            {
                return false;
            }

            int count = mClipData.Count;

            fs.Writer.Write(count);

            for (int i = 0; i < count; i++)
            {
                mClipData[i].Save(fs);
            }

            return true;
        }

        public override bool Load()
        {
            // The old name list is released before it is cleared, because ReleaseData needs it to
            // know which assets to free.
            ReleaseData();
            mLoadNameList.Clear();
            string animname = string.Empty;
            for (int i = 0; i < mClipData.Count; i++)
            {
                animname = mClipData[i].AnimName;
                string bundle = BelraVexRoot.ResMgr.GetBundleName(animname);
                // When assets come from bundles, a clip whose name maps to no bundle is skipped
                // instead of being requested.
                if (string.IsNullOrEmpty(bundle) && BelraVexRoot.LoadFromBundle)
                {
                    continue;
                }
                if (!mLoadNameList.Contains(animname))
                {
                    mLoadNameList.Add(animname);
                }
                else
                {
                    // Duplicates are requested once: clips A, B, A give the name list [A, B], log
                    // one error for A, and need two callbacks to finish.
                    UELogMan.LogError("Load Anim of the same name: " + animname);
                }
            }

            State = MODEL_PART_LOAD_STATE.LOADING_COMPONENT;
            // With nothing to request, the part succeeds at once, because no callback would ever
            // arrive to finish it.
            if (mLoadNameList.Count == 0)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_SUCCED;
                SendOnLoaded();
            }
            else
            {
                // The name list is complete before any request goes out, so even a callback that
                // fires during GetAsset compares against the full count.
                LoadAllClips();
            }
            return true;
        }

        internal override void ReleaseData()
        {
            // While still loading, pending callbacks are cancelled and clips that already called
            // back are released; otherwise assets are released once they have loaded.
            if (State == MODEL_PART_LOAD_STATE.LOADING_COMPONENT)
            {
                for (int i = 0; i < mLoadNameList.Count; i++)
                {
                    if (mCatchForDestroy.Contains(mLoadNameList[i]))
                    {
                        BelraVexRoot.ResMgrImp.ReleaseAsset(mLoadNameList[i]);
                    }
                    else
                    {
                        BelraVexRoot.ResMgrImp.ReleaseAssetCallback(mLoadNameList[i], OnLoadAnimRes);
                    }
                }
            }

            // This also covers any state ordered after LOADING_SUCCED in the enum.
            if (State >= MODEL_PART_LOAD_STATE.LOADING_SUCCED)
            {
                for (int i = 0; i < mLoadNameList.Count; i++)
                {
                    BelraVexRoot.ResMgrImp.ReleaseAsset(mLoadNameList[i]);
                }
            }

            State = MODEL_PART_LOAD_STATE.INIT;
        }

        protected void LoadAllClips()
        {
            // The set is cleared before requests go out so that callbacks from an earlier load
            // cannot count toward this one.
            mCatchForDestroy.Clear();
            for (int i = 0; i < mLoadNameList.Count; i++)
            {
                BelraVexRoot.ResMgr.GetAsset(mLoadNameList[i], OnLoadAnimRes, LoadPriority, StayType);
            }
        }

		private void OnLoadAnimRes(string name, object obj) 
		{
            // Each name is recorded once even if its callback repeats, which keeps the count
            // comparison valid.
            if (!mCatchForDestroy.Contains(name))
            {
                mCatchForDestroy.Add(name);
            }
            
            if (!IsAllAnimFinished())
            {
                return;
            }

            State = MODEL_PART_LOAD_STATE.LOADING_SUCCED;
			SendOnLoaded();
		}

        private bool IsAllAnimFinished()
        {
            // Outside LOADING_COMPONENT, for example after ReleaseData has set INIT, a late
            // callback cannot mark the part as loaded.
            if (State != MODEL_PART_LOAD_STATE.LOADING_COMPONENT)
            {
                return false;
            }
            return mCatchForDestroy.Count == mLoadNameList.Count;
        }
    }
}
