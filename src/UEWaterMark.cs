/*
 * Builds the two watermark overlays from prefabs and builds the paths of screenshot files. Each
 * create call destroys the previous instance of its own kind, so at most one fixed and one flex
 * overlay exist at a time, and GetCamera reads the camera inside whichever one exists. The fixed
 * overlay goes on the overlay-on-top layer and is labelled with the host player id and the server
 * name. The flex overlay goes on the full-screen UI layer and shows the text the caller gives it.
 */
using BelraVex;
using UnityEngine;

public enum UEWaterMarkType {
    WMT_FIXED = 0,              //固定大小
    WMT_FLEX,                   //界面大小
}

public class UEWaterMark {

    /// <summary>
    /// A ScreenShot folder under the engine's persistent data path, fixed when the class is first
    /// initialised.
    /// </summary>
    public static string ScreenShotPath = BelraVexRoot.PersistentDataPath + "/ScreenShot";

    public const string SCREEN_SHOT_FULL_NAME = "ScreenShotFull.jpg";
    public const string SCREEN_SHOT_CAMERA_NAME = "ScreenShotCamera.jpg";
    public const string SCREEN_SHOT_WATERMARK_NAME = "ScreenShotOnlyWaterMark.jpg";

    private const string WATER_MARK_PATH_FLEX = "Interface&Dialog&WaterMark&UEWaterMarkFlex";
    private const string WATER_MARK_PATH_FIXED = "Interface&Dialog&WaterMark&UEWaterMarkFixed";

    private static GameObject mInstanceFlex = null;
    private static GameObject mInstanceFixed = null;

    /// <summary>
    /// Returns the first camera among the chosen instance's children. Returns null if that instance
    /// was never created or failed to instantiate, and for an unknown type.
    /// </summary>
    public static Camera GetCamera(UEWaterMarkType type) {
        switch (type) {
            case UEWaterMarkType.WMT_FIXED:
                return null == mInstanceFixed ? null : mInstanceFixed.GetComponentInChildren<Camera>();
            case UEWaterMarkType.WMT_FLEX:
                return null == mInstanceFlex ? null : mInstanceFlex.GetComponentInChildren<Camera>();
            default:
                return null;
        }
    }

    /// <summary>
    /// An unknown type leaves the file name empty, so the result is the folder path followed by a
    /// slash.
    /// </summary>
    public static string GetScreenShotPathName(UEConfig.ScreenShotType type) {
        string fileName = string.Empty;
        switch (type) {
            case UEConfig.ScreenShotType.SST_FULL:          fileName = UEWaterMark.SCREEN_SHOT_FULL_NAME;       break;
            case UEConfig.ScreenShotType.SST_MAINCAMERA:    fileName = UEWaterMark.SCREEN_SHOT_CAMERA_NAME;     break;
            case UEConfig.ScreenShotType.SST_WATERMARK:     fileName = UEWaterMark.SCREEN_SHOT_WATERMARK_NAME;  break;
            default: break;
        }
        return UEWaterMark.ScreenShotPath + "/" + fileName;
    }

    public static GameObject CreateWaterMarkFixed() {
        GameObject rpb = UEUITools.GetPrefab(WATER_MARK_PATH_FIXED);
        if (rpb == null) {
            UELogMan.LogError("cannot find ui path : UEWaterMark", LoggerFile.LF_DEFAULT);
            return null;
        }

        // A missing prefab has already returned null above without touching the old instance, so
        // the previous watermark stays in place in that case.
        if (null != mInstanceFixed)
        {
            GameObject.Destroy(mInstanceFixed);
            mInstanceFixed = null;
        }

        // If instantiation fails here, the old instance is already gone and null is returned.
        mInstanceFixed = UEMonoTools.Instantiate(rpb) as GameObject;
        if (null == mInstanceFixed) {
            return null;
        }

        NGUITools.SetLayer(mInstanceFixed, (int)Layer.UI_OVERLAYONTOP);

        //设置玩家和服务器信息
        long playerId = UEGlobal.GetHostPlayerID();

        UILabel[] infos = mInstanceFixed.GetComponentsInChildren<UILabel>();
        // Labels are filled in child order: the first gets the player id and the second the server
        // name. With fewer than two labels, none are changed.
        if (infos.Length >= 2)
        {
            infos[0].text = UEGlobal.GetHostPlayerID().ToString();
            infos[1].text = UEGlobal.GetCurServerName();
		}

        return mInstanceFixed;
    }

    public static GameObject CreateWaterMarkFlex(string contents) {
        GameObject rpb = UEUITools.GetPrefab(WATER_MARK_PATH_FLEX);
        if (rpb == null) {
            UELogMan.LogError("cannot find ui path : UEWaterMark", LoggerFile.LF_DEFAULT);
            return null;
        }

        if (null != mInstanceFlex) 
        {
            GameObject.Destroy(mInstanceFlex);
            mInstanceFlex = null;
        }

        mInstanceFlex = UEMonoTools.Instantiate(rpb) as GameObject;
        if (null == mInstanceFlex) {
            return null;
        }

        NGUITools.SetLayer(mInstanceFlex, (int)Layer.UI_FULLSCREENUI);

        // Only the first UILabel found under the instance receives the text.
        UILabel contentLabel = mInstanceFlex.GetComponentInChildren<UILabel>();
        if (contentLabel != null) {
            contentLabel.text = contents;
        }
        return mInstanceFlex;
    }
}
