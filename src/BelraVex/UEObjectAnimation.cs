/*
 * Plays legacy Animation clips on GameObjects, loading each clip from a resource path through the
 * resource manager when the object does not have it yet. PlayAnimByPathName plays directly if the
 * clip is already registered. Otherwise it stores a pending UEAnimTemp in the static _CacheLst,
 * reusing the object's existing entry, and requests the asset with OnAnimLoaded as the callback.
 * When the asset arrives, OnAnimLoaded plays it on every pending entry for that path, removes
 * those entries, and records the path in mPlayLst. ClearAnimClip or Destroy later releases the
 * recorded paths. All state is static and shared by every caller.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BelraVex
{
    /// <summary>
    /// A pending load request: the target object, the resource path that was requested, and the
    /// clip name that the loaded clip is registered under.
    /// </summary>
    public class UEAnimTemp
    {
        public int ID;
        public GameObject Obj;
        public string PathName;
        public string ClipName;


        public bool PlayAnim(AnimationClip clip)
        {
            if (null == Obj || null == clip)
            {
                UELogMan.LogError("ObjectAnimation PlayAnim error no obj! " + PathName, LoggerFile.LF_DEFAULT);
                return false;
            }
            Animation anim = Obj.GetComponent<Animation>();
            if (null == anim)
            {
                return false;
            }

            // The clip is added under ClipName, which is the same derived name that
            // PlayAnimByPathName looks up with GetClip, so later plays on this object skip
            // loading.
            anim.AddClip(clip, ClipName);
            return anim.Play(ClipName);
        }

        public void StopAnim()
        {
            if (null == Obj)
            {
                return;
            }
            Animation anim = Obj.GetComponent<Animation>();
            if (null == anim)
            {
                return;
            }
            anim.Stop(ClipName);
        }
    }

    public class UEObjectAnimation
    {
        // cache
        private static List<UEAnimTemp>  _CacheLst = new List<UEAnimTemp>();

        /// <summary>
        /// Paths whose clips have loaded, each recorded once; ClearAnimClip or Destroy releases
        /// each recorded asset and empties the list.
        /// </summary>
        static List<string> mPlayLst = new List<string>();

        public static void Destroy()
        {
            if (BelraVexRoot.ResMgrImp != null)
            {
                for (int i = 0; i < _CacheLst.Count; i++)
                {
                    // Unregisters the load callback of every pending request, so OnAnimLoaded is
                    // not called for entries that are about to be cleared.
                    BelraVexRoot.ResMgrImp.ReleaseAssetCallback(_CacheLst[i].PathName, OnAnimLoaded);
                }

                for (int i = 0; i < mPlayLst.Count; i++)
                {
                    BelraVexRoot.ResMgrImp.ReleaseAsset(mPlayLst[i]);
                }
            }

            _CacheLst.Clear();
            mPlayLst.Clear();
        }

        public static void ClearAnimClip(GameObject obj)
        {
            if(null == obj)
            {
                return;
            }
            Animation anima = obj.GetComponent<Animation>();
            if (null == anima)
            {
                return;
            }
            // The loop covers every recorded path, not only those on obj: it destroys the clip if
            // this Animation holds it, always releases the asset, and finally destroys the
            // Animation component itself.
            for (int i = 0; i < mPlayLst.Count; i++)
            {
                AnimationClip ani = anima.GetClip(mPlayLst[i]);
                if(null != ani)
                {
                    UEGameObjectUtil.Destroy(ani);
                }
                BelraVexRoot.ResMgrImp.ReleaseAsset(mPlayLst[i]);
            }
            mPlayLst.Clear();
            UEGameObjectUtil.Destroy(anima);
            
        }

        /// <summary>
        /// 只会判断有动作 或者加载中的会被认为是正在播放
        /// </summary>
        public static bool IsAnimationPlay(GameObject obj, string clippath = "")
        {
            if(obj == null)
            {
                return false;
            }

            // A pending load for this exact path and object counts as playing even though nothing
            // is animating yet.
            UEAnimTemp temp = GetAnimTemp(clippath, obj);
            if(temp != null)
            {
                return true;
            }

            Animation anima = obj.GetComponent<Animation>();
            if (null == anima)
            {
                return false;
            }
            // Without a path, any clip playing on the component counts.
            if(string.IsNullOrEmpty(clippath))
            {
                return anima.isPlaying;
            }
            return anima.IsPlaying(BelraVexFileUtil.GetResourcesLoadPathByName(clippath));
        }

        public static bool PlayAnimByPathName(string clippath, GameObject obj, bool restart = false)
        {
            if(string.IsNullOrEmpty(clippath) || null == obj)
            {
                return false;
            }
            Animation anim = obj.GetComponent<Animation>();
            if (null == anim)
            {
                anim = obj.AddComponent<Animation>();
            }

            string clipname = BelraVexFileUtil.GetResourcesLoadPathByName(clippath);
            // The clip is already registered; with restart, Stop rewinds it so Play begins from
            // the start instead of continuing.
            if(anim.GetClip(clipname) != null)
            {
                if (restart)
                {
                    anim.Stop(clipname);
                }
                return anim.Play(clipname);
            }

            UEAnimTemp temp = GetAnimTemp(obj);
            if (temp != null)
            {
                // The same path is already loading for this object, so the existing request stands
                // and the call reports success.
                if (temp.PathName == clippath)
                {
                    return true;
                }
                // A different path is pending for this object: its callback is dropped and the
                // entry is reused, so only the latest request plays when it loads.
                BelraVexRoot.ResMgr.ReleaseAssetCallback(temp.PathName, OnAnimLoaded);
            }
            else
            {
                temp = new UEAnimTemp();
                _CacheLst.Add(temp);   
            }

            temp.Obj = obj;
            temp.PathName = clippath;
            temp.ClipName = clipname;
            // If the request fails, the entry is removed; when an entry was reused, its previous
            // request is already cancelled, so the object ends up with nothing pending.
            if(!BelraVexRoot.ResMgr.GetAsset(temp.PathName, OnAnimLoaded, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE))
            {
                _CacheLst.Remove(temp);
                return false;
            }

            return true;
        }

        public static bool StopAnimByPathName(string clippath, GameObject obj)
        {
            UEAnimTemp temp = GetAnimTemp(clippath, obj);
            if (temp != null)
            {
                // Cancelling a pending load is the only case that returns true; otherwise this
                // stops the registered clip and returns false.
                _CacheLst.Remove(temp);
                BelraVexRoot.ResMgr.ReleaseAssetCallback(clippath, OnAnimLoaded);
                return true;
            }
            if (null == obj)
            {
                return false;
            }
            Animation anim = obj.GetComponent<Animation>();
            if (null == anim)
            {
                return false;
            }
            string clipname = BelraVexFileUtil.GetResourcesLoadPathByName(clippath);
            anim.Stop(clipname);
            return false;
        }

        protected static void OnAnimLoaded(string name, object animclip)
        {
            // GetAnimInCache returns a separate list, so removing entries from _CacheLst inside
            // the loop below does not disturb the iteration.
            List<UEAnimTemp> animInfoLst = GetAnimInCache(name);

            if (animInfoLst == null || animInfoLst.Count == 0)
            {
                UELogMan.LogError("UEObjectAnimation onAnimLoaded cant find animinfo: " + name, LoggerFile.LF_DEFAULT);
                // animinfo 没找到 需要释放资源
                if (animclip != null)
                {
                    BelraVexRoot.ResMgr.ReleaseAsset(name);
                }
                return;
            }

            AnimationClip animClip = animclip as AnimationClip;
            for (int i = 0; i < animInfoLst.Count; i++)
            {
                // PlayAnim logs an error and returns false if the object is gone or the loaded
                // object is not an AnimationClip; the entry is removed either way.
                animInfoLst[i].PlayAnim(animClip);
                _CacheLst.Remove(animInfoLst[i]);
            }
            // A path that loads for several objects is recorded only once, so ClearAnimClip
            // releases it once.
            if (!mPlayLst.Contains(name))
            {
                mPlayLst.Add(name);
            }
        }

        protected static UEAnimTemp GetAnimTemp(GameObject obj)
        {
            for (int i = 0; i < _CacheLst.Count; i++)
            {
                if(_CacheLst[i].Obj == obj)
                {
                    return _CacheLst[i];
                }
            }
            return null;
        }

        protected static UEAnimTemp GetAnimTemp(string clippath, GameObject obj)
        {
            for (int i = 0; i < _CacheLst.Count; i++)
            {
                if (_CacheLst[i].PathName == clippath && _CacheLst[i].Obj == obj)
                {
                    return _CacheLst[i];
                }
            }
            return null;
        }

        // 获得一个path上的所有动作缓存
        protected static List<UEAnimTemp> GetAnimInCache(string clippath)
        {
            List<UEAnimTemp> animInCacheLst = new List<UEAnimTemp>();
            for (int i = 0; i < _CacheLst.Count; i++)
            {
                if (_CacheLst[i].PathName == clippath)
                {
                    animInCacheLst.Add(_CacheLst[i]);
                }
            }
            return animInCacheLst;
        }
    }
}   
