/*
 * Loads a scene by asset name. It finds the owning bundle through the parent manager, loads the
 * scene from it, runs the optional callback, then starts an asynchronous level load under the name
 * with .unity3d removed. A one-shot handler on the scene-entered event logs the elapsed time and
 * unloads that bundle with false. mCurScene carries the stripped name between the two steps.
 */
using System;
using UnityEngine;

namespace BelraVex
{
    public class UESceneAssetMan : UEAssetMan
    {
    
        float mLoadTime = 0f;
        string mCurScene = string.Empty;
        public UESceneAssetMan(UEDLCMan parent) : base(parent) { }

        internal bool GetScene(string assetname, Action callBack)
        {
            if (string.IsNullOrEmpty(assetname))
            {
                UELogMan.LogError("can not find scene scenename is empty! " , LoggerFile.LF_DEFAULT);
                return false;
            }
            UEBundle bundle = mParent.GetBundleByAssetName(assetname);
            if (bundle == null)
            {
                UELogMan.LogError("can not find scene: " + assetname + " in DLC Man!" , LoggerFile.LF_DEFAULT);
                return false;
            }

            // Asking again for the current scene returns false without reloading; for example
            // town.unity3d matches a mCurScene of town.
            if (mCurScene == assetname.Replace(".unity3d", string.Empty))
            {
                return false;
            }

            UnityEngine.Object obj = bundle.LoadScene(assetname);
            if (obj == null)
            {
                return false;
            }

            if (callBack != null)
            {
                callBack();
            }
            string resname = assetname.Replace(".unity3d", string.Empty);

            LoadScene(resname);
            return true;
        }

        void LoadScene(string name)
        {
            mLoadTime = Time.realtimeSinceStartup;
            UELogMan.LogMsg("Begin load Scene: " + mLoadTime, LoggerFile.LF_DEFAULT);
            mCurScene = name;
            // The handler subscribes here and removes itself on its first call, so each load gets
            // one callback that measures from the mLoadTime set above.
            BelraVexRoot.SceneImp.OnEnterScene += OnLevelLoaded;

            Application.LoadLevelAsync(name);
        }

        void OnLevelLoaded()
        {
            BelraVexRoot.SceneImp.OnEnterScene -= OnLevelLoaded;
            // when first load need unload ab again.!
            UEBundle bundle = GetBundle(mCurScene + ".unity3d");
            if (bundle != null)
            {
                bundle.UnloadBundle(false);
            }

            UELogMan.LogMsg("load Scene time: " + (Time.realtimeSinceStartup - mLoadTime), LoggerFile.LF_DEFAULT);
        }

        /// <summary>
        /// Reports false for every name.
        /// </summary>
        public override bool HasAssetLoaded(string name)
        {
            return false;
        }

    }


}
