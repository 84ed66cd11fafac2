/*
 * Holds the download state of one asset for the updater: the target path, a URL built from a base
 * path plus the item's AssetPath, progress and a completion callback. Reset clears it for reuse
 * but leaves CanDownLoad and DownLoadCallBack unchanged.
 */
using System;
namespace Update 
{
	public class UEUpdateParam
	{
		public UEUpdateParam()
		{
			
		}

		public string DownLoadFullPath { get; set; }

		public string DownLoadUrl { get; set; }

		public UPDATE_LOADING_STATE LoadingState { get; set; }

		public int LoadedSize { get; set; }

		public AssetItem DownLoadItem { get; set; }

		public bool CanDownLoad { get; set; }

		public System.Action<bool> DownLoadCallBack { get; set; }

		/// <summary>
		/// Returns false and changes nothing when no DownLoadItem is set. The base path is
		/// concatenated directly, so it needs its own trailing separator.
		/// </summary>
		public bool SetDownLoadUrl(string path)
		{
			if (DownLoadItem == null)
			{
				return false;
			}
			DownLoadUrl = path + DownLoadItem.AssetPath;
			return true;
		}

		public void Reset()
		{
			DownLoadItem = null;
			DownLoadFullPath = string.Empty;
			DownLoadUrl = string.Empty;
			LoadingState = UPDATE_LOADING_STATE.NONE;
			LoadedSize = 0;
		}
	}
}
