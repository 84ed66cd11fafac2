using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using BelraVex;

/// <summary>
/// Id to string table of the game's data text files (data paths, names and texts, task texts,
/// skill expressions, UI data texts).
/// One entry a line: the id as an unsigned number, a tab, then the string up to the end of the
/// line. Empty lines and lines whose first field is not a number are skipped; an id given twice
/// keeps its last string.
/// </summary>
public class IDStringMap
{
    /// <summary>
    /// Text encoding of a data file: UNICODE is UTF-16 little endian. A byte order mark in the
    /// file overrides it.
    /// </summary>
    public enum StringFormat
    {
        UNICODE,
    }

    private Dictionary<uint, string> mStrings = new Dictionary<uint, string>();

    public int Count
    {
        get { return mStrings.Count; }
    }

    /// <summary>
    /// Loads a data text asset ('&amp;' separated path) in the given encoding. False when the asset
    /// is missing or unreadable.
    /// </summary>
    public bool LoadData(string path, StringFormat format)
    {
        return LoadAsset(path, Encoding.Unicode);
    }

    /// <summary>
    /// Loads a UTF-8 text asset ('&amp;' separated path), the form of the UI data texts.
    /// </summary>
    public bool LoadTextFile(string path)
    {
        return LoadAsset(path, Encoding.UTF8);
    }

    /// <summary>
    /// Null when the id is not in the table.
    /// </summary>
    public string GetStringByID(uint id)
    {
        string value = null;
        mStrings.TryGetValue(id, out value);
        return value;
    }

    private bool LoadAsset(string path, Encoding encoding)
    {
        if (string.IsNullOrEmpty(path) || BelraVexRoot.ResMgr == null)
        {
            return false;
        }

        TextAsset asset = BelraVexRoot.ResMgr.GetAsset(path) as TextAsset;
        bool result = asset != null && LoadBytes(asset.bytes, encoding, path);
        asset = null;
        // The asset is released whether or not it was found.
        BelraVexRoot.ResMgr.ReleaseAsset(path, true);
        return result;
    }

    private bool LoadBytes(byte[] bytes, Encoding encoding, string path)
    {
        if (bytes == null)
        {
            return false;
        }

        try
        {
            using (StreamReader reader = new StreamReader(new MemoryStream(bytes), encoding, true))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int tab = line.IndexOf('\t');
                    uint id;
                    if (tab <= 0 || !uint.TryParse(line.Substring(0, tab), out id))
                    {
                        continue;
                    }

                    mStrings[id] = line.Substring(tab + 1);
                }
            }
        }
        catch (Exception e)
        {
            UELogMan.LogError("IDStringMap load error, path == " + path + "\n" + e.ToString(), LoggerFile.LF_DEFAULT);
            return false;
        }

        return true;
    }
}
