/*
 * Plays a UI sound, adding the "Audio&UI&" prefix when it is missing. With the resource root up it
 * plays only assets already present; otherwise it loads the clip directly and plays it through
 * NGUI.
 */
using UnityEngine;
using System;
using BelraVex;

public class UISoundMan {
	public void PlaySound(string soundPath) {
		if(string.IsNullOrEmpty(soundPath)) {
			return;
		}
		
		if(!soundPath.StartsWith("Audio&UI&")) {
			soundPath = "Audio&UI&" + soundPath;
		}
		
		if(BelraVexRoot.Root != null && BelraVexRoot.ResMgrImp != null) {
			if(!BelraVexRoot.ResMgr.HasAsset(soundPath)) {
				return;
			}
			BelraVexRoot.SoundMan.PlayUISound(soundPath);
		} else {
			AudioClip clip = CommonUtility.GetAsset(soundPath, false) as AudioClip;
			if(clip != null) {
				NGUITools.PlaySound(clip);
			}
		}
	}
}
