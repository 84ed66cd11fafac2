/*
 * Describes one action bar: version, layer, name, life time, loop flag, branch, load priority and
 * an ordered list of action data entries, with binary Load and Save. The string properties Layer,
 * Branch and Priority convert to and from enum or integer fields for the editor, while internal
 * accessors return the raw values. Load reads a layout chosen by its version argument and rebuilds
 * the list by creating each entry from its type code. Save always writes the layer as an integer
 * plus branch and priority, which is the layout Load expects for version 11 and later.
 */
using System.Collections.Generic;

namespace BelraVex
{
    public class UEEntityActionData
    {
        //版本
        protected int mVersion;
        /// <summary>
        /// 动作条记录文件的版本
        /// </summary>
        [UEPropertyShow(UEPropertyShowType.ReadOnly), UEDisplayName("版本号")]
        public int Version
        {
            get { return mVersion; }
            set { mVersion = value; }
        }

        //动作条的名字
        private string mActName;
        [UEDisplayName("动作条的名字")]
        public string ActName
        {
            get { return mActName; }
            set { mActName = value; }
        }

        //动作逻辑层
        private UEACTIONLAYER mLayer;
        [UEEditorField(UEEditorFieldTypes.ActionLayer), UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEDisplayName("动作逻辑层")]
        public string Layer
        {
            get { return mLayer.ToString(); }
            set
            {
                // Names that are not members of UEACTIONLAYER are ignored, and the previous layer
                // is kept.
                if (System.Enum.IsDefined(typeof(UEACTIONLAYER), value))
                {
                    mLayer = (UEACTIONLAYER)System.Enum.Parse(typeof(UEACTIONLAYER), value);
                }
            }
        }
        internal UEACTIONLAYER ActionLayer
        {
            get { return mLayer; }
        }

        //持续时间
        private float mLifeTime = 3f;
        [UEDisplayName("持续时间")]
        public float LiftTime
        {
            get { return mLifeTime; }
            set { mLifeTime = value; }
        }

        //是否循环
        private bool mIsLoop;
        [UEDisplayName("是否循环动作")]
        public bool IsLoop
        {
            get { return mIsLoop; }
            set { mIsLoop = value; }
        }

        private int mBranch;
        [UEDisplayName("系别"), UEEditorField(UEEditorFieldTypes.ActionBranch), UEPropertyShow(UEPropertyShowType.ReadOnly)]
        public string Branch
        {
            get { return mBranch.ToString(); }
            // int.Parse throws on text that is not an integer.
            set { mBranch = int.Parse(value); }
        }

        public bool IsBranch(int branch)
        {
            // A value of -1 on either side matches any branch: IsBranch(-1) is true for a bar with
            // branch 2, and a bar with branch -1 accepts 2. Otherwise the two values must be
            // equal.
            if (branch == -1 || mBranch == -1)
            {
                return true;
            }
            return branch == mBranch;
        }

        private LOADPRIORITY mPriority = LOADPRIORITY.NORMAL;
        [UEPropertyShow(UEPropertyShowType.ReadOnly), UEDisplayName("优先级"), UEEditorField(UEEditorFieldTypes.ActionPriority)]
        public string Priority
        {
            get
            {
                return mPriority.ToString();
            }
            set
            {
                // Enum.Parse throws on a name that is not a LOADPRIORITY member.
                mPriority = (LOADPRIORITY)System.Enum.Parse(typeof(LOADPRIORITY), value);
            }
        }

        [UEDisplayName("如果有2个及以上动作的时候一定要注意动作的协接时间，前一个动作的结束时间和下一个动作的开始播放时间的匹配问题"), UEPropertyShow(UEPropertyShowType.ShowHelpBoxDesc)]
        public string Explain
        {
            get;
            set;
        }


        internal LOADPRIORITY GetPriority()
        {
            return mPriority;
        }

