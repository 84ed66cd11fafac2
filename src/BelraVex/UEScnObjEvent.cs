/*
 * Defines region events that serialize to a binary scene file. Each event starts with a header
 * handled by the base class, an id and a trigger type. Each subclass then reads and writes its own
 * fields in one fixed order that its Load and Save must share. Load takes the file version and
 * skips fields newer than it, which leaves constructor defaults in place. Save always writes the
 * full current layout. CreateEvent maps an event type to a new empty instance, which is then
 * filled by Load or CloneData.
 */
using UnityEngine;

namespace BelraVex
{
    public abstract class UEScnRegionEvent
    {
        /// <summary>
        /// The event type is fixed at construction; CreateEvent and each subclass constructor
        /// supply it.
        /// </summary>
        public UEScnRegionEvent(REGION_EVENT_TYPE type)
        {
            EventType = type;
        }
        public REGION_EVENT_TYPE    EventType { get; private set; }
        public uint                 EventID { get; set; }
        public REGION_EVENT_TRIGGER_TYPE EventTriggerType { get; set; }
        /// <summary>
        /// The base copies nothing, not even EventID or the trigger type; overrides ignore data of
        /// a different event type.
        /// </summary>
        public virtual void CloneData(UEScnRegionEvent data)
        {

        }
        /// <summary>
        /// Returns false only when there is no reader; a subclass must stop on that failure because
        /// its own reads assume the header step has run.
        /// </summary>
        public virtual bool Load(UEBinaryFile fs, uint version)
        {
            if (null == fs || null == fs.Reader)
            {
                return false;
            }
			
			// Files older than version 4 have no header, so EventID and the trigger type keep
			// their zero defaults and subclass fields are read straight away.
			if (version >= 4u)
            {
                EventID = fs.Reader.ReadUInt32();
                EventTriggerType = (REGION_EVENT_TRIGGER_TYPE)fs.Reader.ReadInt32();
            }

            return true;
        }
        public virtual bool Save(UEBinaryFile fs)
        {
            if (null == fs || null == fs.Writer)
            {
                return false;
            }

            // The header is always written, so Save's output follows the version 4 and later
            // layout.
            fs.Writer.Write(EventID);
            fs.Writer.Write((int)EventTriggerType);

            return true;
        }

        /// <summary>
        /// Returns null for any type without a case here, so callers must check the result before
        /// calling Load.
        /// </summary>
        public static UEScnRegionEvent CreateEvent(REGION_EVENT_TYPE type)
        {
            UEScnRegionEvent evt = null;

            switch(type)
            {
                case REGION_EVENT_TYPE.EVENT_CHANGE_ENVIRONMENT:
                    evt = new UESREChangeEnvironment();                   
                    break;
                case REGION_EVENT_TYPE.EVENT_CAMERA_LOOKAT:
                    evt = new UESRECameraLookAt();                    
                    break;
                case REGION_EVENT_TYPE.EVENT_CAMERA_ANIMATION:
                    evt = new UESRECameraAnimation();
                    break;
                case REGION_EVENT_TYPE.EVENT_DYNBUILDING_ELEMENT:
                    evt = new UESREDynamicBuildingEvent();
                    break;  
                case REGION_EVENT_TYPE.EVENT_TRIGGER_BUFF:
                    evt = new UESREPlayerTriggerBuff();
                    break;
                case REGION_EVENT_TYPE.EVENT_ACTIVE_CONTROLLER:
                    evt = new UESREActiveController();
                    break;
                case REGION_EVENT_TYPE.EVENT_PLAY_BACKMUSIC:
                    evt = new UESREPlayBackMusic();
                    break;
                case REGION_EVENT_TYPE.EVENT_TASK:
                    evt = new UESRETask();
                    break;
				
                case REGION_EVENT_TYPE.EVENT_EXCLUSIVE_NPC:
                    evt = new UESREExclusiveNpc();
                    break;
                default:
                    break;
            }

            return evt;
        }

    }

