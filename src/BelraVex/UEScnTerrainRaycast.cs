/*
 * Two plain data holders with public fields and no behaviour: one keeps integer pairs and float
 * values, the other a terrain trace's start, end, delta, normal and fraction.
 */
using UnityEngine;
using BelraVex;

namespace BelraVex
{
    /*数据存储的类*/
    public class UETwoDDDA
    {
        public int iMajor;
        public int[] aSteps = new int[2];
        public int[] vStart = new int[2];
        public int[] vEnd = new int[2];
        public int[] s = new int[2];
        public float e;
        public float i;
        public float d;
        public float c;
    }

    public class UETerrainRaytrace
    {
        public Vector3 vStart;
        public Vector3 vEnd;
        public Vector3 vDelta;
        public Vector3 vNormal;//法线
        public float fFraction;//分量
    }

}
