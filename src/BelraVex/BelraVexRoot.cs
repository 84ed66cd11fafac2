/*
 * 引擎根对象。
 * 完成对整个引擎的初始化，维护引擎的生命周期。
 * 管理对应引擎单例
 * 
*/

using UnityEngine;
using BelraVex;

namespace BelraVex
{	
	public class BelraVexRoot
	{
        /// <summary>
        /// The single live root, set by InitRoot and cleared by OnDestory. Most static accessors
        /// below read it without a null check, so InitRoot must have run first.
        /// </summary>
        private static BelraVexRoot mSystem = null;

		/// <summary>
		/// Read once when the class is first initialized; the setter overrides it for the whole
		/// process.
		/// </summary>
		private static string mPersistentDataPath = Application.persistentDataPath;

		private UEResourceMan mResMgr;
		private UERealtime mRealTime = null;
		private UEScene mScene;
		private UECamera mCamera;
		private UEAudioMan mSoundMan;
        private UEAttackActionMan mAttackActionModule;
        private UEEffectMan mEffectMan;
		/// <summary>
		/// Real-time seconds of the last log write. A value of 0 means not yet seeded; see
		/// UpdateLogTime.
		/// </summary>
		private float LogTime = 0;
		private bool mbEditor = false;
		private RES_LOAD_TYPE mResLoadType = RES_LOAD_TYPE.RESLOAD_FROM_RESOURCES_AND_BUNDLE;

        /// <summary>
        /// Initializes JSON support before the root is built, so Init and the subsystems it creates
        /// can rely on it. Calling it again replaces mSystem; Reset is the path that destroys the
        /// old root first.
        /// </summary>
        public static void InitRoot(RES_LOAD_TYPE resloadtype = RES_LOAD_TYPE.RESLOAD_FROM_RESOURCES_AND_BUNDLE, bool beditor = false)
		{
			UEJsonUtil.InitJson();
			mSystem = new BelraVexRoot();
			mSystem.mbEditor = beditor;
			mSystem.mResLoadType = resloadtype;
			mSystem.Init();
		}

		/// <summary>
		/// 获得ConfigPath目录。
		/// </summary>
		public static string PersistentDataPath
		{
			get { return mPersistentDataPath; }
			set { mPersistentDataPath = value; }
		}

		public static BelraVexRoot Root
		{
			get { return mSystem; }
		}

		public static UEResourceMan ResMgr
		{
            // This accessor is null-checked, so it can be used before InitRoot or after
            // destruction, unlike RealTime, EffectMan and the other plain accessors.
            get { return null == mSystem ? null : mSystem.mResMgr; }
		}

		public static UERealtime RealTime
		{
			get { return mSystem.mRealTime; }
		}

        public static UEEffectMan EffectMan
        {
            get { return mSystem.mEffectMan; }
        }

		public static UEScene Scene
		{
			get { return null != mSystem ? mSystem.mScene : null; }
		}

		public static UECamera UECamera
		{
			get { return mSystem.mCamera; }
		}

		public static UEAudioMan SoundMan
		{
			get { return mSystem.mSoundMan; }
		}

		public static UEAttackActionMan UEAttackActionMan
		{
			get { return mSystem.mAttackActionModule; }
		}

		public static bool IsEditor
		{
			// Without a root this reports true, so code running before initialization takes the
			// editor path.
			get 
			{
				if(null == mSystem)
					return true;
				return  mSystem.mbEditor; 
			}
		}

		public static bool IsRunning
		{
			get { return null != mSystem; }
		}

		public static bool LoadFromResource
		{
			get { return mSystem.mResLoadType == RES_LOAD_TYPE.RESLOAD_FROM_RESOURCES; }
		}

		public static bool LoadFromBundle
		{
			// This always returns true whatever mResLoadType holds, so the early return in
			// UpdateLogTime does not trigger.
			get { return true; }
		}

		public static bool LoadFromBundleAndRes
		{
			get { return mSystem.mResLoadType == RES_LOAD_TYPE.RESLOAD_FROM_RESOURCES_AND_BUNDLE; }
		}

		public static RES_LOAD_TYPE ResLoadType
		{
			get { return mSystem.mResLoadType; }
			set { mSystem.mResLoadType = value; }
		}

        internal static UEResourceMan ResMgrImp
        {
            get { return null == mSystem ? null : mSystem.mResMgr; }
        }

		internal static UEScene SceneImp
		{
			get { return mSystem.mScene; }
			set { mSystem.mScene = value; }
		}

		/// <summary>
		/// Does nothing when the root or its resource manager is absent.
		/// </summary>
		internal static void SetResourceLoadingLevel(RESOURCE_LOADING_LEVEL level)
		{
			if (null == mSystem || 
				null == mSystem.mResMgr)
			{
				return;
			}
            mSystem.mResMgr.SetLoadingLevel(level);
		}