    //change environment
    public class UESREChangeEnvironment : UEScnRegionEvent
    {
        public UESREChangeEnvironment()
            : base(REGION_EVENT_TYPE.EVENT_CHANGE_ENVIRONMENT)
        {
            // Defaults for a new event; Load overwrites every field except those its version
            // checks skip.
            FogColor = Color.gray;
            TransSecond = 2.0f;
            ChangeToDefault = false;
            ChangeBloomParam = false;

            isRaining = false;
            isThundering = false;

			isSnowing = false;
            isBigSnow = false;
        }

        //trans time to new environment
        public float TransSecond { get; set; }

        public bool ChangeToDefault { get; set; }

        public Color FogColor { get; set; }
        public float FogStartDistance { get; set; }
        public float FogEndDistance { get; set; }

        public string SkyCapTex { get; set; }
        public string SkyFrontTex { get; set; }
        public string SkyBackTex { get; set; }

        public bool ChangeBloomParam { get; set; }
        public float BloomIntensity { get; set; }
        public float BloomThreshhold { get; set; }
        public Color BloomColor { get; set; }
        public int BloomIteration { get; set; }
        public float BloomBlurSpread { get; set; }

        public bool isRaining { get; set; }
        public bool isThundering { get; set; }

        public bool isSnowing { get; set; }
        public bool isBigSnow { get; set; }

        /// <summary>
        /// Copies every serialized field; the strings are shared, which is harmless since strings
        /// are immutable.
        /// </summary>
        public override void CloneData(UEScnRegionEvent data)
        {
            base.CloneData(data);

            UESREChangeEnvironment ecevt = data as UESREChangeEnvironment;
            if (null != ecevt)
            {
                TransSecond = ecevt.TransSecond;
                ChangeToDefault = ecevt.ChangeToDefault;
                FogColor = ecevt.FogColor;
                FogStartDistance = ecevt.FogStartDistance;
                FogEndDistance = ecevt.FogEndDistance;
                SkyCapTex = ecevt.SkyCapTex;
                SkyFrontTex = ecevt.SkyFrontTex;
                SkyBackTex = ecevt.SkyBackTex;
                ChangeBloomParam = ecevt.ChangeBloomParam;
                BloomIntensity = ecevt.BloomIntensity;
                BloomThreshhold = ecevt.BloomThreshhold;
                BloomColor = ecevt.BloomColor;
                BloomIteration = ecevt.BloomIteration;
                BloomBlurSpread = ecevt.BloomBlurSpread;
                isRaining = ecevt.isRaining;
                isThundering = ecevt.isThundering;
                isSnowing = ecevt.isSnowing;
                isBigSnow = ecevt.isBigSnow;
            }
        }
        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
            {
                return false;
            }
            
            // The field order here must mirror Save exactly; one mismatch shifts every later read.
            TransSecond = fs.Reader.ReadSingle();
            ChangeToDefault = EditSLBinary.LoadBool(fs);
            FogColor = EditSLBinary.LoadColor(fs);
            FogStartDistance = fs.Reader.ReadSingle();
            FogEndDistance = fs.Reader.ReadSingle();
            SkyCapTex = EditSLBinary.LoadString(fs);
            SkyFrontTex = EditSLBinary.LoadString(fs);
            SkyBackTex = EditSLBinary.LoadString(fs);
            ChangeBloomParam = EditSLBinary.LoadBool(fs);
            BloomIntensity = fs.Reader.ReadSingle();
            BloomThreshhold = fs.Reader.ReadSingle();
            BloomColor = EditSLBinary.LoadColor(fs);
            BloomIteration = fs.Reader.ReadInt32();
            BloomBlurSpread = fs.Reader.ReadSingle();

            // Rain and thunder flags exist from version 5; older files leave them false.
            if (version >= 5u)
            {
                isRaining = EditSLBinary.LoadBool(fs);
                isThundering = EditSLBinary.LoadBool(fs);
            }
            
			// Snow flags exist from version 8; for example, a version 6 file reads rain and
			// thunder but leaves both snow flags false.
			if (version >= 8u)
            {
                isSnowing = EditSLBinary.LoadBool(fs);
                isBigSnow = EditSLBinary.LoadBool(fs);
            }

            return true;
        }
        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
            {
                return false;
            }
            

