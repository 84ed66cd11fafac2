/*
 * Declares plain data carriers with public fields and no behavior. One struct groups item fields,
 * another groups two cameras, a Rect and type settings, and a small enum follows.
 */
using UnityEngine;

public struct UEItemParam
{
    public GROWTHY_ITEM_TAG TAG;
    public string ITEM_ID;
    public string ITEM_NM;
    public string ILV;
    public string ILV_S;
    public GROWTHY_ITEM_ICAT CAT;
    public GROWTHY_ITEM_RSLT RSLT;
    public GROWTHY_ITEM_RSN RSN;
    public int ITEM_C;
    public string RSN_DTL;
    public int CDT;
    public string STR2;
}

public struct UEScreenShotParam
{
    public string Content;
    public string Shotfilename;
    /// <summary>
    /// Camera is a Unity reference type, so copying this struct shares the same Camera objects
    /// rather than duplicating them.
    /// </summary>
    public Camera UICamera;
    public Camera MainCamera;
    public Rect ShotRect;
    public UEWaterMarkType WMType;
    public UEConfig.ScreenShotType ShotType;
}

public enum UETalkType
{
    NONE = 0,
    TASK_FINISH = 1,
    TASK_SUB_TARGET_FINISH = 2,
}

