using System;
using System.Collections.Generic;

namespace BelraVex
{
    /// <summary>
    /// Definitions shared by the action code: the time rounding of authored lifetimes, and the
    /// display names of the action layers (keyed by UEACTIONLAYER member name) for the profiler.
    /// </summary>
    public static class UEActionDef
    {
        /// <summary>
        /// Authored times are kept to whole milliseconds, the unit of play times.
        /// </summary>
        public static float FixCorrectTime(float time)
        {
            return (float)Math.Round(time * 1000.0) / 1000.0f;
        }

        /// <summary>
        /// UEACTIONLAYER name to the name of the animation layer with the same number.
        /// </summary>
        public static readonly Dictionary<string, string> AnimationLayerType = BuildAnimationLayerType();

        /// <summary>
        /// UEACTIONLAYER name to a short layer name.
        /// </summary>
        public static readonly Dictionary<string, string> ActionLayerType = BuildActionLayerType();

        private static Dictionary<string, string> BuildAnimationLayerType()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            foreach (UEACTIONLAYER layer in Enum.GetValues(typeof(UEACTIONLAYER)))
            {
                if (Enum.IsDefined(typeof(UEAnimationLayer), (int)layer))
                {
                    dic[layer.ToString()] = ((UEAnimationLayer)(int)layer).ToString();
                }
            }
            return dic;
        }

        private static Dictionary<string, string> BuildActionLayerType()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            foreach (UEACTIONLAYER layer in Enum.GetValues(typeof(UEACTIONLAYER)))
            {
                string name = layer.ToString();
                dic[name] = name.EndsWith("_LAYER") ? name.Substring(0, name.Length - "_LAYER".Length) : name;
            }
            return dic;
        }
    }
}
