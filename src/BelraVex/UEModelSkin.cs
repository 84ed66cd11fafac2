/*
 * Loads one skinned mesh part of a model in two stages and binds it to the model's skeleton.
 * LoadModelPart stores the requested path and asks the resource manager for a binary skin
 * description. OnLoadSkinData parses it into UEModelSkinData, takes Name from it and hands on to
 * the inherited parameterless Load. The OnLoadModelAsset override takes a GameObject, hides it
 * and, through BindToSkeleton, maps each SkinnedMeshRenderer's listed bone names to skeleton
 * transforms. Each failure inside these callbacks sets LOADING_FAILED, clears mResOK and
 * mNeedCombine and still sends a SKIN_LOAD message. UEModelSkinBoneName and UEModelSkinData hold
 * the per-renderer bone name tables and their binary layout.
 */
namespace BelraVex
{    
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [UEDisplayName("模型蒙皮")]
    [UEModelTypeName(UEMODEL_TYPE.SKIN)]
    public class UEModelSkin : UEModelComponent
    {
        /// <summary>
        /// Set to Time.realtimeSinceStartup each time LoadSkinModelData issues a request.
        /// </summary>
        protected float mskinlt = 0.0f;
        /// <summary>
        /// Bone tables parsed from the skin data asset; cleared and refilled by every
        /// OnLoadSkinData and searched by GetBoneListInObject during binding.
        /// </summary>
        protected UEModelSkinData mModelSkinData = new UEModelSkinData();
        /// <summary>
        /// List exposed through BoneNameList and AddBoneNameList; binding reads the tables in
        /// mModelSkinData, not this list.
        /// </summary>
        protected List<UEModelSkinBoneName> mBoneNameList = new List<UEModelSkinBoneName>();
        protected SkinModelType mSkinType = SkinModelType.All;

        /// <summary>
        /// Sets mMultiple, gives the part the highest load priority and registers this instance as
        /// the skin of mModelData.
        /// </summary>
        public UEModelSkin()
            : base(UEMODEL_TYPE.SKIN)
        {
            mMultiple = true;
            LoadPriority = LOADPRIORITY.HIGHEST;
            mModelData.ModelSkin = this;
        }
        public const string Format_SkinType = "ModelSkinType: ";
        public const string Format_SkinPath = "SkinPath: ";

        /// <summary>
        /// Resource path of the skin data asset, and also the key for releasing that asset and
        /// unregistering OnLoadSkinData, so it has to still name the pending request when
        /// ClearCallBack runs.
        /// </summary>
        protected string mSkinPath = string.Empty;

        [UEEditorField(UEEditorFieldTypes.NameOfObject)]
        [UEPropertyShow(UEPropertyShowType.ModelSkinBoneName)]
        [UEDisplayName("prefab名字")]
        public string SkinPath 
        {
            get { return mSkinPath; }
            set 
            {
                mSkinPath = value;
            }
        }

        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public override string Name
        {
            get { return mName; }
            set
            {
                mName = value;
            }
        }

        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEDisplayName("蒙皮类型")]
        [UEEditorField(UEEditorFieldTypes.ModelSkinType)]
        public string SkinType
        {
            get { return mSkinType.ToString(); }
            set
            {
                // Round-trips through the enum member name; Enum.Parse throws ArgumentException
                // for a string that names no SkinModelType member, including one read by Load.
                mSkinType = (SkinModelType)Enum.Parse(typeof(SkinModelType), value);
            }
        }

        internal UEModelSkinData SkinData
        {
            get { return mModelSkinData; }

        }

        [UEEditorField(UEEditorFieldTypes.HasChildren)]
        public List<UEModelSkinBoneName> BoneNameList
        {
            get { return mBoneNameList; }
            set { mBoneNameList = value; }
        }

        public bool IsSkinType(SkinModelType type)
        {
            return mSkinType == type;
        }

        public void AddBoneNameList(UEModelSkinBoneName data)
        {
            this.BoneNameList.Add(data);
        }

        internal override string GetLoadPathName()
        {
            return SkinPath;
        }

