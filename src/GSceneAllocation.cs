/*
 * Loads a bundle on demand and lists what it holds, as an on-screen diagnostic. Start creates the
 * map and reads the BundleInfo text asset. The button drawn in OnGUI starts the LoadUI coroutine,
 * which fills mLstAsset from Interface.bundle under the persistent data path. OnGUI redraws the
 * map count, the asset names and the progress text in mError every frame.
 */
using System;
using BelraVex;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Reflection;

[ObfuscationAttribute(Exclude = true)]
public class GSceneAllocation : MonoBehaviour
{
    /// <summary>
    /// Created in Start and read by OnGUI for its count, so OnGUI relies on Start having run first.
    /// </summary>
    UEBundleInfoMap mMap = null;
    WWW mwww;
    List<UEAsset> mLstAsset = new List<UEAsset>();
    /// <summary>
    /// Append-only progress log that nothing clears, so each load adds more lines.
    /// </summary>
    string mError = string.Empty;

    void Awake()
    {
    }

	// Use this for initialization
	void Start ()
    {
        enabled = true;
        mMap = new UEBundleInfoMap();
        TextAsset handle  = Resources.Load("BundleInfo") as TextAsset;
        mError += "loaded map bundle!\n";
        UETextFile file = new UETextFile(Encoding.Unicode);
        if (!file.OpenRead(handle.bytes))
        {
            file.Close();
        }
        file.Close();
	}

    IEnumerator LoadUI()
    {
        mError += "begin load bundle!\n";
        mwww = new WWW("file:///" + BelraVexRoot.PersistentDataPath + "/Interface.bundle");
        mError += "load interface bundle!\n";
        yield return mwww;
        if (!string.IsNullOrEmpty(mwww.error))
        {
            mError += "load www error!" + mwww.error + "\n";
        }
        if (!mwww.isDone)
        {
            mError += "load www not done!\n";
        }
        mError += "loaded interface bundle!\n";
        AssetBundle bundle = mwww.assetBundle;
        if (null == bundle)
        {
            mError += "bundle is error!\n";
            yield break;
        }
        UnityEngine.Object[] objs;
        objs = bundle.LoadAll(typeof(UnityEngine.Object));
        if (objs == null || objs.Length == 0)
        {
            mError += "load objs error!\n";
        }
        foreach (UnityEngine.Object obj in objs)
        {
            // The test compares the exact type, so subclasses of Transform are still listed.
            if (obj.GetType() == typeof(Transform))
            {
                continue;
            }
            UEAsset asset;
            asset = new UEAsset(obj.name, obj);
            mLstAsset.Add(asset);
        }
        // Passing false frees the bundle's data but keeps the objects already loaded, so the
        // entries in mLstAsset stay usable.
        bundle.Unload(false);
        mwww.Dispose();
        mwww = null;
    }

    void OnGUI()
    {
        if (GUILayout.Button("load bundle", GUILayout.Width(200), GUILayout.Height(100)))
        {
            // Each press starts a new coroutine that appends to mLstAsset, so names can appear
            // more than once.
            StartCoroutine(LoadUI());
        }
        string FullName = string.Empty;
        FullName += "map:" + mMap.GetCount() + "\n";
        FullName += "Total: " + mLstAsset.Count + "\n";
        foreach (UEAsset asset in mLstAsset)
        {
            FullName += asset.AssetName + "\n";
        }
        GUI.Label(new Rect(40, 60, 200, 400), FullName);
        GUI.Label(new Rect(160, 60, 200, 400), mError);
    }

    void Update()
    {
    }
}
