/*
 * Mirrors asset files from StreamingAssets under Application.dataPath into
 * BelraVexRoot.PersistentDataPath. CopyBundle first deletes the top-level files of the persistent
 * folder, creates it if needed, then calls DeepCopyFolderFiles once for each extension pattern.
 * DeepCopyFolderFiles flattens the tree: matches from the source folder and its direct subfolders
 * all land in the destination root.
 */
using System;
using UnityEngine;
using System.IO;

namespace BelraVex
{
    /// <summary>
    /// Bundle复制操作类<br/>
    /// 该类的作用是负责把AssetBundle复制到持久数据区，本地操作采用Directory类来操作。
    /// </summary>
    public class UEBundleCopy
    {
        public UEBundleCopy()
        {
        }

        /// <summary>
        /// 把文件从StreamingAssets复制到持久区
        /// </summary>
        /// <returns>拷贝是否成功，成功true，失败false</returns>
        public static bool CopyBundle()
        {
            string rootPath = Application.dataPath + "/StreamingAssets";
            //删除持久化中多余的文件
            if (Directory.Exists(BelraVexRoot.PersistentDataPath))
            {
                // Only top-level files are listed and deleted; subfolders and their contents stay
                // in place.
                string[] persistentPath = Directory.GetFiles(BelraVexRoot.PersistentDataPath);
                if (persistentPath.Length != 0)
                {
                    for (int i = 0; i < persistentPath.Length; i++)
                    {
                        BelraVexFileUtil.DelFile(persistentPath[i]);
                    }
                }
            }

            // The persistent folder is created if missing. Returns true whenever
            // no exception escapes.
            Directory.CreateDirectory(BelraVexRoot.PersistentDataPath);
            DeepCopyFolderFiles(rootPath, BelraVexRoot.PersistentDataPath, "*.unity3d");
            DeepCopyFolderFiles(rootPath, BelraVexRoot.PersistentDataPath, "*.bundle");
            DeepCopyFolderFiles(rootPath, BelraVexRoot.PersistentDataPath, "*.bytes");
            return true;
        }

        public static void DeepCopyFolderFiles(string srcFolder, string dstFolder, string fileName)
        {
            // Only direct subfolders are listed, so matching files two or more levels below
            // srcFolder are not copied.
            string[] dirs = Directory.GetDirectories(srcFolder);
            // The source folder goes first, then its subfolders; for example, two subfolders give
            // an array of three paths.
            var folders = new string[dirs.Length + 1];
            folders[0] = srcFolder;
            Array.Copy(dirs, 0, folders, 1, dirs.Length);

            foreach (string s in folders)
            {
                // fileName is a search pattern such as "*.bundle", not a single name.
                string[] files = Directory.GetFiles(s, fileName);
                if (files.Length <= 0)
                    continue;

                foreach (string f in files)
                {
                    FileInfo fi = new FileInfo(f);
                    //判断文件属性是否是只读
                    if (fi.Attributes.ToString().IndexOf("ReadOnly") != -1)
                        fi.Attributes = FileAttributes.Normal;

                    string destFileName = Path.GetFileName(f); //根据 GetFileName方法取得源文件的名称
                    // Overwrite is true, so when two folders hold the same name, the one processed
                    // later wins. For example, a.bundle in a subfolder replaces a.bundle copied
                    // from the root.
                    File.Copy(f, Path.Combine(dstFolder, destFileName), true);//拷贝文件
                }
            }
        }
    }
}