		/// <summary>
		/// The current load type is carried over to the new root. With no root, the new root uses
		/// RESLOAD_FROM_BUNDLE, and the editor flag takes InitRoot's default of false.
		/// </summary>
		public static void Reset()
		{
			RES_LOAD_TYPE type = RES_LOAD_TYPE.RESLOAD_FROM_BUNDLE;
			if (null != mSystem)
			{
				type = mSystem.mResLoadType;
				mSystem.Destroy();
				mSystem = null;
			}
			InitRoot(type);
		}

        /// <summary>
		/// 逻辑根对象的销毁。
		/// 需要外部确保逻辑根在mono的生命周期中得到调用。
		/// </summary>
		public static void DestroyRoot()
		{
            // OnDestory destroys the subsystems and clears mSystem, so IsRunning turns false
            // afterwards and a second call does nothing.
            if (mSystem != null)
            {
                mSystem.OnDestory();
            }
		}

		/// <summary>
		/// The resource manager is created and started first. The sound manager is muted or not
		/// according to the platform's SoundMute setting.
		/// </summary>
		void Init()
		{
			mResMgr = new UEResourceMan();
			mResMgr.Start();
			mRealTime = new UERealtime();
			mScene = new UEScene();

			mSoundMan = new UEAudioMan();
			mSoundMan.Mute(UEPlatform.Platform.SoundMute);

			mAttackActionModule = new UEAttackActionMan();
            mEffectMan = new UEEffectMan();
			mCamera = new UECamera();

		}
		/// <summary>
		/// 逻辑更新函数，根据Mono基类函数定义
		/// </summary>
		public void Update()
		{
			// Real time is advanced first, so the scene, camera, effects and other subsystems
			// updated after it in this frame see the current time.
			mRealTime.Update();
			if(null != mResMgr)
				mResMgr.Update();
			mScene.Update();
			mCamera.Update();
			mEffectMan.Update();
			mAttackActionModule.Update();
			mSoundMan.Update();
		}
		/// <summary>
		/// 逻辑后更新函数，根据Mono基类函数定义
		/// </summary>
		public void LateUpdate()
		{
			if (null != mScene)
			{
				mScene.LateUpdate();
			}
			
		}

		/// <summary>
		/// Acts on the static root rather than on this instance.
		/// </summary>
		public void OnDestory()
		{
			mSystem.Destroy();
			mSystem = null;
		}

		/// <summary>
		/// 进入新场景时逻辑需做的处理。
		/// </summary>
		public void OnLevelWasLoaded()
		{
			// Order on scene entry: resource manager first, then camera, then scene.
			mSystem.mResMgr.OnEnterScene();
			mSystem.mCamera.Enter();
			mSystem.mScene.OnEnter();
		}

        /// <summary>
        /// Goes through the static accessors, so it works on the current root's effect and resource
        /// managers. The resource manager is told to leave the scene with false.
        /// </summary>
        public void CleaningUpMemory(bool CleanAll = false)
        {
            if (EffectMan != null)
            {
              
                EffectMan.CleaningUpMemory(CleanAll);
            }

            if (ResMgr != null)
            {
                ResMgr.OnLeaveScene(false);
            }
        }

		/// <summary>
		/// 逻辑销毁函数，不可外部调用
		/// </summary>
		void Destroy()
		{
			// Resetting LogTime to 0 makes the next UpdateLogTime call reseed it.
			LogTime = 0;
			UEObjectAnimation.Destroy();
			mSoundMan.Destroy();
			mSoundMan = null;
			mAttackActionModule.Destroy();
			mAttackActionModule = null;

			mScene.Destroy();
			mScene = null;

			mEffectMan.Destroy();
			mEffectMan = null;

			mCamera.Destroy();
			mCamera = null;

			// The resource manager is released only after the scene, effects and camera have been
			// destroyed.
			mResMgr.Release();
			mResMgr = null;
			mRealTime = null;
            // Also destroys the attach helper object held by UEModelAttach, if one exists.
            if (null != UEModelAttach.msAttachHelper)
            {
                UEGameObjectUtil.Destroy(UEModelAttach.msAttachHelper, false);
            }
			
		}

		void UpdateLogTime()
		{
			if (!LoadFromBundle)
			{
				return;
			}
			if (0 == LogTime)
			{
				LogTime = Time.realtimeSinceStartup;
			}

			// Writes the output log at most once per 5 seconds of real time. For example, if
			// seeded at 12.0 s, the next write happens on the first call at or after 17.0 s, and
			// that time becomes the new mark.
			if (Time.realtimeSinceStartup - LogTime >= 5)
			{
				UELogMan.CreateOutLog();
				LogTime = Time.realtimeSinceStartup;
			}
		}
	}
}
