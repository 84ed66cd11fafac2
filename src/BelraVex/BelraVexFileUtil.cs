/*
 * Collects the path conventions and small file helpers the game uses for assets. Asset names store
 * '&' where a directory separator would go, as in the folder constants here. GetPathNameByPath and
 * GetPathNameInAssets turn a disk path into such a name. GetResourcesLoadPathByName, GetPathByName
 * and GetScenePathByPathName turn a name back into a '/' path. The remaining helpers split names,
 * recognise model files, pack strings and bools into byte arrays, and read, write, list, measure
 * and delete files on disk.
 */
using System.IO;
using UnityEngine;
using System.Text;
namespace BelraVex
{
    public class BelraVexFileUtil
    {
        /// <summary>
        /// Root folder for downloaded bundles: an "Update" folder under
        /// BelraVexRoot.PersistentDataPath, set once when the class is first used.
        /// </summary>
        public static string BUNDLE_DIRECTORY = BelraVexRoot.PersistentDataPath + "/Update/";
        public static string BUNDLE_STREAMING_DIRECTORY = Application.streamingAssetsPath + "/";

        public const string ASSETS_PATH = "Assets";                     //Assets开头

        /// <summary>
        /// Folder constants use '&amp;' (msNameSpliter) between parts. The conversion helpers below
        /// replace it with '/' before a path reaches Unity or the file system.
        /// </summary>
        public const string msResourcesPath = "Assets&Resources&";      //Assets&Resources&    //资源文件夹
        public const string msAudioPath = "Audio&";                     //Assets&Resources&Audio&    //音频文件夹
        public const string msDataPath = "Data&";                       //Assets&Resources&Data&  //数据文件夹
        public const string msEditorWorkPath = "Assets&Tools&EditorWork&";   //编辑器工程目录
        public const string msEffectPath = "Effect&";                   //Assets&Resources&Effect&    //特效文件夹
        public const string msModelPath = "Model&";                     //Assets&Resources&Model&    //模型文件夹
        public const string msScenePath = "Scene&";                     //Assets&Resources&Scene&    //地图场景文件夹
        public const string msMapResPath = "MapRes&";                     //Assets&Resources&MapRes&

        public const string msAttResPath = "Effect&AttackAction&";                 //Assets&Resources&Effect&AttackAction&    //攻击动作文件夹

        public const string DynConvexPath = "Convex&";

        public const string PANEL_PATH_ROOT_PAD = "Interface&Dialog&Pad&";
        public const string PANEL_PATH_ROOT_PHONE = "Interface&Dialog&Phone&";
        public const string WIDGET_PATH_ROOT = "Interface&Dialog&DynWidget&";
        public const string DECAL_PATH_ROOT = "Interface&Dialog&Decal&";
        public const string TEXT3D_PATH_ROOT = "Interface&Dialog&3DText&";

        public const string ShaderArmorreflectTexPath = "Texture&TexForShader&armorreflect";
        public const string ShaderQTETexPath = "Texture&TexForShader&qteTexture";
        public const string ShaderBadTexPath = "Texture&TexForShader&badHurt";
        public const string UI_SOUND_PATH_ROOT = "Audio&UI&";
        public const string UI_EFFECT_PATH_ROOT = "Effect&UI&Prefabs&";
        public const string SHADER_PATH_ROOT = "shader";

        public const string WATER_MARK_PATH = "Interface&Dialog&WaterMark&";

        public const string msTerrain = "Terrain";                       //地形(地表类型文件)
        public const string msStaticBuilding = "StaticBuilding";                       //自定义建筑物 附加物
        public const string msDynamicBuilding = "DynamicBuilding";                       //动态建筑物
        public const string msDynamicConvex = "DynamicConvex";
        public const string msSky = "Sky";                             //天空
        public const string msCollider = "Collider";
        public const string msGrass = "Grass";                         //草
        public const string msTree = "Tree";
        public const string msEffect = "Effect";                         //特效
        public const string msHeightMap = "heightmap";                   //高度图
        public const string msConvexHullMap = "convexdata";                  //凸包数据模式(预生成)
        public const string DynConvexName = "dynconvexdata";                  //动态模型凸包
        public const string msNavMesh = "navmesh";                       //导航网格
        public const string msTerrainData = "data";                       //地图纹理数据（alphamap)
        public const string BezierDataName = "bezier";                      //路线数据
        public const string RegionDataName = "region";
        public const string DynDataName = "dynobjgen";                   //动态对象数据

