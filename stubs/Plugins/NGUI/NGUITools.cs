// Stand-in for NGUI: NGUITools, the object helpers (layers, parents, paths, destroy, UI sounds).
using UnityEngine;

public static class NGUITools
{
	static float mSoundVolume = 1f;
	static AudioSource mSoundSource;

	// Volume of the UI sounds, 0..1.
	public static float soundVolume
	{
		get { return mSoundVolume; }
		set { mSoundVolume = Mathf.Clamp01(value); }
	}

	// Plays the clip once at the UI sound volume on a shared source; null when nothing is played.
	public static AudioSource PlaySound(AudioClip clip)
	{
		if (clip == null || mSoundVolume <= 0.01f) return null;
		if (mSoundSource == null)
		{
			GameObject go = new GameObject("NGUI Sound");
			Object.DontDestroyOnLoad(go);
			mSoundSource = go.AddComponent<AudioSource>();
		}
		mSoundSource.PlayOneShot(clip, mSoundVolume);
		return mSoundSource;
	}

	// Sets the layer of the object and of everything under it.
	public static void SetLayer(GameObject go, int layer)
	{
		if (go == null) return;
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0, imax = t.childCount; i < imax; ++i)
		{
			SetLayer(t.GetChild(i).gameObject, layer);
		}
	}

	// The first T on the object or on one of its parents.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	// Destroys the object; a game object is first taken off its parent, so it is gone from the hierarchy at once.
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	// The object's path from its root, names joined with '/'.
	public static string GetHierarchy(GameObject obj)
	{
		if (obj == null) return "";
		string path = obj.name;
		for (Transform t = obj.transform.parent; t != null; t = t.parent)
		{
			path = t.name + "/" + path;
		}
		return path;
	}
}