            fs.Writer.Write(TransSecond);
            EditSLBinary.SaveBool(fs, ChangeToDefault);
            EditSLBinary.SaveColor(fs, FogColor);
            fs.Writer.Write(FogStartDistance);
            fs.Writer.Write(FogEndDistance);
            EditSLBinary.SaveString(fs, SkyCapTex);
            EditSLBinary.SaveString(fs, SkyFrontTex);
            EditSLBinary.SaveString(fs, SkyBackTex);
            EditSLBinary.SaveBool(fs, ChangeBloomParam);
            fs.Writer.Write(BloomIntensity);
            fs.Writer.Write(BloomThreshhold);
            EditSLBinary.SaveColor(fs, BloomColor);
            fs.Writer.Write(BloomIteration);
            fs.Writer.Write(BloomBlurSpread);

            // All four weather flags are always written, matching what Load reads at version 8 or
            // later.
            EditSLBinary.SaveBool(fs, isRaining);
            EditSLBinary.SaveBool(fs, isThundering);
            EditSLBinary.SaveBool(fs, isSnowing);
            EditSLBinary.SaveBool(fs, isBigSnow);

            return true;
        }
    }

    public class UESRECameraLookAt : UEScnRegionEvent
    {
        public UESRECameraLookAt()
            : base(REGION_EVENT_TYPE.EVENT_CAMERA_LOOKAT)
        {
            // PosToLook keeps this default whenever Load reads a file older than version 7.
            LookAtSecond = 1f;
            PosToLook = new Vector3(9000000, 9000000, 9000000);
        }
        public string DynBuildToLook { get; set; }
		// STAGE 场景对象TID 
		public uint	  ObjTidToLook { get; set; }
        public float LookAtSecond { get; set; }

        public Vector3 PosToLook { get; set; }

        /// <summary>
        /// ObjTidToLook is copied along with the other look-at fields.
        /// </summary>
        public override void CloneData(UEScnRegionEvent data)
        {
            base.CloneData(data);

            UESRECameraLookAt clookat = data as UESRECameraLookAt;
            if (null != clookat)
            {
                DynBuildToLook = clookat.DynBuildToLook;
                ObjTidToLook = clookat.ObjTidToLook;
                PosToLook = clookat.PosToLook;
                LookAtSecond = clookat.LookAtSecond;
            }
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
            {
                return false;
            }

            DynBuildToLook = EditSLBinary.LoadString(fs);
            ObjTidToLook = fs.Reader.ReadUInt32();
            LookAtSecond = fs.Reader.ReadSingle();
            // The look position exists only from version 7.
            if (version >= 7u)
            {
                PosToLook = EditSLBinary.LoadVector3(fs);
            }

            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
            {
                return false;
            }

            EditSLBinary.SaveString(fs, DynBuildToLook);
            fs.Writer.Write(ObjTidToLook);
            fs.Writer.Write(LookAtSecond);
            EditSLBinary.SaveVector3(fs, PosToLook);

            return true;
        }
    }

    public class UESRECameraAnimation : UEScnRegionEvent
    {
        public UESRECameraAnimation()
            : base(REGION_EVENT_TYPE.EVENT_CAMERA_ANIMATION)
        {
            // The list is created once and reused: Load and CloneData clear and refill it instead
            // of replacing it.
            LstAnimation = new System.Collections.Generic.List<string>();
        }

        public System.Collections.Generic.List<string> LstAnimation { get; set; }
        public int RelateObjID { get; set; }

        public bool HideElsePlayer { get; set; }

        public override void CloneData(UEScnRegionEvent data)
        {
            base.CloneData(data);

            UESRECameraAnimation cameraani = data as UESRECameraAnimation;
            if (null != cameraani)
            {
                LstAnimation.Clear();

                for (int i = 0; i < cameraani.LstAnimation.Count; i++)
                {
                    // string.Copy gives each name its own string instance rather than sharing the
                    // source's.
                    LstAnimation.Add(string.Copy(cameraani.LstAnimation[i]));
                }

                RelateObjID = cameraani.RelateObjID;
                HideElsePlayer = cameraani.HideElsePlayer;
            }
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
            {
                return false;
            }

            // A count prefix gives the number of names that follow; a count of zero or less leaves
            // the list empty.
            int count = fs.Reader.ReadInt32();
            LstAnimation.Clear();

            for (int i = 0; i < count; i++)
            {
                LstAnimation.Add(EditSLBinary.LoadString(fs));
            }

            RelateObjID = fs.Reader.ReadInt32();
            // HideElsePlayer exists from version 6; older files leave it false.
            if (version >= 6u)
            {
                HideElsePlayer = EditSLBinary.LoadBool(fs);
            }
            
            return true;
        }


        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
            {
                return false;
            }

            // The count is written first so Load knows how many names to read.
            int count = LstAnimation.Count;
            fs.Writer.Write(count);
            for (int i = 0; i < count; i++)
            {
                EditSLBinary.SaveString(fs, LstAnimation[i]);
            }

            fs.Writer.Write(RelateObjID);
            EditSLBinary.SaveBool(fs, HideElsePlayer);

            return true;
        }
    }

    public class UESREDynamicBuildingEvent : UEScnRegionEvent
    {
        public UESREDynamicBuildingEvent()
            : base(REGION_EVENT_TYPE.EVENT_DYNBUILDING_ELEMENT)
        {
        }

        public DYNAMIC_BUILDING_EVENT_TYPE DynEventType { get; set; }
        public string DynBuildingName { get; set; }

        public string AnimationName { get; set; }

        public DissolveType DissolveType { get; set; }

        //flash light color for dissolve
        public Color DissolveColor { get; set; }

        //dissolve finish time
        public float DissolveTime { get; set; }

        //dissolve texture path name
        //only used when effect is move and rotate texture
        public string DissolveTexPathName { get; set; }

        //the seconds of fade in/out effects time
        public float FadeTime { get; set; }

        //is fade in or out effect
        public bool IsFadeIn { get; set; }

        public override void CloneData(UEScnRegionEvent data)
        {
            UESREDynamicBuildingEvent dynbevt = data as UESREDynamicBuildingEvent;
            if (null != dynbevt)
            {
                DynEventType = dynbevt.DynEventType;
                DynBuildingName = dynbevt.DynBuildingName;
                AnimationName = dynbevt.AnimationName;
                DissolveType = dynbevt.DissolveType;
                DissolveColor = dynbevt.DissolveColor;
                DissolveTexPathName = dynbevt.DissolveTexPathName;
                DissolveTime = dynbevt.DissolveTime;
                FadeTime = dynbevt.FadeTime;
                IsFadeIn = dynbevt.IsFadeIn;
            }
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
            {
                return false;
            }

            // Enums are stored as unsigned 32-bit values and cast through int, matching the casts
            // in Save.
            DynEventType = (DYNAMIC_BUILDING_EVENT_TYPE)(int)fs.Reader.ReadUInt32();
            DynBuildingName = EditSLBinary.LoadString(fs);
            AnimationName = EditSLBinary.LoadString(fs);
            DissolveType = (DissolveType)(int)fs.Reader.ReadUInt32();
            DissolveColor = EditSLBinary.LoadColor(fs);
            DissolveTexPathName = EditSLBinary.LoadString(fs);
            DissolveTime = fs.Reader.ReadSingle();

            // Fade fields exist from version 3; older files leave FadeTime at 0 and IsFadeIn
            // false.
            if (version >= 3u)
            {
                FadeTime = fs.Reader.ReadSingle();
                IsFadeIn = EditSLBinary.LoadBool(fs);
            }

            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
            {
                return false;
            }

            // The fade fields are always written, matching the version 3 and later layout Load
            // expects.
            fs.Writer.Write((uint)(int)DynEventType);
            EditSLBinary.SaveString(fs, DynBuildingName);
            EditSLBinary.SaveString(fs, AnimationName);
            fs.Writer.Write((uint)(int)DissolveType);
            EditSLBinary.SaveColor(fs, DissolveColor);
            EditSLBinary.SaveString(fs, DissolveTexPathName);
            fs.Writer.Write(DissolveTime);

            fs.Writer.Write(FadeTime);
            EditSLBinary.SaveBool(fs, IsFadeIn);

            return true;
        }
    }

    /// <summary>
    /// Stores a buff skill id as an unsigned 32-bit value, followed by its level as a signed one.
    /// </summary>
    public class UESREPlayerTriggerBuff : UEScnRegionEvent
    {
        public UESREPlayerTriggerBuff()
            : base(REGION_EVENT_TYPE.EVENT_TRIGGER_BUFF)
        {
        }
        public uint BuffSkillID { get; set; }
        public int BuffSkillLvl { get; set; }

        public override void CloneData(UEScnRegionEvent data)
        {
            UESREPlayerTriggerBuff buffevent = data as UESREPlayerTriggerBuff;
            if (null != buffevent)
            {
                BuffSkillID = buffevent.BuffSkillID;
                BuffSkillLvl = buffevent.BuffSkillLvl;
            }
        }
        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
            {
                return false;
            }

            BuffSkillID = fs.Reader.ReadUInt32();
            BuffSkillLvl = fs.Reader.ReadInt32();

            return true;
        }
        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
            {
                return false;
            }

            fs.Writer.Write(BuffSkillID);
            fs.Writer.Write(BuffSkillLvl);

            return true;
        }
    }

    public class UESREActiveController : UEScnRegionEvent
    {
        public UESREActiveController()
            : base(REGION_EVENT_TYPE.EVENT_ACTIVE_CONTROLLER)
        {

        }

        /// <summary>
        /// Stored as one unsigned 32-bit value after the header.
        /// </summary>
        public uint ControllerID { get; set; }

        public override void CloneData(UEScnRegionEvent data)
        {
            UESREActiveController controllerdata = data as UESREActiveController;
            if (null != controllerdata)
            {
                ControllerID = controllerdata.ControllerID;
            }
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
            {
                return false;
            }

            ControllerID = fs.Reader.ReadUInt32();

            return true;
        }
        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
            {
                return false;
            }

            fs.Writer.Write(ControllerID);

            return true;
        }
    }

    /// <summary>
    /// Stores the transition time, the default-music flag and the track name, in that order.
    /// </summary>
    public class UESREPlayBackMusic : UEScnRegionEvent
    {
        public UESREPlayBackMusic()
            : base(REGION_EVENT_TYPE.EVENT_PLAY_BACKMUSIC)
        {

        }

        //change to music, trans time
        public float TransSecond { get; set; }

        //change to default music
        public bool ChangeToDefault { get; set; }

        public string BackMusicName { get; set; }

        public override void CloneData(UEScnRegionEvent data)
        {
            UESREPlayBackMusic music = data as UESREPlayBackMusic;
            if (null != music)
            {
                TransSecond = music.TransSecond;
                ChangeToDefault = music.ChangeToDefault;
                BackMusicName = music.BackMusicName;
            }
        }


        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
            {
                return false;
            }

            TransSecond = fs.Reader.ReadSingle();
            ChangeToDefault = EditSLBinary.LoadBool(fs);
            BackMusicName = EditSLBinary.LoadString(fs);

            return true;
        }
        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
            {
                return false;
            }

            fs.Writer.Write(TransSecond);
            EditSLBinary.SaveBool(fs, ChangeToDefault);
            EditSLBinary.SaveString(fs, BackMusicName);

            return true;
        }
    }

    /// <summary>
    /// Has no fields beyond the header, so it loads and saves only the id and trigger type, and
    /// cloning copies nothing.
    /// </summary>
    public class UESRETask : UEScnRegionEvent
    {
        public UESRETask()
            : base(REGION_EVENT_TYPE.EVENT_TASK)
        {
        }
    }

    public class UESREExclusiveNpc : UEScnRegionEvent
    {
        public UESREExclusiveNpc()
            : base(REGION_EVENT_TYPE.EVENT_EXCLUSIVE_NPC)
        {
        }

        public string NpcKeys { get; set; }

        public override void CloneData(UEScnRegionEvent data)
        {
            UESREExclusiveNpc exclusivenpc = data as UESREExclusiveNpc;

            if (null != exclusivenpc)
            {
                NpcKeys = exclusivenpc.NpcKeys;
            }
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
            {
                return false;
            }

            // Key parsing is handed to UEScnNpcArea together with the file version, and Save
            // writes through its matching saver.
            NpcKeys = UEScnNpcArea.LoadStringIDs(fs, version);

            return true;
        }
        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
            {
                return false;
            }

            UEScnNpcArea.SaveStringIDs(fs, NpcKeys);

            return true;
        }
    }

}
