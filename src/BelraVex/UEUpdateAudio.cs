/*
 * Plays background update music through a lazily created singleton and one persistent GameObject
 * that gets a new AudioSource for each started track. Each track is wrapped in a UEAudioClip and
 * stored in mChannelMap under the hash code of its name, while lookups by name scan the map's
 * values. Update must be called regularly: it advances every clip, then stops and removes those
 * that have reached FINISHED, which is how a faded-out track leaves the map. SetVolumeScale pushes
 * the outer volume to every live clip, and Destroy stops everything and drops the singleton so the
 * next Get builds a fresh one.
 */
namespace BelraVex
{
	using System.Collections.Generic;
	using UnityEngine;

	public class UEUpdateAudio
	{
		private const string UPDATE_AUDIO_PATHNAME = "Update/02_(Secret)_Master";
		protected GameObject mSoundObject = null;
		/// <summary>
		/// Keyed by name.GetHashCode(). Dictionary.Add in PlayMusicImpl throws if the key already
		/// exists, so callers stop and remove any old entry for the same name before starting it
		/// again.
		/// </summary>
		protected Dictionary<int, UEAudioClip> mChannelMap = new Dictionary<int, UEAudioClip>();
		/// <summary>
		/// Reused by Update to collect keys of finished clips, because entries cannot be removed
		/// while the dictionary is being enumerated.
		/// </summary>
		protected List<int> mRemoveList = new List<int>();

		protected UE_SOUND_TYPE mType;

		protected float mVolumeScale = 1.0f;

		/// <summary>
		/// Name of the track last started by PlayMusicInFade, used to find the track to fade out
		/// when the next one starts; PlayMusic does not set it.
		/// </summary>
		protected string mLastSound = string.Empty;

		private static UEUpdateAudio mInstance = null;

		public UEUpdateAudio()
		{
			mType = UE_SOUND_TYPE.SOUND_BACKGROUND;
		}

		public static UEUpdateAudio Get()
		{
			if (mInstance == null)
			{
				mInstance = new UEUpdateAudio();
			}
			return mInstance;
		}

		public float VolumeScale
		{
			get { return mVolumeScale; }
			set { mVolumeScale = (value); }
		}

		public UE_SOUND_TYPE SoundType
		{
			get { return mType; }
		}

		/// <summary>
		/// Creates the holder object at most once and keeps it across scene loads, so the
		/// AudioSources added to it are not destroyed on a scene change.
		/// </summary>
		protected void CreateSoundObj()
		{
			if (null == mSoundObject)
			{
				mSoundObject = BelraVex.UEGameObjectUtil.NewGameObject("UpdateAudio");
				GameObject.DontDestroyOnLoad(mSoundObject);
			}
		}

		/// <summary>
		/// A track that is already PLAYING is left alone and its param is returned. Otherwise any
		/// old entry for it is dropped, and the previous track, if still PLAYING, is faded out. It
		/// goes from its current volume scale to 0 over fadeout seconds, or is marked FINISHED at
		/// once when fadeout is 0 or less so the next Update removes it. The new clip starts as
		/// BEFORE_FADEIN with a 0 to 1 fade over fadein seconds.
		/// </summary>
		public UEAudioParam PlayMusicInFade(string musicname, float fadein, float fadeout)
		{
			UEAudioClip clip = GetMusicInMap(musicname);
			if (clip != null)
			{
				if (clip.PlayType == AUDIO_PLAY_TYPE.PLAYING)
				{
					return clip.Param;
				}
				clip.Stop();
				mChannelMap.Remove(musicname.GetHashCode());
			}

			UEAudioClip lastclip = GetClipInMap(mLastSound);
			if (lastclip != null)
			{
				lastclip.PlayType = AUDIO_PLAY_TYPE.FADEINGOUT;
				if (fadeout > 0)
				{
					if (lastclip.Surrpress)
					{
						lastclip.StopFade();
					}
					lastclip.BeginFade(fadeout, lastclip.Param.VolumeScale, 0.0f);
				}
				else
				{
					lastclip.PlayType = AUDIO_PLAY_TYPE.FINISHED;
				}
			}

			CreateSoundObj();

			clip = PlayMusicImpl(musicname);
			if (clip == null)
			{
				return null;
			}
			clip.PlayType = AUDIO_PLAY_TYPE.BEFORE_FADEIN;
			clip.Param.FadeTime = fadein;
			clip.Param.FadeBeginVolum = 0.0f;
			clip.Param.FadeEndVolum = 1.0f;

			mLastSound = musicname;
			string musicPath = BelraVexFileUtil.GetResourcesLoadPathByName(musicname);
			// If the asset does not load, the clip stays registered without Play being called, and
			// its param is still returned.
			AudioClip clipsource = Resources.Load<AudioClip>(musicPath);
			if (null != clipsource)
			{
				clip.Play(clipsource, Vector3.zero);
			}

			return clip.Param;
		}

