/*
 * Declares the pack and bundle internal version numbers, and a debug record of count, time and
 * name for resource loading.
 */
using UnityEngine;

namespace BelraVex
{
	//---------------------------
	//资源定义头文件，确保所有的资源Load module能找到自己
	//---------------------------
	public class UEResourceDef
	{
		//pack 内部版本号
		public const uint PACK_VERSION = 1;
		//bundle 内部版本号
		public const uint BUNDLE_VERSION = 7;

	}

     //资源加载Debug信息
    public class ResDebugData
    {
        public int Count;
        public float Time;
        public string Name;

        /// <summary>
        /// Resets Count and Time but leaves Name unchanged.
        /// </summary>
        public void Clear(){
            Count = 0;
            Time = 0;
        }

   }
}
