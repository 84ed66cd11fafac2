/*
 * Extends UEAssetMan with PreloadBundle, which resolves a bundle and starts its preload, or
 * returns false if none resolves.
 */
using UnityEngine;
namespace BelraVex
{
	public class UECommonAssetMan : UEAssetMan
	{
		public UECommonAssetMan(UEDLCMan parent) : base(parent)
		{
		}

		internal bool PreloadBundle(string bundleName)
		{
			UEBundle bundle = GetBundle(bundleName);
			if (bundle == null)
			{
				return false;
			}
			bundle.PreLoadBundle();
			return true;
		}
	}
}
