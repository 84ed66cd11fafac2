/*
 * Holds the settings of a sound action (clip path, volume, pitch, looping and 3D flag) and reads
 * and writes them to a binary stream after the shared action data. Load must consume fields in
 * exactly the order Save writes them: base data, path string, volume, pitch, loop flag and 3D
 * flag.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEActionSoundCompData : UEActionData
    {
        //声音组件
        private string _SoundPath = string.Empty;   //声音名称
        public UEActionSoundCompData()
            : base(UEActionType.ActionSound)
        {
        }
        /// <summary>
        /// 声音资源
        /// </summary>
        [UEEditorField(UEEditorFieldTypes.NameOfObject), UEPropertyShow(UEPropertyShowType.ReadOnly), UEDisplayName("声音片段路径")]
        public string SoundPath
        {
            get { return _SoundPath; }
            set { _SoundPath = value; }
        }
        /// <summary>
        /// Volume and pitch default to 1 and keep that value until Load or the editor sets them.
        /// </summary>
        private float _Volume = 1f;   //声音音量
        /// <summary>
        /// 声音音量
        /// </summary>
        [UEDisplayName("音量(1为正常)")]
        public float Volume
        {
            get { return _Volume; }
            set { _Volume = value; }
        }
        private float _Pitch = 1f;     //声音加速和缓慢
        /// <summary>
        /// 声音加速和缓慢
        /// </summary>
        [UEDisplayName("声音加速和缓慢(1为正常速度)")]
        public float Pitch
        {
            get { return _Pitch; }
            set { _Pitch = value; }
        }
        private bool _Loop = false;       //是否循环
        /// <summary>
        /// 是否循环
        /// </summary>
        [UEDisplayName("是否循环")]
        public bool Loop
        {
            get { return _Loop; }
            set { _Loop = value; }
        }
        private bool _Is3DLevel = true;   //是否3维声音
        /// <summary>
        /// 是否3维声音
        /// </summary>
        [UEDisplayName("是否3维声音")]
        public bool Is3DLevel
        {
            get { return _Is3DLevel; }
            set { _Is3DLevel = value; }
        }
        /// <summary>
        /// Stops before reading anything of its own when the stream is missing or the base fields
        /// fail to load.
        /// </summary>
        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
                return false;
            if (!base.Load(fs, version))
                return false;
            SoundPath = EditSLBinary.LoadString(fs);
            // Files of version 11 store volume and pitch as 32-bit integers that are passed
            // through UEMathUtil.ConvertToFloat; every other version stores them as 32-bit floats.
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
                return false;
            if (!base.Save(fs))
                return false;
            EditSLBinary.SaveString(fs, SoundPath);
            // Always writes volume and pitch as floats, which is the layout Load reads for
            // versions other than 11.
            fs.Writer.Write(Volume);
            fs.Writer.Write(Pitch);
            fs.Writer.Write(Loop);
            fs.Writer.Write(Is3DLevel);
            return true;
        }
    }
}
