/*
 * Runs one sound channel. Each clip it starts gets its own AudioSource on a GameObject that
 * survives scene loads. The clip is stored in mChannelMap in the LOADING_CLIP state, and an asset
 * request is made whose callback starts playback once the AudioClip arrives. Music loops and is
 * keyed by the hash of its name, so there is one entry per track; one-shot sounds are keyed by the
 * clip object's hash, so the same sound can overlap itself. Update must run each frame to tick
 * clips and drop FINISHED ones, and volume, mute and suppression calls go to every stored clip.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BelraVex
{
	public class UEAudio
	{
		protected UnityEngine.GameObject mSoundObject;
		protected UE_SOUND_TYPE mType;
		/// <summary>
		/// Music keys are name hashes and sound keys are clip hashes; StopMusic and
		/// OnLoadSoundInLoop rely on the first, StopSound on the second.
		/// </summary>
		protected Dictionary<int,UEAudioClip> mChannelMap = new Dictionary<int, UEAudioClip>();
		/// <summary>
		/// Reused by Update to hold the keys of finished clips.
		/// </summary>
		protected List<int> mRemoveList = new List<int>();
		protected float mVolumeScale = 1.0f;
		
		protected UEAudioMan mParent;
		/// <summary>
		/// Track most recently started by PlayMusicInFade, which the next fade call fades out;
		/// PlayMusic does not update it.
		/// </summary>
		protected string mLastSound = string.Empty;
		public UEAudio (UE_SOUND_TYPE type, string audioname, UEAudioMan parent)
		{
			mParent = parent;
			mType = type;
			mSoundObject = UEGameObjectUtil.NewGameObject(audioname);
				
			// Keeps the channel object and its AudioSources across scene loads.
			UnityEngine.GameObject.DontDestroyOnLoad(mSoundObject);
		}
		public float VolumeScale
		{
			get	{ return mVolumeScale;	}
			set	{ mVolumeScale = value;	}
		}
		
		public UE_SOUND_TYPE SoundType
		{
			get { return mType;	}
		}

		/// <summary>
		/// A track already PLAYING is returned unchanged and its fade settings are ignored; a track
		/// in any other state is stopped and rebuilt. Example: with the previous track playing,
		/// fadeout 2 starts a 2-second fade of that track from its current VolumeScale to 0, while
		/// fadeout 0 marks it FINISHED so the next Update stops and removes it.
		/// </summary>
		public UEAudioParam PlayMusicInFade(string musicname,float fadein, float fadeout)
		{
			UEAudioClip clip = GetMusicInMap(musicname);
			if (clip != null) {
				if (clip.PlayType == AUDIO_PLAY_TYPE.PLAYING) {
					return clip.Param;
				}
				else
				{
					clip.Stop();
					mChannelMap.Remove(musicname.GetHashCode());
				}
			}

			// A last track still loading or waiting for its fade-in is marked FINISHED so Update
			// drops it. Only a clip in PLAYING is faded out; one already fading is left alone.
			UEAudioClip pendingClip = GetMusicInMap(mLastSound);
			if(pendingClip != null && (pendingClip.PlayType == AUDIO_PLAY_TYPE.LOADING_CLIP || pendingClip.PlayType == AUDIO_PLAY_TYPE.BEFORE_FADEIN))
			{
				pendingClip.PlayType = AUDIO_PLAY_TYPE.FINISHED;
			}
			UEAudioClip lastClip = GetClipInMap(mLastSound);
			if(lastClip != null)
			{
				lastClip.PlayType = AUDIO_PLAY_TYPE.FADEINGOUT;
				if(fadeout > 0.0f)
				{
					// Any suppression fade on the clip is stopped before the fade-out begins.
					if(lastClip.Surrpress)
					{
						lastClip.StopFade();
					}
					lastClip.BeginFade(fadeout,lastClip.Param.VolumeScale,0.0f);
				}
				else
				{
					lastClip.PlayType = AUDIO_PLAY_TYPE.FINISHED;
				}
			}
			clip = PlayMusicImpl(musicname);
			if(clip == null) return null;
			mLastSound = musicname;
			// BEFORE_FADEIN keeps the clip findable as a waiting clip, and the param is set up for
			// a fade from 0 to 1 over fadein seconds.
			clip.PlayType = AUDIO_PLAY_TYPE.BEFORE_FADEIN;
			clip.Param.FadeTime = fadein;
			clip.Param.FadeBeginVolum = 0.0f;
			clip.Param.FadeEndVolum = 1.0f;
			// The load callback finds the clip again by the name hash, so this name must match the
			// key added in PlayMusicImpl.
			BelraVexRoot.ResMgrImp.GetAsset(musicname,OnLoadSoundInLoop,LOADPRIORITY.NORMAL,ASSET_STAY_TYPE.USE_LIFE);
			return clip.Param;
		}
		
		public UEAudioParam PlayMusic(string musicname)
		{
			UEAudioClip clip = GetMusicInMap(musicname);
			if (clip != null) {
				if (clip.PlayType == AUDIO_PLAY_TYPE.PLAYING) {
					return clip.Param;
				}
				else
				{
					clip.Stop();
					mChannelMap.Remove(musicname.GetHashCode());
				}
			}

			clip = PlayMusicImpl(musicname);
			if(clip == null) return null;
			BelraVexRoot.ResMgrImp.GetAsset(musicname,OnLoadSoundInLoop,LOADPRIORITY.NORMAL,ASSET_STAY_TYPE.USE_LIFE);
			return clip.Param;
		}

		public UEAudioClip PlaySound(string audioname,Vector3 pos)
		{
			// Returns null without touching the map when the channel has been destroyed or no name
			// is given.
			if(null == mSoundObject || string.IsNullOrEmpty(audioname))
			{
				return null;
			}
			return PlaySoundImpl(audioname,pos);
		}

		public void StopMusic(string audioname)
		{
			if(string.IsNullOrEmpty(audioname)) return;
			UEAudioClip clip = null;
			if (mChannelMap.TryGetValue(audioname.GetHashCode(), out clip)) {
				clip.Stop();
			}
			// Runs even when no clip was found; Dictionary.Remove on a missing key does nothing.
			mChannelMap.Remove(audioname.GetHashCode());
		}

		public void StopSound(string soundname)
		{
			if(string.IsNullOrEmpty(soundname)) return;
			// Only a clip currently PLAYING is found, so a sound still loading is not stopped
			// here; with several playing copies, the first one enumerated is stopped.
			UEAudioClip clip = GetClipInMap(soundname);
			if(clip != null)
			{
				clip.Stop();
				// Sound entries are keyed by the clip object's hash, matching PlaySoundImpl.
				mChannelMap.Remove(clip.GetHashCode());
			}
		}
		public void StopAllSound()
		{
			foreach(KeyValuePair<int,UEAudioClip> kv in mChannelMap)
			{
				kv.Value.Stop();
			}
			mChannelMap.Clear();
		}

		internal void UnityMute(bool mute)
		{
			foreach(KeyValuePair<int,UEAudioClip> kv in mChannelMap)
			{
				kv.Value.UnityMute(mute);
			}
		}

		internal void BeginSurrpress(float time)
		{
			foreach(KeyValuePair<int,UEAudioClip> kv in mChannelMap)
			{
				UEAudioClip clip = kv.Value;
				clip.BeginSurrpress(time);
			}
		}
		
		internal void EndSurrpress(float time)
		{
			foreach(KeyValuePair<int,UEAudioClip> kv in mChannelMap)
			{
				UEAudioClip clip = kv.Value;
				clip.EndSurrpress(time);
			}
		}

		/// <summary>
		/// Lets the manager see whether quest audio is still playing so it can lift suppression.
		/// </summary>
		internal bool HasClipInPlay()
		{
			foreach(KeyValuePair<int,UEAudioClip> kv in mChannelMap)
			{
				UEAudioClip clip = kv.Value;
				if(clip.PlayType == AUDIO_PLAY_TYPE.PLAYING)
				{
					return true;
				}
			}
			return false;
		}

		protected UEAudioClip GetMusicInMap(string name)
		{
			foreach(KeyValuePair<int,UEAudioClip> kv in mChannelMap)
			{
				UEAudioClip clip = kv.Value;
				if(clip.ClipName == name)
				{
					return clip;
				}
			}
			return null;
		}

		/// <summary>
		/// Unlike GetMusicInMap, this skips clips that are loading, waiting for a fade-in or
		/// finished.
		/// </summary>
		protected UEAudioClip GetClipInMap(string name)
		{
			foreach(KeyValuePair<int,UEAudioClip> kv in mChannelMap)
			{
				UEAudioClip clip = kv.Value;
				if(clip.ClipName == name && clip.PlayType == AUDIO_PLAY_TYPE.PLAYING)
				{
					return clip;
				}
			}
			return null;
		}

		/// <summary>
		/// The new scale is kept for clips created later and is written into VolumeScaleOuter of
		/// every existing clip, even when it is unchanged.
		/// </summary>
		public void SetVolumeScale(float scale)
		{
            if (mVolumeScale != scale)
			{
                mVolumeScale = scale;
            }
			foreach(KeyValuePair<int,UEAudioClip> kv in mChannelMap)
			{
				kv.Value.Param.VolumeScaleOuter = mVolumeScale;
			}
		}

		public virtual void Destroy()
		{
			ClearChannel();
			if(null != mSoundObject)
			{
				UEGameObjectUtil.Destroy(mSoundObject, false);
				mSoundObject = null;
			}
		}

		/// <summary>
		/// Finished clips are stopped inside the loop but removed only after it, because removing
		/// from mChannelMap during foreach would throw.
		/// </summary>
		public void Update()
		{
			mRemoveList.Clear();
			foreach(KeyValuePair<int,UEAudioClip> kv in mChannelMap)
			{
				UEAudioClip clip = kv.Value;
				clip.Update();
				if(clip.PlayType == AUDIO_PLAY_TYPE.FINISHED)
				{
					clip.Stop();
					mRemoveList.Add(kv.Key);
				}
			}
			if(mRemoveList.Count == 0)  return;
			for(int i = 0;i < mRemoveList.Count;++i)
			{
				mChannelMap.Remove(mRemoveList[i]);
			}
		}

		protected void ClearChannel()
		{
			foreach(KeyValuePair<int,UEAudioClip> kv in mChannelMap)
			{
				UEAudioClip clip = kv.Value;
				clip.Stop();
			}
			mChannelMap.Clear();
		}

		protected UEAudioClip PlayMusicImpl(string audioname)
		{
			// Each track gets its own AudioSource on the shared object, so a track fading out and
			// a new one can sound together.
			UnityEngine.AudioSource audioSource = mSoundObject.AddComponent<UnityEngine.AudioSource>();
			SetDefaultAudioSourceProperty(audioSource);
			UEAudioParam param = new UEAudioParam();
			param.Reset();
			param.Loop = true;
			if(mParent != null)
			{
				// IsSpeech on the manager decides whether new clips start muted.
				param.Mute = mParent.IsSpeech;
			}
			param.VolumeScaleOuter = mVolumeScale;
			UEAudioClip clip = new UEAudioClip(audioSource,audioname,param);
			clip.PlayType = AUDIO_PLAY_TYPE.LOADING_CLIP;
			// Both callers first remove any existing entry with this name, since Dictionary.Add
			// throws on a duplicate key.
			mChannelMap.Add(audioname.GetHashCode(),clip);
			return clip;
		}
		
		protected UEAudioClip PlaySoundImpl(string soundname,Vector3 pos)
		{
			UnityEngine.GameObject sourceObj = mSoundObject;
			// A zero position plays on the channel object itself; any other position gets a child
			// GameObject placed there, which the clip keeps as AudioSourceObj.
			if(pos != Vector3.zero)
			{
				sourceObj = UEGameObjectUtil.NewGameObject("sound_" + soundname);
				sourceObj.transform.parent = mSoundObject.transform;
				sourceObj.transform.position = pos;
				UnityEngine.GameObject.DontDestroyOnLoad(sourceObj);
			}
			UnityEngine.AudioSource audioSource = sourceObj.AddComponent<UnityEngine.AudioSource>();
			SetDefaultAudioSourceProperty(audioSource);
			UEAudioParam param = new UEAudioParam();
			param.Reset();
			param.Loop = false;
			if(mParent != null)
			{
				param.Mute = mParent.IsSpeech;
			}
			param.VolumeScaleOuter = mVolumeScale;
			UEAudioClip clip = new UEAudioClip(audioSource,soundname,param);
			if(pos != Vector3.zero)
			{
				clip.AudioSourceObj = sourceObj;
			}
			clip.PlayType = AUDIO_PLAY_TYPE.LOADING_CLIP;
			mChannelMap.Add(clip.GetHashCode(),clip);
			BelraVexRoot.ResMgrImp.GetAsset(soundname,OnLoadSoundInOnce,LOADPRIORITY.NORMAL,ASSET_STAY_TYPE.USE_LIFE);
			return clip;
		}

		protected void SetDefaultAudioSourceProperty(UnityEngine.AudioSource source)
		{
			source.dopplerLevel = 1.0f;
			source.playOnAwake = false;
		}
		
		/// <summary>
		/// Runs when a music asset request finishes. If the entry is gone (for example, StopMusic
		/// ran meanwhile), the asset is released at once. A failed load releases the asset and
		/// stops the clip; otherwise playback starts.
		/// </summary>
		protected void OnLoadSoundInLoop(string name, object obj)
		{
			UnityEngine.AudioClip clip = obj as UnityEngine.AudioClip;
			
			UEAudioClip ueclip = null;
			if (mChannelMap.TryGetValue(name.GetHashCode(),out ueclip))
			{
				if(clip == null)
				{
					BelraVexRoot.ResMgrImp.ReleaseAsset(name, false);
					ueclip.Stop();
				}
				else
				{
					ueclip.Play(clip,Vector3.zero);
				}
			}
			else
			{
				BelraVexRoot.ResMgrImp.ReleaseAsset(name, false);
			}
		}
		
		protected void OnLoadSoundInOnce(string name, object obj)
		{
			UnityEngine.AudioClip clip = obj as UnityEngine.AudioClip;

			// Takes the first entry with this name still in LOADING_CLIP or BEFORE_FADEIN; if none
			// is waiting, the loaded asset is released.
			UEAudioClip ueclip = GetNoPlayClip(name);
			
			if (ueclip != null)
			{
				if (null == clip)
				{
					BelraVexRoot.ResMgrImp.ReleaseAsset(name, false);
					ueclip.Stop();
				}
				else
				{
					// A quest sound that is starting ducks the other channels through the manager
					// before it plays.
					if(mType == UE_SOUND_TYPE.SOUND_QUEST && mParent != null)
					{
						mParent.BeginSurrpress();
					}
					ueclip.Play(clip,Vector3.zero);
					if(mType == UE_SOUND_TYPE.SOUND_ACTION || mType == UE_SOUND_TYPE.SOUND_UI)
					{
						// Action and UI sounds that start while suppression is active begin at a
						// quarter volume and are flagged as suppressed.
						if(mParent != null && mParent.Surrpress)
						{
							ueclip.Surrpress = true;
							ueclip.Param.VolumeScale = 0.25f;
						}
					}
				}
			}
			else
			{
				BelraVexRoot.ResMgrImp.ReleaseAsset(name, false);
			}
		}

		protected UEAudioClip GetNoPlayClip(string name)
		{
			foreach(KeyValuePair<int,UEAudioClip> kv in mChannelMap)
			{
				UEAudioClip clip = kv.Value;
				if(clip.ClipName == name)
				{
					if(clip.PlayType == AUDIO_PLAY_TYPE.LOADING_CLIP || clip.PlayType == AUDIO_PLAY_TYPE.BEFORE_FADEIN)
					{
						return clip;
					}
				}
			}
			return null;
		}
	}
}
