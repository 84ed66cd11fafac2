/*
 * Carries the settings for one scene load, plus a debug record of the loaded scene files. UEScene
 * copies a ScnLoadParam into its own field and moves LoadingState forward there. Its load
 * callbacks fill DebugScnDataMd5 with each file's bytes and path, and GetScnDataMd5 turns those
 * into a text report.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

namespace BelraVex
{
    public struct ScnLoadParam
    {
        public string Path;

        public UInt32 DataSet;

        /// <summary>
        /// Starting state. UEScene.LoadScene handles LOADING_NONE, LOADING_TRANSITION_LOADED and
        /// any other value in different ways.
        /// </summary>
        public SCENE_LOAD_STATE LoadingState;

        public List<UEPreCacheItem> LstCache;

        public bool SkipGC;

        /// <summary>
        /// Realtime start of the GC wait. UEScene.Update subtracts it from realtimeSinceStartup and
        /// compares the result with MAX_WAITING_COUNTDOWN_TIME.
        /// </summary>
        public float BeginTime;

        public ScnLoadParam(string path)
        {
            Path = path;
            DataSet = 0;
            LoadingState = SCENE_LOAD_STATE.LOADING_BEGIN;
            LstCache = null;
            SkipGC = false;
            BeginTime = 0;
        }
    };

    public class DebugScnDataMd5
    {
        public byte[] BezierData;
        public byte[] RegionData;
        public byte[] DynData;
        public byte[] HeightMapData;
        public byte[] ConvexData;
        public byte[] NavMeshData;

        public string BezierName;
        public string RegionName;
        public string DynName;
        public string HeightMapName;
        public string ConvexName;
        public string NavMeshName;

        public bool IsInit = false;

        internal string GetScnDataMd5()
        {
            // Each of the six blocks adds its path and then its digest text. A block with null
            // data adds only its name, and an unset name adds nothing, because C# concatenates
            // null as an empty string.
            string result = BezierName + this.GetMd5(this.BezierData);
            result += this.RegionName + this.GetMd5(this.RegionData);
            result += this.DynName + this.GetMd5(this.DynData);
            result += this.HeightMapName + this.GetMd5(this.HeightMapData);
            result += this.ConvexName + this.GetMd5(this.ConvexData);
            result += this.NavMeshName + this.GetMd5(this.NavMeshData);

            return result;
        }

        private string GetMd5(byte[] data)
        {
            string result = string.Empty;
            // Null data gives an empty string. Otherwise the result is " md5: ", a newline, the
            // text GetMD5Str computes from the bytes, and a final newline.
            if (data == null)
            {
                return result;
            }
            MemoryStream input = new MemoryStream(data);
            if (input != null)
            {
                string value = UESysUtil.GetMD5Str(input);
                result = result + " md5: \n" + value;
                input.Close();
                input = null;
            }
            result += "\n";
            return result;
        }
    }
}
