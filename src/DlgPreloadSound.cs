/*
 * At start, requests every sound named by TweenFinishSound components under this object, and on
 * destroy releases the same paths, one release for each path recorded in Start.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BelraVex;

public class DlgPreloadSound : MonoBehaviour
{
	List<string> mSoundPaths = new List<string>();
	void Start() {
		TweenFinishSound[] sounds = UEMonoTools.GetComponentsInChildren<TweenFinishSound>(this.gameObject, true, true);
		if(sounds != null) {
			mSoundPaths.Clear();
			for (int i = 0; i < sounds.Length; i++) {
				if(sounds[i] != null) {
					string soundName = sounds[i].soundName;
					// Names that already carry the prefix are skipped entirely. Other names get
					// the prefix and are recorded even when no resource manager exists to load
					// them.
					if(!string.IsNullOrEmpty(soundName) && !soundName.StartsWith("Audio&UI&")) {
						soundName = "Audio&UI&" + soundName;
						mSoundPaths.Add(soundName);
						if(BelraVexRoot.Root != null && BelraVexRoot.ResMgrImp != null) {
							BelraVexRoot.ResMgrImp.GetAsset(soundName, this.OnSoundLoaded, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
						}
					}
				}
			}
		}
	}

	void OnSoundLoaded(string name, object obj) {

	}
	
	void OnDestroy() {
		if(mSoundPaths != null) {
			for(int i = 0; i < mSoundPaths.Count; i++) {
				if(!string.IsNullOrEmpty(mSoundPaths[i])) {
					BelraVex.BelraVexRoot.ResMgrImp.ReleaseAsset(mSoundPaths[i]);
				}
			}
		}
	}
}
