/*
 * Drives one attack effect made of a list of components. Play or PreLoadData asks the resource
 * manager for the asset named by Param.AttName. OnLoadData copies that asset in, through CloneData
 * from a UEAttackAction or Load from TextAsset bytes, and rebinds the components with
 * ResetCompData. It then starts them or only preloads them, depending on PlayState. BeginAction
 * starts fly components, or hit components when there are none, and OnFlyFinished starts the hit
 * and fly-back stage. Update ticks the components until every TriggerType is Finish, and Stop or
 * OnDestroy can end the action early.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BelraVex
{
    /// <summary>
    /// Start-up settings for one action, kept as its Param property: AttName, Priority and StayType
    /// drive the asset request, and the two entity IDs drive GetEmitterEntity and GetTargetEntity.
    /// </summary>
    public struct UEAttackActionParam
    {
        public string   AttName;
        public UnityEngine.Vector3  TargetPos;
        public long     TargetEntityID;
        public long     CastEntityID;
        public EffectLV EffectLv;
        public bool     HideRoleEffect;
        public LOADPRIORITY  Priority;
        public ASSET_STAY_TYPE StayType;

        public UnityEngine.Vector3 BeginTargetPos;
        public bool UsingBeginTargetPos;
        public bool ShowEffect;
        public bool hidehiteffect;
        
        
        /// <summary>
        /// Gives every field a value: no caster or target (ID 0), zero positions with
        /// UsingBeginTargetPos off, NORMAL effect level and load priority, USE_LIFE stay type,
        /// effect shown and hit effect not hidden.
        /// </summary>
        public UEAttackActionParam(string name)
        {
            AttName = name;
            CastEntityID = 0;
            TargetEntityID = 0;
            TargetPos = UnityEngine.Vector3.zero;
            EffectLv = EffectLV.NORMAL;
            HideRoleEffect = false;
            Priority = LOADPRIORITY.NORMAL;
            StayType = ASSET_STAY_TYPE.USE_LIFE;

            BeginTargetPos = UnityEngine.Vector3.zero;
            UsingBeginTargetPos = false;

            ShowEffect = true;

            hidehiteffect = false;
        }

        /// <summary>
        /// Mutates this struct in place. Reached through UEAttackAction.Param, which is a struct
        /// property, the call changes only a returned copy, so set IDs before passing the param to
        /// the constructor or assign a whole value back.
        /// </summary>
        public void SetTargetID(long id)
        {
            TargetEntityID = id;
        }

        public void SetCastID(long id)
        {
            CastEntityID = id;
        }
    }

    public class UEAttackAction
    {
        //---------------------------------
        // 文件格式协议：
        //---------------------------------
        public const string Format_Version = "Version: ";
        public const string Format_CompCount = "CompCount: ";
        public const string Format_LifeTime = "LifeTime: ";
        public const string Format_ActionName = "ActionName: ";



        /// <summary>
        /// Version read from the stream by Load or copied by CloneData, and passed on to each
        /// component's Load.
        /// </summary>
        protected uint      mVersion;
        protected float     mLocalTime;
        /// <summary>
        /// Save writes this list, Load rebuilds it, and Update ticks it, each in list order.
        /// </summary>
        protected List<UEAttackActionComponent> mListComponent = new List<UEAttackActionComponent>();
        protected float     mLifeTime = 3.0f;
        protected bool      mEnable = true;

        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public ATTACK_ACTION_PLAY_STATE PlayState { get; set; }
        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public UEAttackActionParam Param { get; set; }
        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public float LocalTime
        {
            get
            {
                return mLocalTime;
            }
            set
            {
                mLocalTime = value;
            }
        }

        [UEEditorField(UEEditorFieldTypes.HasChildren)]
        public List<UEAttackActionComponent> ListComponent
        {
            get { return mListComponent; }
            set { mListComponent = value; }
        }

        /// <summary>
        /// The action starts in INIT_ACTION; nothing is loaded until Play or PreLoadData is called.
        /// </summary>
        public UEAttackAction(UEAttackActionParam param)
        {
            Param = param;
            PlayState = ATTACK_ACTION_PLAY_STATE.INIT_ACTION;
        }

        /// <summary>
        /// Stop sets FINISHED, destroys the components and releases the asset; the clock is then
        /// put back to zero.
        /// </summary>
        public void OnDestroy()
        {
            Stop();
            mLocalTime = 0;
        }

        /// <summary>
        /// Once FINISHED this does nothing, so a stopped action stops advancing. Otherwise
        /// LocalTime grows by the frame's real-time delta and every component is ticked, whether or
        /// not it has begun.
        /// </summary>
        public void Update()
        {
            if(PlayState == ATTACK_ACTION_PLAY_STATE.FINISHED)
            {
                return;
            }

            mLocalTime = BelraVexRoot.RealTime.DeltaTime + mLocalTime;

            for (int i = 0; i < ListComponent.Count; ++i)
            {
                ListComponent[i].Update();
            }
        }

        /// <summary>
        /// Editor-only restart that reuses the components already loaded: they are destroyed and
        /// rebound, and LOADING_DATA is set so the state check in BeginAction lets the restart
        /// through.
        /// </summary>
        public void Replay()
        {
            if(!BelraVexRoot.IsEditor)
            {
                return;
            }
            ResetCompData();

            PlayState = ATTACK_ACTION_PLAY_STATE.LOADING_DATA;
            LocalTime = 0.0f;
            BeginAction();
        }


        /// <summary>
        /// Binds the back-reference and the OnFlyFinished callback a component uses to report its
        /// finish; ResetCompData applies the same binding to loaded components.
        /// </summary>
        public void AddComponent(UEAttackActionComponent comp)
        {
            comp.AttackAction = this;
            comp.FinishCallback = OnFlyFinished;
            ListComponent.Add(comp);
        }

        public UEAttackActionComponent GetComponent(int nIndex)
        {
            return ListComponent[nIndex];
        }

        /// <summary>
        /// Matching uses 'as', so components of types derived from T are included; with no match
        /// the result is an empty array.
        /// </summary>
        public T[] GetComponent<T>() where T : UEAttackActionComponent
        {
            List<T> listCompos = new List<T>();
            for (int i = 0; i < ListComponent.Count; ++i )
            {
                UEAttackActionComponent c = ListComponent[i];
                T target = c as T;
                if (target != null)
                {
                    listCompos.Add(target);
                }
            }
            return listCompos.ToArray();
        }
        

        public int GetComponentCount()
        {
            return ListComponent.Count;
        }

        /// <summary>
        /// RemoveAt shifts later components down one place, so any index above nIndex now names a
        /// different component.
        /// </summary>
        public void DelComponent(int nIndex)
        {            
            ListComponent.RemoveAt(nIndex);
        }

        public bool IsStop()
        {
            return PlayState == ATTACK_ACTION_PLAY_STATE.FINISHED;
        }
        /// <summary>
        /// Calls BeginAction on every component assignable to T and reports whether there was one,
        /// which lets BeginAction() fall back to hit components when no fly component exists.
        /// </summary>
        public bool BeginAction<T>() where T : UEAttackActionComponent
        {
            bool bHasAction = false;
            for (int i = 0; i < ListComponent.Count; ++i)
            {
                UEAttackActionComponent c = ListComponent[i];
                if (c as T != null)
                {
                    c.BeginAction();
                    bHasAction = true;
                }
            }
            return bHasAction;
        }

        internal void EnableAttackAction<T>(bool bEnable) where T : UEAttackActionComponent
        {
            for (int i = 0; i < ListComponent.Count; ++i)
            {
                UEAttackActionComponent c = ListComponent[i];
                if (c as T != null)
                {
                    c.Enable = bEnable;
                }
            }
        }
        /// <summary>
        /// True only when every component's TriggerType is Finish; an empty list counts as
        /// finished.
        /// </summary>
        internal bool IsAllAttackActionFinished()
        {
            bool allFinish = true;
            for (int i = 0; i < ListComponent.Count; ++i )
            {
                UEAttackActionComponent c = ListComponent[i];
                if(c.TriggerType != AttackActionTriggerType.Finish)
                {
                    allFinish = false;
                    break;
                }
            }
            return allFinish;
        }

        /// <summary>
        /// True between PreLoadData and the start of playback, since BeginAction moves the state on
        /// to PLAYING.
        /// </summary>
        internal bool CanPlayCachedAction()
        {
            return PlayState == ATTACK_ACTION_PLAY_STATE.PRECACHE_DATA;
        }

        #region LOAD_SAVE

        /// <summary>
        /// Stream layout: the uint version (written as 3), the int component count, then per
        /// component its int AttackType followed by its own data. For two components that is 3, 2,
        /// type0, data0, type1, data1. The result is true only if every component saved, and a
        /// failing component does not stop later ones from being written.
        /// </summary>
        public bool Save(UEBinaryFile fs)
        {
            if (fs == null)
            {
                return false;
            }

            // version
            const uint FixVersion = 3;
            fs.Writer.Write(FixVersion);

            // num
            int nNum = mListComponent.Count;
            fs.Writer.Write(nNum);

            bool retValue = true;
            // attack action description
            for (int i = 0; i < nNum; i++)
            {
                fs.Writer.Write((int)mListComponent[i].AttackType);
                retValue &= mListComponent[i].Save(fs);
            }

            return retValue;
        }


        /// <summary>
        /// Reads the layout Save writes. The list is cleared first, so loading replaces instead of
        /// appending. Each component is built from its type code and added only when
        /// CreateAttackActionComp returns one, and it receives the version read from the stream.
        /// </summary>
        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null)
            {
                return false;
            }

            mVersion = fs.Reader.ReadUInt32();

            mListComponent.Clear();

            int count = fs.Reader.ReadInt32();

            bool retValue = true;
            for (int i = 0; i < count; ++i)
            {
                UEAttackActionType type = (UEAttackActionType)fs.Reader.ReadInt32();
                UEAttackActionComponent comp = UEAttackActionComponent.CreateAttackActionComp(type);
                if (comp != null)
                {
                    // Only Owner is set here; AttackAction and FinishCallback are bound afterwards
                    // by ResetCompData, which OnLoadData runs after a load.
                    comp.Owner = this;
                    retValue &= comp.Load(fs, mVersion);
                    mListComponent.Add(comp);
                }
            }
            return retValue;
        }

        /// <summary>
        /// Writes with Unicode text encoding to the path from BelraVexFileUtil.GetPathByName;
        /// returns false only when the file cannot be opened, and the file is closed on both paths.
        /// </summary>
        public bool SaveData(string name)
        {
            string namepath = BelraVexFileUtil.GetPathByName(name, true);
            UEBinaryFile fs = new UEBinaryFile(Encoding.Unicode);
	        if (!fs.OpenWrite(namepath, OPEN_MODE.OPEN_WRITE)) 
	        {
		        fs.Close();
		        return false;
	        }
        	
	        Save(fs);
	        fs.Close();

	        return true;
        }

        /// <summary>
        /// Creates a new component of the same AttackType for each component of att and lets it
        /// copy att's data, so this action holds its own component objects; types the factory does
        /// not create are skipped.
        /// </summary>
        public bool CloneData(UEAttackAction att)
        {
            mVersion = att.mVersion;
            mListComponent.Clear();

            bool retValue = true;
            for (int i = 0; i < att.ListComponent.Count; ++i)
            {
                UEAttackActionType type = att.ListComponent[i].AttackType;
                UEAttackActionComponent comp = UEAttackActionComponent.CreateAttackActionComp(type);
                if (comp != null)
                {
                    comp.Owner = this;
                    retValue &= comp.CloneData(att.ListComponent[i]);
                    mListComponent.Add(comp);
                }
            }
            return retValue;
        }

        /// <summary>
        /// Reads an in-memory image of Save's layout with the same Unicode encoding SaveData uses;
        /// the file object is closed on every return path.
        /// </summary>
        public bool LoadData(byte[] data)
        {
            UEBinaryFile fs = new UEBinaryFile(Encoding.Unicode);
            if (!fs.OpenRead(data))
            {
                fs.Close();
                return false;
            }
            if (!Load(fs, 0x3u))
            {
                fs.Close();
                return false;
            }
            fs.Close();

            return true;
        }

        #endregion

        /// <summary>
        /// Destroys the components but keeps them in the list, zeroes the clock and rebinds each to
        /// this action with OnFlyFinished, so components from Load or CloneData, which only set
        /// Owner, can report their finish.
        /// </summary>
        public void ResetCompData()
        {
            DestroyActComponent(true);
            mLocalTime = 0;
            for (int i = 0; i < ListComponent.Count; ++i)
            {
                ListComponent[i].AttackAction = this;
                ListComponent[i].FinishCallback = OnFlyFinished;
            }
        }

        private void PreLoadCompData()
        {
            for (int i = 0; i < ListComponent.Count; ++i)
            {
                ListComponent[i].PreLoad();
            }
        }

        /// <summary>
        /// Same request as Play, but the PRECACHE_DATA state makes OnLoadData only preload the
        /// components; BeginAction also accepts that state, so a precached action can be started
        /// directly.
        /// </summary>
        public void PreLoadData()
        {
            PlayState = ATTACK_ACTION_PLAY_STATE.PRECACHE_DATA;
            BelraVexRoot.ResMgrImp.GetAsset(Param.AttName
                , OnLoadData
                , Param.Priority
                , Param.StayType);
        }

        public void Play()
        {
            PlayState = ATTACK_ACTION_PLAY_STATE.LOADING_DATA;
            BelraVexRoot.ResMgrImp.GetAsset(Param.AttName
                , OnLoadData
                , Param.Priority
                , Param.StayType);
        }

        /// <summary>
        /// Asset callback for both Play and PreLoadData. A null asset ends the action. The asset
        /// reference is released at once because the data is copied into this action: an object
        /// whose exact type is UEAttackAction is cloned, anything else is read as TextAsset bytes.
        /// LoadDataFromBytes already calls OnDestroy on failure, so that branch only returns.
        /// </summary>
        private void OnLoadData(string name, object obj)
        {
            if(obj == null)
            {
                //Stop
                OnDestroy();
                return;
            }
            BelraVexRoot.ResMgr.ReleaseAsset(name, false);
            if(obj.GetType() == typeof(UEAttackAction))
            {
                if(!CloneData(obj as UEAttackAction))
                {
                    //stop
                    OnDestroy();
                    return;
                }
            }
            else if(!LoadDataFromBytes(name,obj as UnityEngine.Object))
            {
                return;
            }
            ResetCompData();
            // The state set before the request decides the outcome: LOADING_DATA from Play starts
            // playback, and any other state, PRECACHE_DATA from PreLoadData, only preloads.
            if (PlayState == ATTACK_ACTION_PLAY_STATE.LOADING_DATA)
            {
                BeginAction();
            }
            else
            {
                PreLoadCompData();
            }
        }

        /// <summary>
        /// Each failure (not a TextAsset, no bytes, or data Load rejects) is logged with the asset
        /// name and ends the action through OnDestroy before false is returned.
        /// </summary>
        internal bool LoadDataFromBytes(string name, UnityEngine.Object databytes)
        {
            UnityEngine.TextAsset tasset = databytes as UnityEngine.TextAsset;
            if(null == tasset)
            {
                UELogMan.LogError("load att data error: obj == null " + name,LoggerFile.LF_DEFAULT);
                OnDestroy();
                return false;
            }

            byte[] bytes = tasset.bytes;
            if(bytes == null)
            {
                UELogMan.LogError("load att data error: tasset.bytes == null " + name,LoggerFile.LF_DEFAULT);
                OnDestroy();
                return false;
            }

           
            if(!LoadData(bytes))
            {
                UELogMan.LogError("load att loaddata error: " + name,LoggerFile.LF_DEFAULT);
                OnDestroy();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs only from LOADING_DATA or PRECACHE_DATA, so a second call while PLAYING or after
        /// FINISHED does nothing. Hit components wait for a fly component to finish, or start at
        /// once when there is no fly component; iron-chain components start in either case.
        /// </summary>
        public void BeginAction()
        {
            if (PlayState != ATTACK_ACTION_PLAY_STATE.LOADING_DATA && PlayState != ATTACK_ACTION_PLAY_STATE.PRECACHE_DATA)
                return;

            PlayState = ATTACK_ACTION_PLAY_STATE.PLAYING;
            if (!BeginAction<UEAttackFlyComponent>())
            {
                BeginAction<UEAttackHitComponent>();
            }
            BeginAction<UEAttackIronChainComponent>();
        }

        public bool HasMissing()
        {
            bool bHasMissing = false;
            for (int i = 0; i < mListComponent.Count; ++i)
            {
                if (mListComponent[i].HasMissing())
                {
                    bHasMissing = true;
                    break;
                }
            }
            return bHasMissing;
        }

        /// <summary>
        /// With onlyDestory true the components get OnDestroy but stay in the list for reuse, as
        /// ResetCompData and Stop need; otherwise the list is emptied as well.
        /// </summary>
        void DestroyActComponent(bool onlyDestory = false)
        {
            for(int i = 0;i < ListComponent.Count;++i)
            {
                ListComponent[i].OnDestroy();
            }
            if(!onlyDestory)
            {
                ListComponent.Clear();
            }
        }

        /// <summary>
        /// FinishCallback of every bound component. The exact type comparison means a class derived
        /// from UEAttackFlyComponent does not start the hit stage here, unlike the 'as' matching in
        /// BeginAction&lt;T&gt;. With several fly components, each one's finish begins every hit
        /// and fly-back component again. Any component's finish can end the action.
        /// </summary>
        void OnFlyFinished(UEAttackActionComponent comp)
        {
            if(comp.GetType() == typeof(UEAttackFlyComponent))
            {
                //start hit
                BeginAction<UEAttackHitComponent>();
                BeginAction<UEAttackFlyBackComponent>();
            }
            if (IsAllAttackActionFinished())
            {
                PlayState = ATTACK_ACTION_PLAY_STATE.FINISHED;
            }
        }

        /// <summary>
        /// Each component adds its resource names to the shared set, which keeps a name only once
        /// when several components use it.
        /// </summary>
        internal void GetRes(HashSet<string> setRes)        
        {
            for (int i = 0; i < ListComponent.Count; ++i)
            {
                ListComponent[i].GetRes(setRes);
            }
        }

        internal void GetResAsset(HashSet<string> setRes)
        {
            for (int i = 0; i < ListComponent.Count; ++i)
            {
                ListComponent[i].GetResAsset(setRes);
            }
        }

        /// <summary>
        /// FINISHED is set first so Update stops ticking. The components are destroyed but kept in
        /// the list for ResetCompData or Replay, then OnLoadData is handed to ReleaseAssetCallback
        /// and the asset named by Param.AttName is released.
        /// </summary>
        public void Stop()
        {
            PlayState = ATTACK_ACTION_PLAY_STATE.FINISHED;
            DestroyActComponent(true);
            BelraVexRoot.ResMgrImp.ReleaseAssetCallback(Param.AttName, OnLoadData);
            BelraVexRoot.ResMgrImp.ReleaseAsset(Param.AttName, false);
        }

        public UEEntity GetEmitterEntity()
        {
            return BelraVexRoot.Scene.GetEntityByID(Param.CastEntityID);
        }

        public UEEntity GetTargetEntity()
        {
            return BelraVexRoot.Scene.GetEntityByID(Param.TargetEntityID);
        }
    }
}
