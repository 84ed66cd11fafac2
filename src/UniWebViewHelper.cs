using UnityEngine;

//! @brief Helper class for UniWebView to determine current screen size.
public class UniWebViewHelper
{
	//! @brief Get the screen height, in pixel.
	public static int screenHeight {
		get {
			return Screen.height;
		}
	}


	//! @brief Get current screen width, in pixel.
	public static int screenWidth {
		get {
			return Screen.width;
		}
	}

	//! @brief Universal pixel to point converting method.
	//! @param pixel Float value for the point which needed to be converted.
	//! @param width True if pixel is along the x-axis. False if it is on y-axis.
	//! @return Integer value of the point.
	public static int ConvertPixelToPoint(float pixel, bool width)
	{
		// The pixel value is returned as points unchanged, only truncated, e.g. 10.9 gives 10. The
		// width flag does not change the result.
		return (int)pixel;
	}

}
