using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// A pick ray: the ray, how far along it to look, and the nearest hit found so far.
    /// </summary>
    public class UERayTrace
    {
        public Ray ray;
        public float traceDist;
        public UETraceRt traceRt;

        public UERayTrace()
        {
            traceRt = new UETraceRt();
        }
    }
}
