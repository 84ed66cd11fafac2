/*
 * Owns four UEAudio channels (background, quest, UI and action) and routes play, stop and volume
 * calls to the right one. Volumes are kept per sound type in _VolumeMap and pushed into the
 * matching channel; the UI volume is also mirrored into NGUITools.soundVolume. Quest sounds duck
 * the background, UI and action channels through BeginSurrpress, and Update lifts this once the
 * quest channel has nothing playing. Update must be driven each frame so clips advance and are
 * cleaned up.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    public class UEAudioMan
    {
        public const float DefaultVolumeScale = 1.0f;
        /// <summary>
        /// Fade time in seconds handed to each ducked channel when suppression starts or ends.
        /// </summary>
        public const float SURRPRESSTIME = 0.5f;
        public const float SURRPRESSVOLUME = 0.25f;

        private UEAudio mBackGroundSound;
        private UEAudio mQuestSound;
        private UEAudio mUISound;
        private UEAudio mActionSound;
        private bool mSurrpress = false;
        private bool mMuted = false;
        /// <summary>
        /// Holds the same four channels in creation order; Update, Destroy, UnityMute and
        /// SetChannelScale iterate this list.
        /// </summary>
        private List<UEAudio> mSoundList = new List<UEAudio>();
		
		private Dictionary<UE_SOUND_TYPE,float> _VolumeMap = new Dictionary<UE_SOUND_TYPE, float>();
		
		/// <summary>
		/// Copied into each new clip's Mute flag, so it affects sounds started after it changes;
		/// UnityMute also pushes it to existing clips.
		/// </summary>
		public bool IsSpeech { get; set; }

        public bool Surrpress
        {
            get	{ return mSurrpress; }
        }

        public UEAudioMan()
        {
            mBackGroundSound = new UEAudio(UE_SOUND_TYPE.SOUND_BACKGROUND, "BackGroundSound",this);
            mSoundList.Add(mBackGroundSound);

            mQuestSound = new UEAudio(UE_SOUND_TYPE.SOUND_QUEST, "QuestSound", this);
            mSoundList.Add(mQuestSound);

            mUISound = new UEAudio(UE_SOUND_TYPE.SOUND_UI, "UISound",this);
            mSoundList.Add(mUISound);

            mActionSound = new UEAudio(UE_SOUND_TYPE.SOUND_ACTION, "ActionSound",this);
            mSoundList.Add(mActionSound);
            // Starting volumes: music at half, every other sound type at full.
            SetMusicVolume(0.5f);
            SetSoundVolume(1);
        }

        public void UnityMute(bool mute)
        {
            IsSpeech = mute;
            for (int i = 0; i < mSoundList.Count; ++i)
            {
                mSoundList[i].UnityMute(mute);
            }
        }

        /// <summary>
        /// Muting zeroes the global AudioListener volume and the NGUI sound volume. The UI volume
        /// is saved only on the first mute, so calling Mute(true) twice does not overwrite the
        /// saved value with 0; unmuting restores it. Example: with UI at 0.8, Mute(true),
        /// Mute(true), Mute(false) brings NGUI back to 0.8.
        /// </summary>
        public void Mute(bool bmute)
        {
            if(bmute)
            {
                AudioListener.volume = 0.0f;
                float volume = NGUITools.soundVolume;
                if (!mMuted) SetSaveScaleVolume(UE_SOUND_TYPE.SOUND_UI,volume);
                mMuted = true;
                NGUITools.soundVolume = 0.0f;
            }
            else
            {
                AudioListener.volume = 1.0f;
                mMuted = false;
                NGUITools.soundVolume = GetSaveVolume(UE_SOUND_TYPE.SOUND_UI);
            }
        }

        public void SetMusicVolume(float volume)
        {
            // Out-of-range values are ignored, not clamped: 1.2 leaves the music volume as it was.
            if (volume < 0.0f || volume > 1.0f) return;
            SetScaleVolume(UE_SOUND_TYPE.SOUND_BACKGROUND,volume);
        }

        public void SetSoundVolume(float volume)
        {
            if (volume < 0.0f || volume > 1.0f) return;
            // One value drives the action, UI and quest channels together.
            SetScaleVolume(UE_SOUND_TYPE.SOUND_ACTION, volume);
            SetScaleVolume(UE_SOUND_TYPE.SOUND_UI, volume);
            SetScaleVolume(UE_SOUND_TYPE.SOUND_QUEST, volume);
        }
        public void PlayBackGroundSound(string musicname ,float fadein,float fadeout)
		{
			PlayMusicInFade(musicname,fadein,fadeout);
		}
		
		public UEAudioParam PlayMusicInFade(string musicname,float fadein ,float fadeout)
		{
			return mBackGroundSound.PlayMusicInFade(musicname,fadein,fadeout);
		}
		
		public UEAudioParam PlayMusic(string musicname)
		{
			return mBackGroundSound.PlayMusic(musicname);
		}
        public void StopMusic(string musicname)
        {
            mBackGroundSound.StopMusic(musicname);
        }

        public void StopAllMusic()
        {
            mBackGroundSound.StopAllSound();
        }

        public UEAudioParam PlayUISound(string soundname)
        {
            return PlaySoundByType(soundname, UE_SOUND_TYPE.SOUND_UI,Vector3.zero);
        }

        /// <summary>
        /// Only action, quest and UI map to a channel; any other type, background included, yields
        /// null, as does a null clip from the channel.
        /// </summary>
        public UEAudioParam PlaySoundByType(string soundname, UE_SOUND_TYPE type,Vector3 pos)
        {
            UEAudio sound = null;
            switch (type)
            {
                case UE_SOUND_TYPE.SOUND_ACTION:
                    sound = mActionSound;
                    break;
                case UE_SOUND_TYPE.SOUND_QUEST:
                    sound = mQuestSound;
                    break;
                case UE_SOUND_TYPE.SOUND_UI:
                    sound = mUISound;
                    break;
                default:
                    break;
            }
            if (sound == null)
            {
                return null;
            }
            UEAudioClip clip = sound.PlaySound(soundname,pos);
            if (clip == null)
            {
                return null;
            }
            return clip.Param;
        }
        public void StopSound(string soundname, UE_SOUND_TYPE type)
        {
            UEAudio sound = null;
            switch (type)
            {
                case UE_SOUND_TYPE.SOUND_ACTION:
                    sound = mActionSound;
                    break;
                case UE_SOUND_TYPE.SOUND_QUEST:
                    sound = mQuestSound;
                    break;
                case UE_SOUND_TYPE.SOUND_UI:
                    sound = mUISound;
                    break;
                default:
                    break;
            }
            if (sound == null)
            {
                return;
            }

            sound.StopSound(soundname);
        }
        /// <summary>
        /// Repeated calls do nothing while suppression is already on, and the quest channel itself
        /// is not ducked.
        /// </summary>
        internal void BeginSurrpress()
        {
            if(mSurrpress) return;
            mSurrpress = true;
            mBackGroundSound.BeginSurrpress(SURRPRESSTIME);
            mUISound.BeginSurrpress(SURRPRESSTIME);
            mActionSound.BeginSurrpress(SURRPRESSTIME);
        }
        internal void EndSurrpress()
        {
            if(!mSurrpress) return;
            mSurrpress = false;
            mBackGroundSound.EndSurrpress(SURRPRESSTIME);
            mUISound.EndSurrpress(SURRPRESSTIME);
            mActionSound.EndSurrpress(SURRPRESSTIME);
        }
        /// <summary>
        /// mSurrpress is cleared here, so a later Update stops at that check before reaching the
        /// nulled quest channel.
        /// </summary>
        internal void Destroy()
        {
            mSurrpress = false;
            for (int i = 0; i < mSoundList.Count; ++i)
            {
                mSoundList[i].Destroy();
            }
            mSoundList.Clear();
			_VolumeMap.Clear();
            mActionSound = null;
            mUISound = null;
            mQuestSound = null;
            mBackGroundSound = null;
        }

		protected void SetScaleVolume(UE_SOUND_TYPE type, float volume)
		{
			SetSaveScaleVolume(type,volume);
			if(type == UE_SOUND_TYPE.SOUND_UI)
			{
				NGUITools.soundVolume = volume;
			}
			SetChannelScale(type,volume);
		}
		
		/// <summary>
		/// Returns 0 for a type never set.
		/// </summary>
		protected float GetScaleVolume(UE_SOUND_TYPE type)
		{
			if(_VolumeMap.ContainsKey(type))
			{
				return _VolumeMap[type];
			}
			return 0;
		}
		
		/// <summary>
		/// Stores the value without touching channels; Mute uses it to remember the UI volume.
		/// </summary>
		protected void SetSaveScaleVolume(UE_SOUND_TYPE type,float volume)
		{
			if(_VolumeMap.ContainsKey(type))
			{
				_VolumeMap[type] = volume;
			}else
			{
				_VolumeMap.Add(type,volume);
			}
		}
		
		protected float GetSaveVolume(UE_SOUND_TYPE type)
        {
            float volume = 0;
            _VolumeMap.TryGetValue(type, out volume);
            return volume;
        }

        /// <summary>
        /// Clips are ticked before the check, so suppression ends on the same frame the last quest
        /// clip leaves PLAYING.
        /// </summary>
        internal void Update()
        {
            for (int i = 0; i < mSoundList.Count;++i )
            {
                mSoundList[i].Update();
            }

            if (mSurrpress && !mQuestSound.HasClipInPlay())
            {
                EndSurrpress();
            }
        }

		/// <summary>
		/// Matches by SoundType, so each channel only gets the scale for its own type.
		/// </summary>
		private void SetChannelScale(UE_SOUND_TYPE type,float scale)
		{
			for(int i = 0; i < mSoundList.Count;++i)
			{
				if(mSoundList[i].SoundType == type)
				{
					mSoundList[i].SetVolumeScale(scale);
				}
			}
		}
    }
}
