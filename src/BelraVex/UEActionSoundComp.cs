/*
 * Plays a sound clip when the action bar triggers the component. Looping clips go through the
 * music channel and are stopped again on teardown; one-shot clips play at the entity's position as
 * action sounds. Volume, pitch and 3D level are applied to the returned audio parameter. The five
 * fields are copied, loaded and saved in a fixed order.
 */
namespace BelraVex {
    [UEActionTypeName(UEActionType.ActionSound)]
    [UEDisplayName("声音")]
    public class UEActionSoundComp : UEActionComponent {

        public UEActionSoundComp()
            : base(
        UEActionType.ActionSound) {
        }
        private string _SoundPath = string.Empty;
        [UEEditorField(UEEditorFieldTypes.NameOfObject)]
        [UEDisplayName("声音片段路径")]
        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        public string SoundPath {
            get { return _SoundPath; }
            set { _SoundPath = value; }
        }
        private float _Volume = 1.0f;
        [UEDisplayName("音量(1为正常)")]
        public float Volume {
            get { return _Volume; }
            set { _Volume = value; }
        }
        private float _Pitch= 1.0f;
        [UEDisplayName("声音加速和缓慢(1为正常速度)")]
        public float Pitch {
            get { return _Pitch; }
            set { _Pitch = value; }
        }

        private bool _Loop = false;
        [UEDisplayName("是否循环")]
        public bool Loop {
            get { return _Loop; }
            set { _Loop = value; }
        }

        private bool _Is3DLevel = true;
        [UEDisplayName("是否3维声音")]
        public bool Is3DLevel {
            get { return _Is3DLevel; }
            set { _Is3DLevel = value; }
        }

        /// <summary>
        /// Returns false without disabling itself when the entity is not an actor entity. Otherwise
        /// it plays the sound once and sets Enable to false.
        /// </summary>
        internal override bool BeginAction() {
            if (!base.BeginAction()) {
                return false;
            }
            var ent = Entity as UEActorEntity;
            if (ent == null) {
                return false;
            }
            UEAudioParam audioparam = null;
            // Looping sounds use PlayMusic, which takes no position. One-shot sounds are placed at
            // the entity's position at trigger time.
            if (Loop) {
                audioparam = BelraVexRoot.SoundMan.PlayMusic(SoundPath);
            }
            else {
                audioparam = BelraVexRoot.SoundMan.PlaySoundByType(SoundPath, UE_SOUND_TYPE.SOUND_ACTION, Entity.Position);
            }
            if (audioparam != null) {
                audioparam.Volume = Volume;
                audioparam.Pitch = Pitch;
                // Level3D is 1 for 3D sound and 0 for flat sound.
                audioparam.Level3D = _Is3DLevel ? 1 : 0;
            }

            Enable = false;
            return true;
        }

        internal override void OnDestroy() {
            base.OnDestroy();
            // Only looping sounds are stopped here, and only while the sound manager exists;
            // one-shot sounds are left to finish.
            if (Loop && BelraVexRoot.SoundMan != null) {
                BelraVexRoot.SoundMan.StopMusic(SoundPath);
            }
        }

        internal override void PreLoad(LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE) {
            base.PreLoad(priority, staytype);
            if (!string.IsNullOrEmpty(SoundPath)) {
                // The preload uses a fixed NORMAL priority and USE_LIFE stay type, not the
                // arguments passed in, and is skipped when no path is set.
                BelraVexRoot.ResMgrImp.PreloadAsset(SoundPath, null, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
            }
        }

        internal override bool CloneData(UEActionComponent clone) {
            if (!base.CloneData(clone)) {
                return false;
            }

            SoundPath = (clone as UEActionSoundComp).SoundPath;
            Volume = (clone as UEActionSoundComp).Volume;
            Pitch = (clone as UEActionSoundComp).Pitch;
            Loop = (clone as UEActionSoundComp).Loop;
            Is3DLevel = (clone as UEActionSoundComp).Is3DLevel;
            return true;
        }

        public override bool Load(UEBinaryFile fs, uint version) {
            if (fs == null || fs.Reader == null) {
                return false;
            }

            if (!base.Load(fs, version)) {
                return false;
            }
            SoundPath = EditSLBinary.LoadString(fs);
            // Version 11 data stores volume and pitch as 32-bit integers, converted with
            // ConvertToFloat. Every other version stores them as raw singles, which is also what
            // Save writes.
            if (version == 11)
            {
                Volume = UEMathUtil.ConvertToFloat(fs.Reader.ReadInt32());
                Pitch = UEMathUtil.ConvertToFloat(fs.Reader.ReadInt32());
            }
            else
            {
                Volume = fs.Reader.ReadSingle();
                Pitch = fs.Reader.ReadSingle();
            }

            Loop = fs.Reader.ReadBoolean();
            Is3DLevel = fs.Reader.ReadBoolean();
            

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

            EditSLBinary.SaveString(fs, SoundPath);

            fs.Writer.Write(Volume);
            fs.Writer.Write(Pitch);
            fs.Writer.Write(Loop);
            fs.Writer.Write(Is3DLevel);
            return true;
        }
    }
}
