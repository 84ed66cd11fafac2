/*
 * Holds width, color, size, shader name and a stored position as public fields, with width and
 * color preset.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace BelraVex
{
	public class UETerrainDebugParam
	{
        public float Width = 0.02f;
        public UnityEngine.Color Color = UnityEngine.Color.green;
        /// <summary>
        /// With no initializer, Size starts at zero and ShaderName at null.
        /// </summary>
        public float Size;
        public string ShaderName;
		public UnityEngine.Vector3 _DebugOldPos;
	}
}
