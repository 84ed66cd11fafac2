/*
 * Stores the sound settings attached to an attack effect. They are edited through editor
 * attributes and stored with Save and Load. PlaySound sends looping sounds through PlayMusic and
 * other sounds through PlaySoundByType as action sounds at the entity's position. It then copies
 * volume, pitch and the 3D flag onto the returned UEAudioParam. StopSound stops only looping
 * sounds, which are the ones started through PlayMusic.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace BelraVex
{
    [UEDisplayName("声音属性")]
    public class UESoundParam
    {
        public UESoundParam()
        {

        }
        [UEEditorField(UEEditorFieldTypes.NameOfObject)]
        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEDisplayName("声音片段路径")]
        public string SoundPath
        {
            get
            {
                return mSoundPath;
            }
            set
            {
                mSoundPath = value;
            }
        }

        [UEDisplayName("音量(1为正常)")]
        public float Volume
        {
            get
            {
                return mVolume;
            }
            set
            {
                mVolume = value;
            }
        }

        [UEDisplayName("声音加速和缓慢(1为正常速度)")]
        public float Pitch
        {
            get
            {
                return mPitch;
            }
            set
            {
                mPitch = value;
            }
        }
        [UEDisplayName("声音是否循环")]
        public bool Loop
        {
            get
            {
                return mLoop;
            }
            set
            {
                mLoop = value;
            }
        }
        [UEDisplayName("声音是否3维声音")]
        public bool Is3DLevel
        {
            get
            {
                return mIs3DLevel;
            }
            set
            {
                mIs3DLevel = value;
            }
        }

        /// <summary>
        /// Starts loading the clip ahead of time, because PlaySound returns false until the asset
        /// is present.
        /// </summary>
        public void PreLoad(LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
        {
            if (!String.IsNullOrEmpty(SoundPath))
            {
                BelraVexRoot.ResMgrImp.PreloadAsset(SoundPath, null, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
            }
        }

        /// <summary>
        /// Returns false only when the clip is not loaded yet; a null entity or an empty path
        /// counts as success with nothing played. Setting Level3D, Volume and Pitch on the returned
        /// param marks it dirty, so the playing clip picks them up on its next Update.
        /// </summary>
        public bool PlaySound(UEEntity entity)
        {
            if (entity == null || String.IsNullOrEmpty(SoundPath))
            {
                return true;
            }
            //判断是否已经下载了这个Sound
            if (!BelraVexRoot.ResMgrImp.HasAsset(SoundPath))
            {
                return false;
            }

            UEAudioParam param = null;
            if (Loop)
            {
                param = BelraVexRoot.SoundMan.PlayMusic(SoundPath);
            }
            else
            {
                param = BelraVexRoot.SoundMan.PlaySoundByType(SoundPath, UE_SOUND_TYPE.SOUND_ACTION, entity.Position);
            }
            if (param != null)
            {
                param.Level3D = Is3DLevel ? 1 : 0;
                param.Volume = Volume;
                param.Pitch = Pitch;
            }
            return true;
        }

        /// <summary>
        /// Non-looping sounds are left to end by themselves.
        /// </summary>
        public void StopSound()
        {
            if (Loop)
            {
                BelraVexRoot.SoundMan.StopMusic(SoundPath);
            }
        }

        private bool mLoop = false;

        private string mSoundPath = String.Empty;
        private float mVolume = 1.0f;
        private float mPitch = 1.0f;
        private bool mIs3DLevel = true;

        /// <summary>
        /// True when the whole string is one or more characters in the range U+4E00 to U+9FA5; an
        /// empty string gives false.
        /// </summary>
        public bool IsChinese(string CString)
        {
            return Regex.IsMatch(CString, @"^[\u4e00-\u9fa5]+$");
        }

        /// <summary>
        /// Copies all five settings; returns false for null and leaves this instance unchanged.
        /// </summary>
        internal bool CloneData(UESoundParam audio)
        {
            if (audio == null)
            {
                return false;
            }
            SoundPath = audio.SoundPath;
            Loop = audio.Loop;
            Volume = audio.Volume;
            Pitch = audio.Pitch;
            Is3DLevel = audio.Is3DLevel;
            return true;
        }



        /// <summary>
        /// Write order: path, loop flag, volume, pitch, 3D flag; Load reads the fields back in this
        /// exact order.
        /// </summary>
        internal bool Save(UEBinaryFile fs)
        {
            if (fs == null)
            {
                return false;
            }
            EditSLBinary.SaveString(fs, SoundPath);
            fs.Writer.Write(Loop);
            fs.Writer.Write(Volume);
            fs.Writer.Write(Pitch);
            fs.Writer.Write(Is3DLevel);
            
            return true;
        }

        /// <summary>
        /// Reads in Save's order; a change to either method must be mirrored in the other, or every
        /// field after the change is read wrong.
        /// </summary>
        internal bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null)
            {
                return false;
            }
            SoundPath = EditSLBinary.LoadString(fs);
            Loop = fs.Reader.ReadBoolean();
            Volume = fs.Reader.ReadSingle();
            Pitch = fs.Reader.ReadSingle();
            Is3DLevel = fs.Reader.ReadBoolean();
            return true;
        }
    }
}
