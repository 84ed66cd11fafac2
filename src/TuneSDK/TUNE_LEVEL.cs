/*
 * Lists six levels, each valued at the number in its name.
 */
namespace TuneSDK
{
	public enum TUNE_LEVEL
	{
		TUNE_LEVEL_10 = 10,
		TUNE_LEVEL_25 = 25,
		TUNE_LEVEL_30 = 30,
		TUNE_LEVEL_40 = 40,
		TUNE_LEVEL_45 = 45,
		TUNE_LEVEL_50 = 50
	}
}
