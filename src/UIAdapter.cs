/*
 * Chooses between phone and tablet layout once, in the constructor, using screen aspect ratio and,
 * on mobile, the size that UEUITools.GetScreenSize reports; IsPhone returns the cached answer.
 */
using UEPlatform;

public class UIAdapter
{
	private const float PAD_PHONE_SCREEN_SIZE				= 6.5f;			// 平板与手机的最低区分尺寸
	private const float PAD_PHONE_WH_RATIO					= 1.6f;			// 平板与手机的最低区分比例，若小于该值则为平板
	/// <summary>
	/// Subtracted from the ratio threshold, which makes the real cutoff 1.59.
	/// </summary>
	private const float PAD_PHONE_WH_RATIO_DIFF_MIN			= 0.01f;


    private  float mWidthHeightRatio                    = 0.0f;			// 窗口宽高比
    private  bool  mIsPhone                             = false;
    private  float mScreenSize                          = 0.0f;


    public UIAdapter()
    {
        // Example: 1920x1080 gives about 1.78, and 1024x768 gives about 1.33.
        mWidthHeightRatio     = (float)UnityEngine.Screen.width / UnityEngine.Screen.height;
        

        if(IsOnMobileDevice())
        {
            mScreenSize = UEUITools.GetScreenSize();
            // A size of 6.5 or more always counts as a tablet, whatever the aspect ratio.
            if(mScreenSize >= PAD_PHONE_SCREEN_SIZE)
            {
                mIsPhone = false;
            }
            else
            {
                // Example: a size of 6.0 at 1920x1080 gives 1.78 ≥ 1.59, which counts as a phone;
                // at 1024x768 the ratio is 1.33, which counts as a tablet.
                mIsPhone = mWidthHeightRatio >= (PAD_PHONE_WH_RATIO - PAD_PHONE_WH_RATIO_DIFF_MIN);
            }
        }
        else
        {
            if(UEPlatform.Platform.EnableUIAdapterOnPC)
            {
                mIsPhone = mWidthHeightRatio >= (PAD_PHONE_WH_RATIO - PAD_PHONE_WH_RATIO_DIFF_MIN);
            }
            else
            {
                mIsPhone = false;
            }
        }
    }

    public bool  IsPhone()
    {
        return mIsPhone;
    }

    // 是否使用移动端
    public bool IsOnMobileDevice()
    {
        // Always returns true, so the constructor takes the mobile branch.
        return true;
    }
}
