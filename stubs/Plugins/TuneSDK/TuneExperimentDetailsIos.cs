// Stand-in for the Tune SDK's TuneExperimentDetailsIos: the iOS experiment record that the
// TuneSDK classes in src/ derive from. The game reads none of its details.
using System;

namespace TuneSDK
{
	[Serializable]
	public class TuneExperimentDetailsIos
	{
	}
}
