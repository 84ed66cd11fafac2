/*
 * Runs scene switches as a state machine over mState, mCurScene and mNewScene. GetScene records
 * the requested scene and either loads it at once or downloads its bundle at highest priority.
 * OnLoadBundle moves the state forward and calls LoadScene, which starts
 * Application.LoadLevelAsync only from one of the two bundle-loaded states. When a level finishes,
 * OnSceneLevelLoaded either chains to a scene requested during the load or finishes the switch and
 * unloads the current scene's bundle. HasAssetLoaded always answers false, so the base cache never
 * reports a scene as loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace BelraVex
{
    public class UECompressedSceneAssetMan : UEAssetMan
    {
        private float mLoadTime;

        //场景加载状态
        private SCENE_LOADING_STATE mState;
        /// <summary>
        /// Holds the requested name exactly as given to GetScene, for example "town.unity3d".
        /// </summary>
        private string mNewScene = string.Empty;
        /// <summary>
        /// Set by LoadScene, so it holds whatever name LoadScene received; from OnLoadBundle that
        /// is the bundle name with ".unity3d" removed, for example "town".
        /// </summary>
        private string mCurScene = string.Empty;

        public UECompressedSceneAssetMan(UEDLCMan parent) : base(parent)
        {
            mState = SCENE_LOADING_STATE.NONE;
        }

        #region 开放接口
        /// <summary>
        /// Returns false for an empty name, a scene that is current or pending, or an unknown
        /// bundle; the callback runs only in the unknown-bundle case.
        /// </summary>
        internal bool GetScene(string assetname, Action callBack)
        {
            //工具提示，算法执行错误
            if (string.IsNullOrEmpty(assetname))
            {
                UELogMan.LogError("SceneMan: can not find scene scenename is empty!  state: "+mState+" curscene: "+mCurScene+" newscene: "+mNewScene, LoggerFile.LF_DEFAULT);
                return false;
            }

            //相同场景加载
            if (mCurScene.Equals(assetname) || mNewScene.Equals(assetname))
            {
                UELogMan.LogError("SceneMan: load the same scene of " + assetname + " state: " + mState + " curscene: " + mCurScene + " newscene: " + mNewScene, LoggerFile.LF_DEFAULT);
                return false;
            }
            UEBundle bundle = GetBundle(assetname);
            if (bundle == null)
            {
                UELogMan.LogError("can not find scene in bundlemap of " + assetname + " state: " + mState + " curscene: " + mCurScene + " newscene: " + mNewScene, LoggerFile.LF_DEFAULT);
                if (callBack != null)
                {
                    callBack();
                }
                
                return false;
            }

            // Recorded before the bundle checks so that OnSceneLevelLoaded can chain to this scene
            // if another one is still loading.
            mNewScene = assetname;
            if (bundle.IsLoaded)
            {
                UELogMan.LogError("GetScene of bundle is loaded" + bundle.BundleName + " state: " + mState + " curscene: " + mCurScene + " newscene: " + mNewScene, LoggerFile.LF_DEFAULT);
                //如果当前是正在加载，设置一下加载状态
                if (mState == SCENE_LOADING_STATE.SCENE_LOADING)
                {
                    mState = SCENE_LOADING_STATE.SCENE_BUNDLE_CHANGE_LOADED;
                    return true;
                }
                string scenename = assetname.Replace(".unity3d", string.Empty);
                // LoadScene proceeds only when the state is SCENE_BUNDLE_LOADED or
                // SCENE_BUNDLE_CHANGE_LOADED; from any other state it only logs an error.
                LoadScene(scenename);
                return true;
            }
            // CHANGED_LOADING tells OnSceneLevelLoaded that a new bundle is still downloading, so
            // it returns false and waits.
            if (mState == SCENE_LOADING_STATE.SCENE_LOADING)//如果当前正在加载场景bundle
            {
                mState = SCENE_LOADING_STATE.SCENE_BUNDLE_CHANGED_LOADING;
            } else
            {
                mState = SCENE_LOADING_STATE.SCENE_BUNDLE_LOADING;
            }
            bundle.AddAssetCallBack(bundle.BundleName,null,null,LOADPRIORITY.NORMAL,ASSET_STAY_TYPE.USE_LIFE);
            UELoadParam param = new UELoadParam();
            param.Name = bundle.BundleName;
            param.CallAction = OnLoadBundle;
            param.Priority = LOADPRIORITY.HIGHEST;

            UELogMan.LogMsg("GetScene of load scenebundle "+bundle.BundleName + " state: " + mState + " curscene: " + mCurScene + " newscene: " + mNewScene);
            BelraVexRoot.ResMgrImp.LoadingMan.AddLoader(param);
            // Dictionary.Add throws if this bundle is already in the loading map.
            mDicLoadingBundle.Add(bundle.BundleName, bundle);

            return true;
        }

        

        /// <summary>
        /// Keyed on the current scene's bundle: in SCENE_BUNDLE_LOADING it drops the download's
        /// reference and releases and removes the loading-map entry; in any state other than the
        /// two handled below it does nothing.
        /// </summary>
        private void ReleaseInLoading()
        {
            if (string.IsNullOrEmpty(mNewScene))
            {
                UELogMan.LogMsg("ReleaseInLoading curscene is null! curscene: " + mCurScene + " newscene: " + mNewScene, LoggerFile.LF_DEFAULT);
                return;
            }
            UEBundle curBundle = GetBundle(mCurScene);
            if (curBundle == null)
            {
                UELogMan.LogMsg("ReleaseInLoading bundle is null!" + mCurScene + " state: " + mState + " curscene: " + mCurScene + " newscene: " + mNewScene, LoggerFile.LF_DEFAULT);
                return;
            }
            if (mState == SCENE_LOADING_STATE.SCENE_BUNDLE_LOADING)
            {
                UEDownLoading loading = BelraVexRoot.ResMgrImp.LoadingMan.GetLoadingInMan(curBundle.BundleName);
                if (loading != null)
                {
                    loading.Param.ReleaseReferenceLoading();
                    UELogMan.LogError("ReleaseInLoading of load scenebundle " + curBundle.BundleName + " state: " + mState + " curscene: " + mCurScene + " newscene: " + mNewScene, LoggerFile.LF_DEFAULT);
                }
                else
                {
                    UELogMan.LogMsg("ReleaseInLoading downloading is null!" + curBundle.BundleName + " state: " + mState + " curscene: " + mCurScene + " newscene: " + mNewScene, LoggerFile.LF_DEFAULT);
                }
                if (mDicLoadingBundle.ContainsKey(curBundle.BundleName))
                {
                    mDicLoadingBundle[curBundle.BundleName].Release();
                    mDicLoadingBundle.Remove(curBundle.BundleName);
                }
            }
            else if (mState == SCENE_LOADING_STATE.SCENE_LOADING) //在切换场景时，上一个场景的bundle下载回来，如果当前新场景已经载入，那么设置状态为，卸载场景
            {
                mState = SCENE_LOADING_STATE.SCENE_BUNDLE_CHANGE_LOADED;
                UELogMan.LogMsg("ReleaseInLoading of scene loading change: " + curBundle.BundleName + " state: " + mState + " curscene: " + mCurScene + " newscene: " + mNewScene, LoggerFile.LF_DEFAULT);
            }
        }

        #endregion


        /// <summary>
        /// A download for a bundle no longer in the loading map is ignored; a failed download is
        /// removed from the map and its pending switch is dropped.
        /// </summary>
        protected void OnLoadBundle(string name, UEDownLoading loading)
        {
            UEBundle bundle = GetLoadingBundle(name);
            if (bundle == null)
            {
                UELogMan.LogMsg("UECompressedSceneAssetMan OnLoadBundle of null: " + name + " state: " + mState, LoggerFile.LF_DEFAULT);
                return;
            }
            if (loading != null && loading.WWWLoad != null)
            {
                bundle.SetAssetBundle(loading.WWWLoad.assetBundle);
                mDicLoadingBundle.Remove(name);
                // Dictionary.Add throws if the bundle is already registered.
                mDicBundle.Add(name, bundle);
                // Any other state is left as it is, and LoadScene below then refuses unless the
                // state is already one of the two loaded states.
                if (mState == SCENE_LOADING_STATE.SCENE_BUNDLE_CHANGED_LOADING)//在加载新场景bundle时，重要提示要加载的场景
                {
                    mState = SCENE_LOADING_STATE.SCENE_BUNDLE_CHANGE_LOADED;
                }
                else if (mState == SCENE_LOADING_STATE.SCENE_BUNDLE_LOADING) //加载场景bundle时
                {
                    mState = SCENE_LOADING_STATE.SCENE_BUNDLE_LOADED;
                }
                UELogMan.LogMsg("OnLoadBundle of set bundle begin load scene: " + name + " state: " + mState + " curscene: " + mCurScene + " newscene: " + mNewScene, LoggerFile.LF_DEFAULT);
                bundle.AddAssetReference(name, name.GetHashCode()); //添加场景引用，等场景切换了自行释放
                // For example, "town.unity3d" becomes "town"; Replace removes every occurrence of
                // the text, not only a suffix.
                string scenename = name.Replace(".unity3d", string.Empty); //读取场景信息
                LoadScene(scenename);
            }
            else
            {
                mDicLoadingBundle.Remove(name);
                mNewScene = string.Empty;
                // A failed download falls back to the state before the request: a switch made
                // during a scene load returns to SCENE_LOADING, a plain request returns to NONE.
                if (mState == SCENE_LOADING_STATE.SCENE_BUNDLE_CHANGED_LOADING)
                {
                    mState = SCENE_LOADING_STATE.SCENE_LOADING;
                }
                else if (mState == SCENE_LOADING_STATE.SCENE_BUNDLE_LOADING)
                {
                    mState = SCENE_LOADING_STATE.NONE;
                }
            }
        }

        /// <summary>
        /// mCurScene is set and the state becomes SCENE_LOADING before the asynchronous load
        /// starts, so a GetScene made during the load sees the scene as current and the load as
        /// running.
        /// </summary>
        private void LoadScene(string name)
        {
            if (mState != SCENE_LOADING_STATE.SCENE_BUNDLE_LOADED && mState != SCENE_LOADING_STATE.SCENE_BUNDLE_CHANGE_LOADED)
            {
                UELogMan.LogError("LoadScene error: "+name+" load state: "+mState +" curscene: "+mCurScene+" newscene: "+mNewScene, LoggerFile.LF_DEFAULT);
                return;
            }

            UELogMan.LogMsg("LoadScene curstate: "+mState+" begin load scene: "+name, LoggerFile.LF_DEFAULT);
            mCurScene = name;
            mState = SCENE_LOADING_STATE.SCENE_LOADING;
            Application.LoadLevelAsync(name);
        }

        /// <summary>
        /// 载入新场景，返回真时游戏开始，返回假在场景回调中继续等待
        /// </summary>
        /// <returns></returns>
        public bool OnSceneLevelLoaded()
        {
            // Chains to a scene requested during the load: LoadScene("b") makes mCurScene "b" and
            // the state SCENE_LOADING, so the next call falls through to the final branch and
            // returns true.
            if (mState == SCENE_LOADING_STATE.SCENE_BUNDLE_CHANGE_LOADED && !string.IsNullOrEmpty(mNewScene) && mNewScene != mCurScene) //此时互相引用
            {
                
                LoadScene(mNewScene);
                UELogMan.LogMsg("OnSceneLevelLoaded mNewScene: " + mNewScene + " Cur scene: " + mCurScene + " load state: " + mState);
                return false;
            }
            else if (mState == SCENE_LOADING_STATE.SCENE_BUNDLE_CHANGED_LOADING) //加载中，线程锁，待回调中调用
            {
                UELogMan.LogMsg("OnSceneLevelLoaded curstate: " + mState + " mNewScene: " + mNewScene + " mCurScene: " + mCurScene);
                UnloadBundle(mCurScene + ".unity3d", false);//卸载当前场景，暂时不卸载引用
                return false;
            }
            UELogMan.LogMsg("OnSceneLevelLoaded curstate: " + mState + " mNewScene: " + mNewScene + " mCurScene: " + mCurScene);
            // Only SCENE_LOADING moves to SCENE_LOADED; the bundle unload and the true result
            // happen in every state that reaches this point.
            if (mState == SCENE_LOADING_STATE.SCENE_LOADING)
            {
                mState = SCENE_LOADING_STATE.SCENE_LOADED;
            }
            UnloadBundle(mCurScene + ".unity3d", false);//卸载当前场景，暂时不卸载引用
            return true;
        }

        /// <summary>
        /// Clears the scene names and the state after the base release, so the next GetScene starts
        /// again from NONE.
        /// </summary>
        internal override void Release()
        {
            base.Release();
            UELogMan.LogMsg("Release: " + mState + " mNewScene: " + mNewScene + " mCurScene: " + mCurScene);
            mNewScene = string.Empty;
            mCurScene = string.Empty;
            mState = SCENE_LOADING_STATE.NONE;
        }

        /// <summary>
        /// Always false, so a scene request is never answered from the asset cache.
        /// </summary>
        public override bool HasAssetLoaded(string name)
        {
            return false;
        }

    }
}