        public const string msLogName = "UELog";                       //log

        public const string EffectPoolName = "EffectPool";

        public const string NullName = "null";                        //无效字符串

        public const string StreamingAssets = "StreamingAssets";      //Application.streamingAssetsPath

        public const string AttackActionName = "AttackAction";

        public const string SceneDataPath = "data&";                       //路径

        public const string TexForReflect = "TexForReflect";

        public const string AndroidEndName = "_Android";
        public const string SKIN_END = "_MengPi";
        public const string AndroidPreShaderName = "Hidden/";


        public const string AlphaTextureName = "_AlphaTex";
        public const string MainTextureName = "_MainTex";

        public const string EFFECT_INFO_FILE = "EffectInfo";    //特效文件列表文件名
        public const string NAME_CLONE = "(Clone)";             // 游戏脚本克隆体名字后缀


        /// <summary>
        /// cha 武器.
        /// </summary>
        public const string WEAPONFILENAME = "Weapon";


        //文件后缀
        public const string Colon = ":";                           //，冒号 含有特殊语义
        public const string WideColon = " : ";                           //，冒号 含有特殊语义
        /// <summary>
        /// Separator inside asset names. System.IO.Path does not treat it as a path separator, so
        /// Path functions see an '&amp;'-joined name as a single file name.
        /// </summary>
        public const string msNameSpliter = "&";                           //&
        public const string m_Dot = ".";                           //.
        public const string Comma = ",";                           //逗号
        public const string Semicolon = ";";                           //分号
        public const string TabStr = "\t";                          //table符号

        public const string CSExt = ".cs";                             //.cs     脚本文件
        public const string ConvExt = ".cov";                            //.cov    碰撞数据文件后缀
        public const string FbxExt = ".fbx";                            //.fbx    fbx模型文件后缀
        public const string MatExt = ".mat";                            //.mat    材质文件
        public const string MaxExt = ".max";                            //.max    max模型文件
        public const string PrefabExt = ".prefab";                          //.prefab 预设对象文件
        public const string AnimExt = ".anim";                            //.anim 动画文件
        public const string AnimSrcFileContain = "@";           //动画文件具有的字段
        public const string TxtExt = ".txt";                            //.txt    代表文本文件字符串值
        public const string ModExt = ".mod";                            //.mod    代表二进制文件
        public const string Md5Ext = ".md5";                           //.md5  基于md5寻址文件名
        public const string PackExt = ".pack";                           //.pack  压缩包后缀文件名
        public const string SkinExt = ".skin.bytes";                     //.skin.bytes资源交换文件名extend name
        public const string PngExt = ".png";                          //.png  贴图文件拓展名
        public const string TgaExt = ".tga";                           //.tga  贴图文件拓展名
        public const string AttExt = ".att";                           //.att  攻击动作文件拓展名
        public const string UnityExt = ".unity";                         //.unity  场景文件
        public const string Unity3dExt = ".unity3d";                       //.unity3d 资源包文件后缀名
        public const string BundleExt = ".bundle";                        // 热更新资源文件格式
        public const string BytesExt = ".bytes";                         //.bytes    资源文件
        public const string DepReportExt = ".report.txt";                  //.report.txt  依赖报告

        public const string XmlExt = ".xml";                           //.xml  xml文件拓展名

        //idx后缀
        public const string m_assetExt = ".asset";                         //.asset
        public const string IndexExt = ".txt_idx";                        //.txt_idx    资源交换索引文件拓展名
        public const string m_idxExtPost = "_idx";                         //idx后缀的后面部分
        public const string UnderLineExt = "_";                           //_下划线拓展符

        public const string msResourcesName = "Resources";             //Resources
        /// <summary>
        /// Holds both separator kinds, so splitting works on paths written with either '\' or '/'.
        /// </summary>
        public static char[] msPathTrim = new char[] { '\\', '/' };

