/*
 * Builds a WWW request for a named file. It uses the copy under BelraVexFileUtil.BUNDLE_DIRECTORY
 * when it exists on disk, and otherwise falls back to the platform's streaming-assets URL.
 */
namespace BelraVex
{
    using System.IO;
    using UnityEngine;

    public class UEWWWUtil
    {
        public static UnityEngine.WWW CreateWWW(string name, bool instream = false)
        {
            string str = string.Empty;
            if (instream)
            {
                str = GetStreamAssetsPath() + "/" + name;
            }
            else
            {
                str = BelraVexFileUtil.BUNDLE_DIRECTORY + name;
                str = Path.GetFullPath(str);
                FileInfo info = new FileInfo(str);
                // A missing local file switches to the streaming-assets location.
                if (!info.Exists)
                {
                    instream = true;
                }
                if (instream)
                {
                    str = GetStreamAssetsPath() + "/" + name;
                }
                else
                {
                    str = "file:///" + BelraVexFileUtil.BUNDLE_DIRECTORY + name;
                }
            }
            return new UnityEngine.WWW(str);
        }

        /// <summary>
        /// iPhone and Android use their own base URLs, and every other platform uses the
        /// StreamingAssets folder under dataPath.
        /// </summary>
        public static string GetStreamAssetsPath()
        {
            switch (UnityEngine.Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    return "file://" + UnityEngine.Application.dataPath + "/Raw";

                case RuntimePlatform.Android:
                    return "jar:file://" + UnityEngine.Application.dataPath + "!/assets";
            }
            return "file:///" + UnityEngine.Application.dataPath + "/StreamingAssets";
        }
    }
}