        //列表
        private List<UEActionData> mLstData = new List<UEActionData>();
        [UEEditorField(UEEditorFieldTypes.HasChildren)]
        public List<UEActionData> LstData
        {
            get { return mLstData; }
            set { mLstData = value; }
        }
        public void AddActionData(UEActionData comp)
        {
            this.LstData.Add(comp);
        }
        public UEActionData GetActionData(int nIndex)
        {
            return this.LstData[nIndex];
        }

        /// <summary>
        /// Returns the first entry of the requested type, or null when none matches.
        /// </summary>
        internal T GetActionData<T>() where T : UEActionData
        {
            for (int i = 0; i < LstData.Count; i++)
            {
                UEActionData actData = LstData[i];
                T data = actData as T;
                if (data != null)
                    return data;
            }
            return null;
        }

        public int GetDataCount()
        {
            return LstData.Count;
        }

        public void DelData(int nIndex)
        {
            LstData.RemoveAt(nIndex);
        }

        //得到最高层
        public UEAnimationLayer GetHighestLayer(UEActorEntity act)
        {
            UEAnimationLayer hicon = UEAnimationLayer.None;
            if (act == null || act.Model == null)
                return hicon;
            UEModelAnimation modelanim = act.Model.ModelAnimation;
            if (modelanim == null)
                return hicon;
            // Only animation entries count, and the greatest UEAnimationLayer by enum order wins.
            // None is returned when there are no animation entries or when the actor or model
            // animation is missing.
            for (int i = 0; i < mLstData.Count; ++i )
            {
                UEActionAnimationData anim = mLstData[i] as UEActionAnimationData;
                if (anim != null)
                {
                    UEAnimationLayer newlayer = modelanim.GetAnimLayerByName(anim.Animation);
                    if (hicon < newlayer)
                    {
                        hicon = newlayer;
                    }
                }
            }
            return hicon;
        }
        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
                return false;

            // The list is cleared before reading, so a failed load leaves only the entries read so
            // far.
            LstData.Clear();

            mVersion = fs.Reader.ReadInt32();
            // From version 11 the layer is stored as an integer. Earlier files store its name,
            // which goes through the Layer setter and is ignored when unknown.
            if (version >= 11)
            {
                mLayer = (UEACTIONLAYER)fs.Reader.ReadInt32();
            }
            else
            {
                Layer = EditSLBinary.LoadString(fs);
            }
            ActName = EditSLBinary.LoadString(fs);
            mLifeTime = fs.Reader.ReadSingle();
            IsLoop = fs.Reader.ReadBoolean();
            // Branch is stored from version 6 and priority from version 7; older files keep
            // whatever values this object already held.
            if (version > 5)
            {
                mBranch = fs.Reader.ReadInt32();
            }
            if (version > 6)
            {
                mPriority = (LOADPRIORITY)fs.Reader.ReadInt32();
            }
            //create act list
            int nCount = fs.Reader.ReadInt32();
            // Unknown types and entries that fail to load stop the load. Their bytes cannot be
            // skipped, so the entries after them cannot be read at the right place.
            for (int i = 0; i < nCount; ++i)
            {
                // Each entry is a type code followed by that type's own fields; the code selects
                // the class whose Load reads them.
                UEActionType eType = (UEActionType)fs.Reader.ReadInt32();
                UEActionData pData = UEActionData.CreateActionData(eType);
                if (pData == null || !pData.Load(fs, version))
                {
                    return false;
                }
                LstData.Add(pData);
            }
            return true;
        }
        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
                return false;
            fs.Writer.Write(mVersion);
            fs.Writer.Write((int)mLayer);
            EditSLBinary.SaveString(fs, ActName);
            fs.Writer.Write(mLifeTime);
            fs.Writer.Write(IsLoop);
            fs.Writer.Write(mBranch);
            fs.Writer.Write((int)mPriority);
            //保存每个区域
            int actCount = LstData.Count;
            fs.Writer.Write(actCount);
            for (int i = 0; i < actCount; ++i)
            {
                // The type code is written first so Load can create the right class before reading
                // the entry.
                fs.Writer.Write((int)LstData[i].ActionType);
                LstData[i].Save(fs);
            }

            return true;
        }
    }
}