        public static char[] CharTrim = new char[] { '\0', ' ', '\t', '\r', '\n' };

        public const string msBackSlash = "/";                           //斜杠
        public const string msDefaultBind = "default";                         //默认绑点

        public const string BundleMd5Ext = ".bundlemd5.txt";             //bundle的md5文件编写
        public const string ShaderExt = ".shader";

        /// <summary>
        /// Turns a disk path into the '&amp;'-joined name relative to the first "Resources" found,
        /// without its extension. Example: "Assets/Resources/Model/Hero.prefab" finds "Resources"
        /// at 7 and skips to 17. It keeps "Model/Hero.prefab", joins it to "Model&amp;Hero.prefab"
        /// and returns "Model&amp;Hero". A path without "Resources" is logged and handed to
        /// GetPathNameInAssets instead.
        /// </summary>
        public static string GetPathNameByPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }

            int index = path.IndexOf(msResourcesName);
            if (index == -1)
            {
                UELogMan.LogError("Path is not contains Resources folder! please check: " + path, LoggerFile.LF_DEFAULT);
                return GetPathNameInAssets(path);
            }

            // 退后一个位置
            index = index + msResourcesName.Length + 1;
            if (index >= path.Length)
            {
                UELogMan.LogError("asset is not in Resources folder! please check: " + path, LoggerFile.LF_DEFAULT);
                return string.Empty;
            }

            path = path.Substring(index);

            // Consecutive separators produce empty parts, and each still adds a '&', so
            // "Model//Hero" becomes "Model&&Hero".
            string[] splits = path.Split(msPathTrim);
            string spath = string.Empty;
            for (int i = 0; i < splits.Length; i++)
            {
                if (i != 0)
                {
                    spath += msNameSpliter;
                }

                spath += splits[i];
            }