        /// <summary>
        /// Copies only after the base copy succeeds, and fails when comp is null or not a
        /// UEModelSkin; Name is set to the path, the same thing Load does.
        /// </summary>
        internal override bool CloneData(UEModelComponent comp)
        {
            if (!base.CloneData(comp))
            {
                return false;
            }

            var sp = comp as UEModelSkin;
            if (sp is UEModelSkin)
            {
                mSkinType = sp.mSkinType;
                this.SkinPath = sp.SkinPath;
                this.Name = this.SkinPath;
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the base fields first, then SkinType and SkinPath as two strings, in the order
        /// Save writes them.
        /// </summary>
        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }

            if (!base.Load(fs, version))
            {
                return false;
            }
            SkinType = EditSLBinary.LoadString(fs);
            SkinPath = EditSLBinary.LoadString(fs);
            Name = this.SkinPath;

            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }

            if (!base.Save(fs))
            {
                return false;
            }

            EditSLBinary.SaveString(fs, SkinType);
            EditSLBinary.SaveString(fs, SkinPath);
            return true;
        }

        internal override bool LoadModelPart(Action<UEEntityMessageParam> OnLoaded, string name = "")
        {
            // The base call runs even for an empty name; the empty case then sets
            // LOADING_DATA_FAILED, logs the entity and returns with no SKIN_LOAD message.
            base.LoadModelPart(OnLoaded, name);
            if (string.IsNullOrEmpty(name))
            {
                State = MODEL_PART_LOAD_STATE.LOADING_DATA_FAILED;
                string nm = UEModel.Entity.GameObject == null ? string.Empty : UEModel.Entity.GameObject.name;
                UELogMan.LogError("skin LoadModelPart error name: " + name
                    + " entity: " + this.UEModel.Entity.PathName + " gameobjname: " + nm
                    , LoggerFile.LF_DEFAULT);
                return false;
            }

            // When the path changes and the old asset had loaded, the old one is released before
            // SkinPath is overwritten, since afterwards nothing refers to it. Example: switching
            // from A to B releases A, clears ModelData and requests B.
            if (SkinPath != name && mResOK)
            {
                BelraVexRoot.ResMgrImp.ReleaseAsset(SkinPath, false);
            }
                

            SkinPath = name;
            ModelData.Clear();

            return LoadSkinModelData();
        }

        /// <summary>
        /// Unregisters OnLoadSkinData for the current SkinPath, the same path and callback pair
        /// LoadSkinModelData registered.
        /// </summary>
        public override void ClearCallBack()
        {
            base.ClearCallBack();
            BelraVexRoot.ResMgrImp.ReleaseAssetCallback(SkinPath, OnLoadSkinData);
        }

        /// <summary>
        /// Returns the resource manager's result for the request; State stays LOADING_DATA until
        /// OnLoadSkinData changes it. The entity's priority and stay type are passed with the
        /// request.
        /// </summary>
        internal bool LoadSkinModelData()
        {
            State = MODEL_PART_LOAD_STATE.LOADING_DATA;
            mskinlt = Time.realtimeSinceStartup;

            return BelraVexRoot.ResMgrImp.GetAsset(SkinPath, OnLoadSkinData, this.UEModel.Entity.Priority, this.UEModel.Entity.StayType);
        }

        /// <summary>
        /// Releases the text asset by name first, then reads version, model name and bone tables
        /// from its bytes. On success Name becomes the skin model name plus the suffix from
        /// GetSkinPathName and the inherited Load continues.
        /// </summary>
        protected void OnLoadSkinData(string name, System.Object obj)
        {
            BelraVexRoot.ResMgrImp.ReleaseAsset(name, false);
            TextAsset modelFile = obj as UnityEngine.TextAsset;
            if (null == modelFile)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
                mNeedCombine = false;
                mResOK = false;
                SendSkinLoad();
                UELogMan.LogError("load skin data error: " + name
                    , LoggerFile.LF_DEFAULT);
                return;
            }
            byte[] bytes = modelFile.bytes;
            if (null == bytes)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
                mNeedCombine = false;
                mResOK = false;
                SendSkinLoad();
                UELogMan.LogError("load skin data error: " + name
                    , LoggerFile.LF_DEFAULT);
                return;
            }

            // Cleared before parsing so a failed parse leaves no tables from the previous skin
            // behind.
            mModelSkinData.Clear();
            UEBinaryFile reader = null;
            try
            {
                reader = new UEBinaryFile();
                if (!reader.OpenRead(bytes))
                {
                    reader.Close();
                    State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
                    mNeedCombine = false;
                    mResOK = false;
                    SendSkinLoad();
                    return;
                }
                // The version argument is only handed on to each bone record; the data's own
                // version is read from the stream.
                if (!mModelSkinData.Load(reader, 1))
                {
                    reader.Close();
                    State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
                    mNeedCombine = false;
                    mResOK = false;
                    SendSkinLoad();
                    return;
                }

                // Set before the inherited Load runs; Destroy later releases the asset by this
                // name, not by SkinPath.
                Name = mModelSkinData.GetSkinPathName();

                reader.Close();
                reader = null;
                Load();
            }
            catch (System.Exception e)
            {
                // Reached for parse exceptions such as a negative bone count; the reader is closed
                // if still open and the usual failure path follows.
                UELogMan.LogException(e, LoggerFile.LF_DEFAULT);
                if (reader != null)
                {
                    reader.Close();
                }
                State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
                mNeedCombine = false;
                mResOK = false;
                SendSkinLoad();
            }
        }

        /// <summary>
        /// Receiving the object already held, matched by name, only re-marks success and sends the
        /// ModelType message, with no rebind and no combine. A new object replaces the old one, is
        /// deactivated, marked for combining, and bound to the skeleton when IsCompMatchSkeleton
        /// passes and the owner is a UEModel; SKIN_LOAD is then sent.
        /// </summary>
        protected override bool OnLoadModelAsset(string name, UnityEngine.Object obj)
        {
            if (null == obj)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
                mNeedCombine = false;
                mResOK = false;
                SendSkinLoad();
                return false;
            }

            if (this.mCompObj != null && this.mCompObj.name == obj.name)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_SUCCED;
                mNeedCombine = false;
                mResOK = true;
                if (this.UEModel.Entity != null)
                {
                    this.UEModel.Entity.SendModelLoaded(ModelType, Name, OnResLoaded);
                }

                return true;
            }

            DestoryObject();
            mCompObj = obj as GameObject;
            mCompObj.SetActive(false);
            mNeedCombine = true;
            mResOK = true;
            mModelData.Clear();
            if (IsCompMatchSkeleton())
            {
                UEModel model = mOwner as UEModel;
                if (model != null)
                {
                    BindToSkeleton();
                }
            }
            State = MODEL_PART_LOAD_STATE.LOADING_SUCCED;
            // The component keeps no reference after binding; the renderer and bones stay in
            // mModelData.
            if (null != mCompObj)
            {
                mCompObj = null;
            }

            SendSkinLoad();

            return true;
        }

        /// <summary>
        /// Returns with no change when there is no UEModel owner, skeleton or object. Bone lists
        /// are built for every SkinnedMeshRenderer, inactive ones included, yet only the first
        /// renderer and its list are stored. Example: Body and Hair both resolve, so Bones gets
        /// Body's transforms; if any Hair bone is missing, nothing is stored.
        /// </summary>
        public override void BindToSkeleton()
        {
            UEModel model = mOwner as UEModel;
            if (model == null || model.Skeleton == null || CompObject == null)
            {
                return;
            }

            SkinnedMeshRenderer[] smrs = CompObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);
            if (smrs == null || smrs.Length == 0)
            {
                UELogMan.LogError("skin not found: " + CompObject.name
                    , LoggerFile.LF_DEFAULT);
                return;
            }

            // Filled only by BuildSkinBoneList; when that fails mModelData keeps its earlier
            // values.
            Dictionary<SkinnedMeshRenderer, List<Transform>> boneListMap = new Dictionary<SkinnedMeshRenderer, List<Transform>>();
            if (!BuildSkinBoneList(model, CompObject, smrs, boneListMap))
            {
                UELogMan.LogError("BuildSkinBoneList error: " + this.Name
                    , LoggerFile.LF_DEFAULT);
                return;
            }
            List<Transform> boneList = null;
            boneListMap.TryGetValue(smrs[0], out boneList);

            mModelData.Bones = boneList;
            mModelData.SkinRender = smrs[0];
        }


        /// <summary>
        /// Reports under SKIN_LOAD with the current Name on success and failure alike; nothing is
        /// sent when the model has no entity.
        /// </summary>
        void SendSkinLoad()
        {
            if (this.UEModel.Entity != null)
            {
                this.UEModel.Entity.SendModelLoaded(UEMODEL_TYPE.SKIN_LOAD, Name, this.OnResLoaded);
            }
        }

        /// <summary>
        /// For each renderer, looks up the bone names listed under its GameObject name and resolves
        /// them to skeleton transforms in listed order. Example: an entry for Body listing Hip and
        /// Spine gives the Hip then Spine transforms. The first renderer with no entry, or the
        /// first name GetSkeletonTransform can't find, stops the whole build with false.
        /// </summary>
        private bool BuildSkinBoneList(UEModel model, GameObject skinObj
            , SkinnedMeshRenderer[] smrs, Dictionary<SkinnedMeshRenderer, List<Transform>> boneListMap)
        {
            if (model == null || model.Skeleton == null || skinObj == null || smrs == null)
            {
                UELogMan.LogMsg("BuildSkinBoneList model : " + (model == null)
                    + " skeleton: " + (model.Skeleton == null)
                    + " skinobj: " + (skinObj == null)
                    + " smrs : " + (smrs == null), LoggerFile.LF_DEFAULT);
                return false;
            }

            List<Transform> boneList;
            Transform trans;
            string[] partsk;
            for (int i = 0; i < smrs.Length; i++)
            {
                boneList = new List<Transform>();

                partsk = GetBoneListInObject(smrs[i].name);
                if (partsk == null)
                {
                    UELogMan.LogError("bone not match to skin: " + skinObj.name
                        , LoggerFile.LF_DEFAULT);
                    return false;
                }
                for (int j = 0; j < partsk.Length; j++)
                {
                    trans = model.GetSkeletonTransform(partsk[j]);
                    if (trans == null)
                    {
                        UELogMan.LogError("bone not found: " + partsk[j]
                            , LoggerFile.LF_DEFAULT);
                        return false;
                    }
                    boneList.Add(trans);
                }
                boneListMap.Add(smrs[i], boneList);
            }

            return true;
        }

        /// <summary>
        /// Passes each renderer and its bone list to SetSkinData in dictionary enumeration order.
        /// </summary>
        private void SetSkinMapData(Dictionary<SkinnedMeshRenderer, List<Transform>> boneListMap)
        {
            int subindex = 0;
            foreach (var i in boneListMap)
            {
                SetSkinData(i.Key, i.Value.ToArray(), ref subindex);
            }
        }

        /// <summary>
        /// Skips renderers without a shared mesh. SharedMesh ends as the last renderer processed,
        /// while materials, combine instances and bones accumulate. Each submesh adds one
        /// CombineInstance and another copy of the whole bone list: 2 submeshes and 30 bones give 2
        /// instances and 60 bone entries.
        /// </summary>
        private void SetSkinData(SkinnedMeshRenderer smr, Transform[] partbones, ref int subindex)
        {
            if (null == smr || partbones == null || null == smr.sharedMesh)
            {
                return;
            }

            mModelData.SharedMesh = smr.sharedMesh;
            if (BelraVexRoot.IsEditor)
            {
                mModelData.Materials.AddRange(smr.sharedMaterials);
            }
            else
            {

                mModelData.Materials.AddRange(smr.sharedMaterials);
            }

            for (int j = 0; j < smr.sharedMesh.subMeshCount; j++)
            {
                CombineInstance ci;
                ci = new CombineInstance();
                ci.mesh = smr.sharedMesh;
                ci.subMeshIndex = j;
                mModelData.CombineInstances.Add(ci);
                mModelData.Bones.AddRange(partbones);
            }
        }

        /// <summary>
        /// Exact-name linear search; the first matching entry wins, and null means the renderer has
        /// no bone table.
        /// </summary>
        private string[] GetBoneListInObject(string name)
        {
            if (mModelSkinData == null)
            {
                return null;
            }

            for (int i = 0; i < mModelSkinData.BoneNameList.Count; i++)
            {
                if (mModelSkinData.BoneNameList[i].Name == name)
                {
                    return mModelSkinData.BoneNameList[i].BoneList;
                }
            }

            return null;
        }


        /// <summary>
        /// A failed part reports true, so it counts as finished; in every other state the answer is
        /// mResOK.
        /// </summary>
        public override bool IsLoaded()
        {
            if (State == MODEL_PART_LOAD_STATE.LOADING_SUCCED)
            {
                return mResOK;
            }
            else if (State == MODEL_PART_LOAD_STATE.LOADING_FAILED)
            {
                return true;
            }
            return mResOK;
        }

        /// <summary>
        /// Unregisters the pending callback, releases the asset by mName, then destroys the object
        /// and resets the flags, the name and the model data. SkinPath keeps its value.
        /// </summary>
        internal override void Destroy(bool delobj = true)
        {
            ClearCallBack();
            BelraVexRoot.ResMgrImp.ReleaseAsset(mName, false);
            DestoryObject();
            mResOK = false;
            mNeedCombine = false;
            mName = string.Empty;
            mModelData.Clear();
        }
    }

    /// <summary>
    /// One renderer's bone table: the renderer name and the ordered bone names resolved against the
    /// skeleton.
    /// </summary>
    public class UEModelSkinBoneName
    {
        public const string Format_SkinBoneName = "SkinBoneName: ";
        public const string Format_SkinBoneCount = "SkinBoneCount: ";
        public const string Format_SkinBone = "SkinBone: ";
        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEDisplayName("蒙皮名字")]
        public string Name { get; set; }

        public string[] mBoneList;
        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEDisplayName("蒙皮骨骼")]
        public string[] BoneList { get { return mBoneList; } set { mBoneList = value; } }
        
        public string mName = string.Empty;
       

        public UEModelSkinBoneName()
        {
        }

        /// <summary>
        /// Record layout is the name string, an Int32 count, then that many strings. A negative
        /// count makes the array allocation throw.
        /// </summary>
        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }

            Name = EditSLBinary.LoadString(fs);
            int count = fs.Reader.ReadInt32();
            BoneList = new string[count];
            for (int i = 0; i < count; i++)
            {
                BoneList[i] = EditSLBinary.LoadString(fs);
            }
            
            return true;
        }

        /// <summary>
        /// Writes the same layout Load reads: name, count, then each bone name.
        /// </summary>
        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }

            EditSLBinary.SaveString(fs, Name);
            int count = BoneList.Length;
            fs.Writer.Write(count);
            for (int i = 0; i < count; i++)
            {
                EditSLBinary.SaveString(fs, BoneList[i]);
            }
            
            return true;
        }
    }

    /// <summary>
    /// Parsed skin description: a format version, the skin model name and one bone table per
    /// renderer.
    /// </summary>
    public class UEModelSkinData
    {
        protected int mVersion = 0;
        public const string Format_SkinModelName = "SkinModelName: ";
        public const string Format_SkinBoneCount = "SkinBoneCount: ";
        public const string msSkinDataExt = ".skin.bytes";

        protected string mSkinModelName = string.Empty;
        protected List<UEModelSkinBoneName> mBoneNameList = new List<UEModelSkinBoneName>();
        

        public UEModelSkinData()
        {
        }

        public string SkinModelName
        {
            get { return mSkinModelName; }
            set
            {
                mSkinModelName = value;
            }
        }

        public List<UEModelSkinBoneName> BoneNameList
        {
            get { return mBoneNameList; }
            set { mBoneNameList = value; }
        }

        public void Clear()
        {
            SkinModelName = string.Empty;
            BoneNameList.Clear();
        }

        /// <summary>
        /// Appends a fixed suffix to SkinModelName; OnLoadSkinData uses the result as the
        /// component's Name.
        /// </summary>
        internal string GetSkinPathName()
        {
            return SkinModelName + "_Android";
        }

        /// <summary>
        /// Appends without checking for an existing entry of the same name; GetBoneListInObject
        /// takes the first match.
        /// </summary>
        public void CreateSkinBones(string name, string[] list)
        {
            UEModelSkinBoneName bonename = new UEModelSkinBoneName();
            bonename.Name = name;
            bonename.BoneList = list;
            mBoneNameList.Add(bonename);
        }

        /// <summary>
        /// Reads a leading Int32 version and rejects anything below 1 before reading the name or
        /// tables. The stored count then decides how many bone records are read, and the list is
        /// cleared first so tables never pile up.
        /// </summary>
        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }
            mVersion = fs.Reader.ReadInt32();
            if (mVersion < 1)
            {
                UELogMan.LogError("load SkinBoneName error for old version: " + mVersion
                    , LoggerFile.LF_DEFAULT);
                return false;
            }
            mSkinModelName = EditSLBinary.LoadString(fs);
            int count = fs.Reader.ReadInt32();
            mBoneNameList.Clear();
            for (int i = 0; i < count; i++)
            {
                UEModelSkinBoneName bonename = new UEModelSkinBoneName();
                bonename.Load(fs, version);
                mBoneNameList.Add(bonename);
            }
            return true;
        }

        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }
            // Writes version 1, which Load reads back as an Int32 and checks against its minimum
            // of 1.
            fs.Writer.Write(1u);
            EditSLBinary.SaveString(fs, mSkinModelName);
            int count = mBoneNameList.Count;
            fs.Writer.Write(count);
            for (int i = 0; i < count; i++)
            {
                mBoneNameList[i].Save(fs);
            }

            return true;
        }

    }
}
