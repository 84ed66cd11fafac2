/*
 * Loads assets through Unity's Resources folder and keeps them in a cache keyed by name, caching
 * each name's resolved load path from BelraVexFileUtil as well. GetAsset answers from the object
 * cache first; otherwise it loads the asset, registers it and hands the result to the callback
 * synchronously. When multi-language mode is on, dialog prefabs under Interface/Dialog are
 * instantiated instead. Their atlas references are moved into a UIResConfig component, and the
 * copies are kept inactive under a holder GameObject that survives scene loads. Release destroys
 * that holder and empties both caches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace BelraVex
{
    public class UEEditLoadMan
    {
        const string ResourcePath = "";
        const string UI_ATLAS_PATH = "Assets/Resources/Interface/Atlas";
        /// <summary>
        /// Format for the atlas paths recorded in UIResConfig. The atlas name fills both slots, so
        /// atlas Common becomes Interface&amp;Atlas&amp;Common&amp;Common.
        /// </summary>
        public const string ALTAS_NAME_PATH = "Interface&Atlas&{0}&{0}";
        /// <summary>
        /// Holder object that survives scene loads; instantiated dialog copies are parented under
        /// it.
        /// </summary>
        GameObject mEditLoadMan;
        /// <summary>
        /// Maps a name to its resolved load path, even when that path is null or empty, so the
        /// lookup is not repeated for that name.
        /// </summary>
        Dictionary<string, string> mDicFilePath = new Dictionary<string, string>();
        /// <summary>
        /// Maps a name to its loaded object; the first object registered for a name is the one
        /// kept.
        /// </summary>
        Dictionary<string, object> mDicFileObject = new Dictionary<string, object>();

		public UEEditLoadMan()
        {
            mEditLoadMan = UEGameObjectUtil.NewGameObject("EditLoadMan");
            // DontDestroyOnLoad keeps the holder, and the dialog copies parented under it, across
            // scene loads.
            GameObject.DontDestroyOnLoad(mEditLoadMan);
        }

        public bool InitEditLoad()
        {
            return true;
        }

        public bool GetAsset(string name, Action<string, object> func)
        {
            // An empty name still gets a callback, with a null object, and returns false.
            if(string.IsNullOrEmpty(name))
            {
                if(func != null)
                {
                    func(name, null);
                }
                return false;
            }

            //find in dic
            object fileObj = null;
            // A cache hit returns without touching Resources, and the cached value may be a dialog
            // instance rather than the prefab.
            if(mDicFileObject.TryGetValue(name, out fileObj))
            {
                if(func != null)
                {
                    func(name, fileObj);
                }
                return true;
            }

            //load file
            string fullname = string.Empty;
            if(!mDicFilePath.TryGetValue(name, out fullname))
            {
                fullname = BelraVexFileUtil.GetResourcesLoadPathByName(name);
                mDicFilePath.Add(name, fullname);
            }

            if (fullname != null && fullname != string.Empty)
            {
                fileObj = LoadAndRegisterAssetByFullName(fullname, name);
            }

            if (fileObj == null)
            {
                UELogMan.LogError("cant find asset of name: " + name + " in Resources for editor!", LoggerFile.LF_DEFAULT);
            }

            // The callback runs synchronously on every path, with null when the load failed. The
            // return value says whether an object was found.
            if (func != null)
            {
                func(name, fileObj);
            }

            return (fileObj != null);
        }

        public object GetObjectInResources(string name)
        {
            // Resolves the path afresh on each call without using mDicFilePath, but still
            // registers the loaded object for later GetAsset calls.
            return LoadAndRegisterAssetByFullName(BelraVexFileUtil.GetResourcesLoadPathByName(name), name);
        }

        protected object LoadAndRegisterAssetByFullName(string fullName, string name)
        {
            UnityEngine.Object orginalobj = Resources.Load(fullName);

            if (orginalobj != null)
            {
                //解出资源
                if (UEDistrictConf.IsMultiLanguage()
                    && fullName.StartsWith("Interface/Dialog"))
                {
                    // In multi-language mode, a dialog prefab is replaced by an inactive instance
                    // whose atlas references have been moved into UIResConfig. That instance, not
                    // the prefab, is what gets cached and returned.
                    GameObject ui = null;
                    ui = UEGameObjectUtil.Instantiate(orginalobj) as GameObject;

                    if (null != ui)
                    {
                        //trans child resource
                        RemoveUIPrefabAtlasAndFont(ui);
                        ui.transform.parent = mEditLoadMan.transform;
                        ui.SetActive(false);
                    }

                    orginalobj = ui;
                }

                // If the name is already registered, the old entry is kept, yet the object just
                // loaded is still returned.
                if(!mDicFileObject.ContainsKey(name))
                {
                    mDicFileObject.Add(name, orginalobj);
                }
            }

            return orginalobj;
        }

        public bool GetScene(string name, Action callback)
        {
            if(string.IsNullOrEmpty(name))
            {
                return false;
            }

            // The callback runs before the level load has even started, so it does not signal that
            // the scene is ready.
            if (callback != null)
            {
                callback();
            }

            Application.LoadLevelAsync(name);

            return true;
        }


        public void RemoveUIPrefabAtlasAndFont(GameObject ui)
        {
            if (null == ui)
            {
                Debug.Log("RemoveUIPrefabAtlasAndFont load obj error: ");
                return;
            }

            // An existing UIResConfig has its RefArray cleared, so entries from an earlier pass
            // are not duplicated.
            UIResConfig resconfig = ui.GetComponent<UIResConfig>();
            if (null == resconfig)
            {
                resconfig = ui.AddComponent<UIResConfig>();
            }
            else
            {
                resconfig.RefArray.Clear();
            }

            // 获取所有子对象中的sprite
            UISprite[] UIsprites = UEMonoTools.GetComponentsInChildren<UISprite>(ui, true, true);
            // For each sprite with an atlas, the atlas path and the sprite are recorded and the
            // sprite's atlas is set to null. Sprites without an atlas are logged and skipped.
            if (UIsprites != null)
            {
                foreach (UISprite uisprite in UIsprites)
                {

                    if (null == uisprite)
                    {
                        continue;
                    }

                    UIAtlas uiAltas = uisprite.atlas;
                    if (null == uiAltas)
                    {
                        UELogMan.LogMsg("atlas is null in sprite: " + UEUITools.GetHierarchy(uisprite.gameObject) + " prefab: " + ui.name, LoggerFile.LF_DEFAULT);
                        continue;
                    }

                    string altlasPath = GetAtlasPath(uiAltas.name);

                    UIResConfig.UIResRef refconfig = new UIResConfig.UIResRef();
                    refconfig.altlasPath = altlasPath;
                    refconfig.sprite = uisprite;
                    resconfig.RefArray.Add(refconfig);

                    uisprite.atlas = null;
                }
            }


            // 获取所有的popupList
            UIPopupList[] uiPopuplists = UEMonoTools.GetComponentsInChildren<UIPopupList>(ui, true, true);
            // Popup lists are handled like sprites, except that those without an atlas are skipped
            // without logging.
            if (uiPopuplists != null)
            {
                foreach (UIPopupList  uiPopupList in uiPopuplists)
                {
                    if (null == uiPopupList)
                    {
                        continue;
                    }

                    UIAtlas altList = uiPopupList.atlas;
                    if (null == altList)
                        continue;

                    string atlasPath = GetAtlasPath(altList.name);


                    UIResConfig.UIResRef refconfig = new UIResConfig.UIResRef();
                    refconfig.altlasPath = atlasPath;
                    refconfig.popList = uiPopupList;
                    uiPopupList.atlas = null;
                    resconfig.RefArray.Add(refconfig);
                }
            }

            // 获取所有物体文本中richLabel
            DlgRichLabel[] uiText = UEMonoTools.GetComponentsInChildren<DlgRichLabel>(ui, true, true);
            // Rich label entries are the only ones given an explicit refType here.
            if (uiText != null)
            {
                foreach (DlgRichLabel richLabel in uiText)
                {
                    if (null == richLabel)
                    {
                        continue;
                    }

                    UIAtlas uiAtlas = richLabel.atlas;

                    if (null == uiAtlas)
                    {
                        UELogMan.LogMsg("atlas is null in richLabel: " + UEUITools.GetHierarchy(richLabel.gameObject) + " prefab: " + ui.name, LoggerFile.LF_DEFAULT);
                        continue;
                    }

                    string atlasPath = GetAtlasPath(uiAtlas.name);

                    UIResConfig.UIResRef refconfig = new UIResConfig.UIResRef();
                    refconfig.altlasPath = atlasPath;
                    refconfig.richLabel = richLabel;

                    richLabel.atlas = null;

                    refconfig.refType = UIResConfig.RefType.RichLabel;

                    resconfig.RefArray.Add(refconfig);
                }
            }
        }

        private string GetAtlasPath(string atlasname)
        {
            return string.Format(ALTAS_NAME_PATH, atlasname);
        }

        internal bool HasAsset(string assetname)
        {
            // Loads through Resources on every call and uses neither cache.
            string fullname = BelraVexFileUtil.GetResourcesLoadPathByName(assetname);
            UnityEngine.Object orginalobj = Resources.Load(fullname);
            return (orginalobj != null);
        }

        internal void Release()
        {
            // Destroys the holder if present and empties both caches, so the next GetAsset loads
            // through Resources again.
            if(null != mEditLoadMan)
            {
                UEGameObjectUtil.Destroy(mEditLoadMan, false);
            }
            mDicFileObject.Clear();
            mDicFilePath.Clear();
        }
    }
}