		/// <summary>
		/// Same replace-or-reuse logic as PlayMusicInFade for the fixed update track, but it starts
		/// with no fade and does not touch the previous track or mLastSound.
		/// </summary>
		public UEAudioParam PlayMusic()
		{
			string musicname = UPDATE_AUDIO_PATHNAME;
			UEAudioClip clip = GetMusicInMap(musicname);
			if (clip != null)
			{
				if (clip.PlayType == AUDIO_PLAY_TYPE.PLAYING)
				{
					return clip.Param;
				}
				
				clip.Stop();
				mChannelMap.Remove(musicname.GetHashCode());
			}

			CreateSoundObj();

			clip = PlayMusicImpl(musicname);
			if (clip == null)
			{
				return null;
			}

			string musicPath = BelraVexFileUtil.GetResourcesLoadPathByName(musicname);
			AudioClip clipsource = Resources.Load<AudioClip>(musicPath);
			if (null != clipsource)
			{
				clip.Play(clipsource, Vector3.zero);
			}
			return clip.Param;
		}

		public void StopMusic()
		{
			string musicname = UPDATE_AUDIO_PATHNAME;
			if (string.IsNullOrEmpty(musicname))
			{
				return;
			}

			UEAudioClip clip;
			if (mChannelMap.TryGetValue(musicname.GetHashCode(), out clip))
			{
				clip.Stop();
			}


			// Remove returns false without error when no entry exists, so the call needs no guard.
			mChannelMap.Remove(musicname.GetHashCode());
		}

		public void StopAllSound()
		{
			Dictionary<int, UEAudioClip>.Enumerator em = mChannelMap.GetEnumerator();
			while (em.MoveNext())
			{
				UEAudioClip clip = em.Current.Value;
				clip.Stop();
			}
			mChannelMap.Clear();
		}

