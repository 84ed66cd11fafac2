// Stand-in for the Tune SDK's TuneExperimentDetails: the experiment record, made from the Android
// Java object or the iOS record. The game reads none of its details, so it keeps none.
using UnityEngine;

namespace TuneSDK
{
	public class TuneExperimentDetails
	{
		public TuneExperimentDetails(AndroidJavaObject experimentDetails)
		{
		}

		public TuneExperimentDetails(TuneExperimentDetailsIos experimentDetails)
		{
		}
	}
}
