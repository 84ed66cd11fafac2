/*
 * Loads a model skin in two stages. LoadModelPart requests the skin description asset at
 * mSkinPath, and OnLoadSkinData parses it to get the model name. Load() then requests that model
 * with the base OnDataLoaded callback. Each failure sets a failed state and calls SendOnLoaded.
 * ReleaseData undoes both stages according to the state the part had reached. The file form stores
 * the skin type as its enum name, followed by the path.
 */
using System;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 模型换肤数据
    /// </summary>
    public class UESkinData : UEModelCompData
    {
        protected UEModelSkinData mModelSkinData = new UEModelSkinData();
        protected SkinModelType mSkinType = SkinModelType.All;
        protected string mSkinPath = string.Empty;

        public UESkinData()
            : base(UEMODEL_TYPE.SKIN)
        {
            LoadPriority = LOADPRIORITY.HIGHEST;
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || null == fs.Reader)
            {
                return false;
            }

            if (!base.Load(fs, version))
            {
                return false;
            }

            // The type is stored as its name text, so Enum.Parse throws if the stored name matches
            // no SkinModelType member.
            mSkinType = (SkinModelType)Enum.Parse(typeof(SkinModelType), EditSLBinary.LoadString(fs));
            mSkinPath = EditSLBinary.LoadString(fs);
            // Name holds the skin path until the skin description loads and replaces it with the
            // path it names.
            Name = mSkinPath;
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (fs == null || null == fs.Writer)
            {
                return false;
            }

            if (!base.Save(fs))
            {
                return false;
            }

            EditSLBinary.SaveString(fs, mSkinType.ToString());
            EditSLBinary.SaveString(fs, mSkinPath);

            return true;
        }

        internal override bool LoadModelPart(Action<UEEntityMessageParam> OnLoaded)
        {
            // With no skin path there is nothing to request, so the part fails at once and still
            // notifies.
            if (string.IsNullOrEmpty(mSkinPath))
            {
                State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
                SendOnLoaded();
                return false;
            }

            // Removing before adding keeps a repeated call from subscribing the same handler
            // twice.
            OnResLoaded -= OnLoaded;
            OnResLoaded += OnLoaded;

            ReleaseData();
            mModelData.Clear();
            // ReleaseData and clearing mModelData run first, so stale parts from a previous load
            // are freed before the new request.
            return LoadSkinModelData();
        }

        internal bool LoadSkinModelData()
        {
            State = MODEL_PART_LOAD_STATE.LOADING_DATA;
            return BelraVexRoot.ResMgrImp.GetAsset(mSkinPath, OnLoadSkinData, LoadPriority, StayType);
        }

        protected void OnLoadSkinData(string name,object obj)
        {
            TextAsset data = obj as TextAsset;
            if (null == data)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_DATA_FAILED;
                SendOnLoaded();
                return;
            }

            Byte[] bytes = data.bytes;
            if (null == bytes)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_DATA_FAILED;
                SendOnLoaded();
                return;
            }

            mModelSkinData.Clear();
            try
            {
                UEBinaryFile file = new UEBinaryFile();
                if (!file.OpenRead(bytes))
                {
                    file.Close();
                    State = MODEL_PART_LOAD_STATE.LOADING_DATA_FAILED;
                    SendOnLoaded();
                    return;
                }

                // The skin description is always parsed as version 1.
                if (!mModelSkinData.Load(file, 1))
                {
                    file.Close();
                    State = MODEL_PART_LOAD_STATE.LOADING_DATA_FAILED;
                    SendOnLoaded();
                    return;
                }

                Name = mModelSkinData.GetSkinPathName();
                file.Close();
                // Load() moves the state to LOADING_COMPONENT, which is how the catch below tells
                // a parse failure from an error raised later.
                Load();
            }
            catch (Exception e)
            {
                UELogMan.LogException(e);
                // The failure is reported only while still in LOADING_DATA, so an exception after
                // Load() has started does not overwrite the later state.
                if (State == MODEL_PART_LOAD_STATE.LOADING_DATA)
                {
                    State = MODEL_PART_LOAD_STATE.LOADING_DATA_FAILED;
                    SendOnLoaded();
                }
            }
        }

        public override bool Load()
        {
            // An empty name means the description named no model, so the part fails and notifies.
            if (mName.Length <= 0)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
                SendOnLoaded();
                return false;
            }

            State = MODEL_PART_LOAD_STATE.LOADING_COMPONENT;

            // The requested name is kept in mLastName.
            mLastName = mName;
            return BelraVexRoot.ResMgrImp.GetAsset(mName, OnDataLoaded, LoadPriority, StayType);
        }

        internal override void ReleaseData()
        {
            // The state is read before base.ReleaseData runs, so the skin-asset cleanup depends on
            // the state the part had on entry.
            MODEL_PART_LOAD_STATE state = State;
            base.ReleaseData();
            if (state >= MODEL_PART_LOAD_STATE.LOADING_DATA)
            {
                // Once the description request has started, its pending callback is cancelled.
                BelraVexRoot.ResMgrImp.ReleaseAssetCallback(mSkinPath, OnLoadSkinData);
            }

            if (state >= MODEL_PART_LOAD_STATE.LOADING_DATA_SUCCED)
            {
                // Once the description has loaded, the asset is released as well.
                BelraVexRoot.ResMgrImp.ReleaseAsset(mSkinPath);
            }
        }
    }

}
