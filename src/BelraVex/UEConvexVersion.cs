using UnityEngine;
namespace BelraVex
{
    /// <summary>
    /// convexver 格式
    /// version1:
    /// boundingbox 包括地形
    /// convex hull data 包括地形
    /// version2
    /// boundingbox
    /// IsDynamic ID（如DB ID）
    /// convex hull data
    /// version3
    /// boundingbox
    /// IsDynamic ID 
    /// int index1 int outnum 
    /// outlike fromindex totailindex...
    /// int num vertex
    /// v3 vertex ...
    /// </summary>
    public class UEConvexVersion
    {
        /// <summary>
        /// The loaders read the dynamic flag and the IDs only when the version is above 1. Version
        /// 3, described above, is not this value.
        /// </summary>
        public const uint CONVEX_DATA_VERSION = 2;
    }
}
