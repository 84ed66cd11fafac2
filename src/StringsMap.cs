using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using BelraVex;

/// <summary>
/// Key to string table of the game's text files (global text, net and GS error messages, lua
/// table keys, localized labels, update text, xml config text).
/// The file is UTF-8 text, one entry a line: the key, a tab, then the string up to the end of the
/// line. Empty lines and lines without a tab are skipped; a key given twice keeps its last string.
/// </summary>
public class StringsMap
{
    private Dictionary<string, string> mStrings = new Dictionary<string, string>();

    /// <summary>
    /// Loads the table from a game asset ('&amp;' separated path) through the resource manager,
    /// and releases the asset afterwards. False when the asset is missing or unreadable.
    /// </summary>
    public bool LoadData(string path)
    {
        if (string.IsNullOrEmpty(path) || BelraVexRoot.ResMgr == null)
        {
            return false;
        }

        TextAsset asset = BelraVexRoot.ResMgr.GetAsset(path) as TextAsset;
        bool result = asset != null && LoadBytes(asset.bytes, path);
        asset = null;
        // The asset is released whether or not it was found.
        BelraVexRoot.ResMgr.ReleaseAsset(path, true);
        return result;
    }

    /// <summary>
    /// Loads the table from a TextAsset under Resources, for text needed before the asset bundles
    /// are ready (the update screen).
    /// </summary>
    public bool LoadFromResource(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return false;
        }

        TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        if (asset == null)
        {
            return false;
        }

        return LoadBytes(asset.bytes, path);
    }

    /// <summary>
    /// Null when the key is not in the table, so callers can fall back to the key itself.
    /// </summary>
    public string GetString(string key)
    {
        string value = null;
        if (key != null)
        {
            mStrings.TryGetValue(key, out value);
        }
        return value;
    }

    private bool LoadBytes(byte[] bytes, string path)
    {
        if (bytes == null)
        {
            return false;
        }

        try
        {
            using (StreamReader reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int tab = line.IndexOf('\t');
                    if (tab <= 0)
                    {
                        continue;
                    }

                    mStrings[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            }
        }
        catch (Exception e)
        {
            UELogMan.LogError("StringsMap load error, path == " + path + "\n" + e.ToString(), LoggerFile.LF_DEFAULT);
            return false;
        }

        return true;
    }
}
