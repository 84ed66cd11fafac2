// Stand-in for detour's Globals (the C# Recast/Detour port): status tests, vector copy and the node-pool hash.
namespace detour
{
	public static class Globals
	{
		/// <summary>Status bits: the high bit marks a failure, the next one a success.</summary>
		public const uint DT_FAILURE = 1u << 31;
		public const uint DT_SUCCESS = 1u << 30;

		/// <summary>Ends a bucket chain of dtNodePool.</summary>
		public const ushort DT_NULL_IDX = 0xffff;

		public static bool dtStatusFailed(uint status)
		{
			return (status & DT_FAILURE) != 0;
		}

		/// <summary>dest = a (three floats).</summary>
		public static void dtVcopy(float[] dest, float[] a)
		{
			dest[0] = a[0];
			dest[1] = a[1];
			dest[2] = a[2];
		}

		/// <summary>Spreads a reference over all bits, so that masking it gives even buckets.</summary>
		public static uint dtHashRef(uint a)
		{
			a ^= a >> 16;
			a *= 0x7feb352d;
			a ^= a >> 15;
			a *= 0x846ca68b;
			a ^= a >> 16;
			return a;
		}
	}
}