		/// <summary>
		/// Only clips in the PLAYING state count; clips that are loading, fading in or fading out
		/// give false.
		/// </summary>
		internal bool HasClipInPlay()
		{
			Dictionary<int, UEAudioClip>.Enumerator em = mChannelMap.GetEnumerator();
			while (em.MoveNext())
			{
				UEAudioClip oneClip = em.Current.Value;
				if (oneClip.PlayType == AUDIO_PLAY_TYPE.PLAYING)
				{
					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// Linear scan on ClipName that returns the first match in any play state.
		/// </summary>
		protected UEAudioClip GetMusicInMap(string name)
		{
			Dictionary<int, UEAudioClip>.Enumerator em = mChannelMap.GetEnumerator();
			while (em.MoveNext())
			{
				UEAudioClip clip = em.Current.Value;
				
				if (clip.ClipName == name)
				{
					return clip;
				}
			}
			return null;
		}

		/// <summary>
		/// Unlike GetMusicInMap, this returns a match only while it is PLAYING, so a track that is
		/// already fading out is not picked up again.
		/// </summary>
		protected UEAudioClip GetClipInMap(string name)
		{
			Dictionary<int, UEAudioClip>.Enumerator em = mChannelMap.GetEnumerator();
			while (em.MoveNext())
			{
				UEAudioClip oneclip = em.Current.Value;

				if (oneclip.ClipName == name)
				{
					if (oneclip.PlayType == AUDIO_PLAY_TYPE.PLAYING)
					{
						return oneclip;
					}

				}
			}
			return null;
		}

		/// <summary>
		/// Clips created later pick up the stored scale in PlayMusicImpl, so both old and new clips
		/// end up with the same outer volume.
		/// </summary>
		public void SetVolumeScale(float scale)
		{
			if (mVolumeScale != scale)
			{
				mVolumeScale = scale;
			}

			Dictionary<int, UEAudioClip>.Enumerator em = mChannelMap.GetEnumerator();
			while (em.MoveNext())
			{
				UEAudioClip soundClip = em.Current.Value;
				soundClip.Param.VolumeScaleOuter = mVolumeScale;
			}
		}

		public virtual void Destroy()
		{
			ClearChannel();
			if (null != mSoundObject)
			{
				BelraVex.UEGameObjectUtil.Destroy(mSoundObject, false);
				mSoundObject = null;
			}
			// After this, Get creates a new instance with an empty map and no holder object.
			mInstance = null;
		}

		/// <summary>
		/// Runs each clip's own Update first, so a fade that completes this frame can be detected
		/// and removed in the same call.
		/// </summary>
		public void Update()
		{
			mRemoveList.Clear();
			Dictionary<int, UEAudioClip>.Enumerator em = mChannelMap.GetEnumerator();
			while (em.MoveNext())
			{
				UEAudioClip clip = em.Current.Value;
				clip.Update();
				
				if (clip.PlayType == AUDIO_PLAY_TYPE.FINISHED)
				{
					clip.Stop();
					mRemoveList.Add(em.Current.Key);
				}
			}
			if (mRemoveList.Count == 0)
			{
				return;
			}

			for (int i = 0; i < mRemoveList.Count; i++)
			{
				mChannelMap.Remove(mRemoveList[i]);
			}
		}

		protected void ClearChannel()
		{
			Dictionary<int, UEAudioClip>.Enumerator em = mChannelMap.GetEnumerator();
			while (em.MoveNext())
			{
				UEAudioClip clip = em.Current.Value;
				clip.Stop();
			}
			mChannelMap.Clear();
		}

		/// <summary>
		/// Needs mSoundObject, so CreateSoundObj must run first. Every call adds another
		/// AudioSource component. The param is set to loop and takes the current outer volume, and
		/// the clip is registered in LOADING_CLIP state.
		/// </summary>
		protected UEAudioClip PlayMusicImpl(string audioname)
		{
			AudioSource source = mSoundObject.AddComponent<AudioSource>();
			SetDefaultAudioSourceProperty(source);
			
			UEAudioParam param = new UEAudioParam();
			param.Reset();
			param.Loop = true;
			param.VolumeScaleOuter = mVolumeScale;
			
			UEAudioClip uClip = new UEAudioClip(source, audioname, param);
			uClip.PlayType = AUDIO_PLAY_TYPE.LOADING_CLIP;
			
			mChannelMap.Add(audioname.GetHashCode(), uClip);
			
			return uClip;
		}

		protected void SetDefaultAudioSourceProperty(AudioSource source)
		{
			source.dopplerLevel = 1.0f;
			source.playOnAwake = false;
		}

		/// <summary>
		/// Finds a clip of that name that has not started playing yet, meaning it is still in
		/// LOADING_CLIP or BEFORE_FADEIN.
		/// </summary>
		protected UEAudioClip GetNoPlayClip(string name)
		{
			Dictionary<int, UEAudioClip>.Enumerator em = mChannelMap.GetEnumerator();
			while (em.MoveNext())
			{
				UEAudioClip oneclip = em.Current.Value;
				
				if (oneclip.ClipName == name)
				{
					if (oneclip.PlayType == AUDIO_PLAY_TYPE.LOADING_CLIP
						|| oneclip.PlayType == AUDIO_PLAY_TYPE.BEFORE_FADEIN)
					{
						return oneclip;
					}
				}
			}
			return null;
		}
	}
}