            // Only the last extension is stripped, because the joined string has no path
            // separators left.
            return Path.GetFileNameWithoutExtension(spath);
        }
        /// <summary>
        /// Works like GetPathNameByPath but relative to the first "Assets", e.g.
        /// "D:/proj/Assets/Audio/a.wav" gives "Audio&amp;a". IndexOf matches the text anywhere,
        /// including inside a longer folder name.
        /// </summary>
        public static string GetPathNameInAssets(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }

            int index = path.IndexOf(ASSETS_PATH);
            if (index == -1)
            {
                UELogMan.LogError("Path is not contains Assets folder! please check : " + path, LoggerFile.LF_DEFAULT);
                return string.Empty;
            }

            // 退后一个位置
            index = index + ASSETS_PATH.Length + 1;
            if (index >= path.Length)
            {
                UELogMan.LogError("asset is not in Assets folder! please check : " + path, LoggerFile.LF_DEFAULT);
                return string.Empty;
            }
            // 截取Assets之后的字符串
            path = path.Substring(index);

            // 跨平台的路径拼接原则
            string[] splits = path.Split(msPathTrim);
            string spath = string.Empty;
            for (int i = 0; i < splits.Length; i++)
            {
                if (i != 0)
                {
                    spath += msNameSpliter;
                }

                spath += splits[i];
            }

            return Path.GetFileNameWithoutExtension(spath);
        }

        /// <summary>
        /// Gives the '/' form of an '&amp;' name, e.g. "Model&amp;Hero" becomes "Model/Hero". Any
        /// extension is kept.
        /// </summary>
        public static string GetResourcesLoadPathByName(string name)
        {
            if (string.Empty == name)
            {
                return string.Empty;
            }

            return name.Replace(msNameSpliter, msBackSlash);
        }

        /// <summary>
        /// With isfullpath, the '/' form is resolved against the current working directory by
        /// Path.GetFullPath.
        /// </summary>
        public static string GetPathByName(string name, bool isfullpath = false)
        {
            if (isfullpath)
            {
                return Path.GetFullPath(name.Replace(msNameSpliter, msBackSlash));
            }
            return name.Replace(msNameSpliter, msBackSlash);

        }

        /// <summary>
        /// Example: "Model&amp;Hero" becomes "Model/Hero", and Path.GetDirectoryName returns
        /// "Model".
        /// </summary>
        public static string GetFileDirByPathName(string pathname)
        {
            if (string.Empty == pathname)
            {
                return string.Empty;
            }

            string path = pathname.Replace(msNameSpliter, msBackSlash);
            return Path.GetDirectoryName(path);
        }
        /// <summary>
        /// Returns the part after the last '/' or '&amp;'. A name with neither is returned whole,
        /// and a name ending in a separator gives an empty string.
        /// </summary>
        public static string GetFileNameByPathName(string pathname)
        {
            if (string.IsNullOrEmpty(pathname))
            {
                return string.Empty;
            }
            string path = pathname.Replace(msNameSpliter, msBackSlash);
            int index = path.LastIndexOf('/');
            if (-1 == index)
            {
                return path;
            }
            if (index + 1 > path.Length)
            {
                return path;
            }
            return path.Substring(index + 1);
        }

        public static string GetClipNameByCompleteName(string name)
        {
            string clipName = name;
            if (!IsEndWithFbxOrMax(name))
            {
                int index = name.LastIndexOf(msNameSpliter);
                if (-1 != index)
                {
                    clipName = name.Substring(index + 1);
                }
            }
            else
            {
                int indexLast = name.LastIndexOf(AnimSrcFileContain);
                int indexEnd = name.LastIndexOf(m_Dot);
                if (-1 != indexLast && -1 != indexEnd)
                {
                    clipName = name.Substring(indexLast + 1, indexEnd - indexLast - 1);
                }
            }
            return clipName;
        }

        /// <summary>
        /// Removes every occurrence of path from name, not only a leading one. Name is returned
        /// unchanged when path does not occur in it.
        /// </summary>
        public static string GetRelativeNameByPath(string name, string path)
        {
            if (name.IndexOf(path) != -1)
            {
                return name.Replace(path, string.Empty);
            }
            return name;
        }

        /// <summary>
        /// Backslashes become '/' first, then everything before the first "Assets" is dropped, e.g.
        /// "C:\proj\Assets\a.png" gives "Assets/a.png". Without "Assets", the normalised path is
        /// returned.
        /// </summary>
        public static string GetUnityPathFromFullPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }
            path = path.Replace("\\", "/");
            int index = path.IndexOf(ASSETS_PATH);
            if (index == -1)
            {
                return path;
            }
            return path.Substring(index);
        }

        // 根据给出的路径名，分割到folder,file,spliter
        public static void SplitPathName(string pathname, ref string folder, ref string file, ref string spliter)
        {
            folder = string.Empty;
            file = string.Empty;
            spliter = string.Empty;
            if (string.IsNullOrEmpty(pathname))
            {
                return;
            }
            int rindex = pathname.LastIndexOfAny((msBackSlash + msNameSpliter).ToCharArray());
            if (-1 == rindex)
            {
                file = pathname;
                return;
            }
            spliter = pathname.Substring(rindex, 1);

            folder = pathname.Substring(0, rindex);
            file = pathname.Substring(rindex + 1);
        }

        /// <summary>
        /// Builds the project path from an '&amp;' name, e.g. "Scene&amp;Map1" gives
        /// "Assets/Resources/Scene/Map1".
        /// </summary>
        public static string GetScenePathByPathName(string pathname)
        {
            if (string.Empty == pathname)
            {
                return string.Empty;
            }
            string path = pathname.Replace(msNameSpliter, msBackSlash);
            return ("Assets/Resources/" + path);
        }

        /// <summary>
        /// The check is case-insensitive because the string is lower-cased before each comparison.
        /// </summary>
        public static bool IsEndWithFbxOrMax(string str)
        {
            if (str.ToLower().EndsWith(BelraVexFileUtil.FbxExt) || str.ToLower().EndsWith(BelraVexFileUtil.MaxExt))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The layout is a 4-byte length from BitConverter, in the machine's byte order, followed
        /// by the encoded bytes. "ab" in UTF-8 gives 4 + 2 = 6 bytes with a stored length of 2.
        /// </summary>
        public static byte[] ConvertStringToBytes(string data, Encoding encoding)
        {
            byte[] tmpBytes = encoding.GetBytes(data);
            if (tmpBytes == null)
            {
                return System.BitConverter.GetBytes(0);
            }

            byte[] lenBytes = System.BitConverter.GetBytes(tmpBytes.Length);
            byte[] bytes = new byte[lenBytes.Length + tmpBytes.Length];
            System.Array.Copy(lenBytes, bytes, lenBytes.Length);
            System.Array.Copy(tmpBytes, 0, bytes, lenBytes.Length, tmpBytes.Length);
            return bytes;
        }

        /// <summary>
        /// Stored as a 4-byte int holding 1 or 0.
        /// </summary>
        public static byte[] ConvertBoolToBytes(bool data)
        {
            int tmpData = data == true ? 1 : 0;
            return System.BitConverter.GetBytes(tmpData);
        }

        /// <summary>
        /// BitConverter.ToBoolean reads only byte 0 and treats any nonzero value as true. On a
        /// little-endian machine, byte 0 is where ConvertBoolToBytes puts its 1.
        /// </summary>
        public static bool ConvertBytesToBool(byte[] data)
        {
            return System.BitConverter.ToBoolean(data, 0);
        }

        /// <summary>
        /// includeSubDir chooses SearchOption.AllDirectories over TopDirectoryOnly. searchPattern
        /// takes the file-system wildcards * and ?.
        /// </summary>
        public static string[] GetFilesFunc(string path, string searchPattern, bool includeSubDir)
        {
            return Directory.GetFiles(path, searchPattern, includeSubDir ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// FileInfo.Length throws FileNotFoundException when the file does not exist; no fallback
        /// value is returned.
        /// </summary>
        public static long GetFileLength(string path)
        {
            FileInfo fi = new FileInfo(path);
            return fi.Length;
        }

        /// <summary>
        /// Read-only files are made normal first because File.Delete refuses to remove them. A null
        /// or empty name does nothing and still returns true. Any exception is logged and gives
        /// false.
        /// </summary>
        public static bool DelFile(string cfile)
        {
            try
            {
                if (!string.IsNullOrEmpty(cfile))
                {
                    FileInfo f_info = new FileInfo(cfile);
                    if (f_info.Attributes.ToString().IndexOf("ReadOnly") != -1)
                    {
                        f_info.Attributes = FileAttributes.Normal;
                    }
                    File.Delete(cfile);
                    return true;
                }
                return true;
            }
            catch (System.Exception e)
            {
                UELogMan.LogException(e, LoggerFile.LF_DEFAULT);
                return false;
            }
        }

        /// <summary>
        /// Sizes above 1 MiB are shown in megabytes and anything else in kilobytes, using float
        /// division. 1572864 gives "1.5m", 512 gives "0.5k", and exactly 1048576 gives "1024k".
        /// </summary>
        public static string ParseSize(long size)
        {
            string sz = string.Empty;
            if (size > (1024 * 1024))
            {
                sz = (size / (float)(1024 * 1024)) + "m";
            }
            else
            {
                sz = (size / (float)(1024)) + "k";
            }
            return sz;
        }


        // 保存文本
        // @str文本文件内容
        // @textFilePath磁盘目标路径
        public static void SaveText(string str, string textFilePath)
        {
            // FileMode.Create replaces any existing file. StreamWriter's default encoding is UTF-8
            // without a byte-order mark.
            FileStream fs = new FileStream(textFilePath, System.IO.FileMode.Create);
            StreamWriter sw = new StreamWriter(fs);
            sw.Write(str);
            // The writer is flushed and closed before the stream, so buffered text reaches the
            // file.
            sw.Flush();
            sw.Close();
            fs.Close();
        }

        /// <summary>
        /// A missing file gives an empty string rather than an exception. StreamReader takes the
        /// encoding from a byte-order mark if present, otherwise UTF-8.
        /// </summary>
        public static string ReadText(string textFilePath)
        {
            if (!File.Exists(textFilePath))
            {
                return string.Empty;
            }
            FileStream fs = new FileStream(textFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            StreamReader sr = new StreamReader(fs);
            string str = sr.ReadToEnd();
            sr.Close();
            fs.Close();
            return str;
        }

    }
}
