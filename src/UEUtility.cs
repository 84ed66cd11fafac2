/*
 * Holds fixed colour tables and index constants for UI text. It maps item quality, object-name
 * type, league-name type and NPC template values to Color32 colours, colour tags or indices, and
 * also converts between yaw angles and vectors and gives a DPI scale. The Color32 table and the
 * tag table are parallel and indexed by the COLOR_IDX constants. mQualityColIdx maps quality 0–5
 * onto those indices. Object and league name colours are read as strings from
 * UEGlobal.GetClientSpecialConf() and fall back to white when that is null. Out-of-range inputs
 * fall back to white, "[-]", 0 or the first table entry rather than throwing.
 */
using System;
using UnityEngine;

public class UEUtility
{
    /// <summary>
    /// Baseline for GetDPIScale. A screen reporting 192 dpi gives a scale of 2.0.
    /// </summary>
    public const float STANDARD_DPI = 96.0f;

    // 预定义颜色
    static readonly UnityEngine.Color32[] mPreDefineColor = new UnityEngine.Color32[] {

            new UnityEngine.Color32(128, 128, 128, 255), // GRAY
            new UnityEngine.Color32(255, 255, 255, 255), // WHITE
            new UnityEngine.Color32(20, 200, 20, 255), // GREEN
            new UnityEngine.Color32(54, 140, 253, 255), // BLUE
            new UnityEngine.Color32(170, 85, 255, 255), // PURPLE
            new UnityEngine.Color32(234, 138, 9, 255), // ORANGE
            new UnityEngine.Color32(255, 0, 0, 255), // RED
            new UnityEngine.Color32(255, 196, 4, 255), // RESERVE1
            new UnityEngine.Color32(255, 255, 0, 255), // YELLOW
            new UnityEngine.Color32(170, 206, 255, 255), // LIGHTBLUE

    };

    /// <summary>
    /// Bounds lookups in both mPreDefineColor and mPreDefineColorStr, so it must equal the length
    /// of each, which is ten entries.
    /// </summary>
    public const int PRE_DEF_COL_NUM = 10; // 预定义颜色数量

    /// <summary>
    /// Indices into both colour tables. Their order must match the order of the table entries.
    /// </summary>
    public const int COLOR_IDX_GRAY = 0;
    public const int COLOR_IDX_WHITE = 1;
    public const int COLOR_IDX_GREEN = 2;
    public const int COLOR_IDX_BLUE = 3;
    public const int COLOR_IDX_PURPLE = 4;
    public const int COLOR_IDX_ORANGE = 5;
    public const int COLOR_IDX_RED = 6;
    public const int COLOR_IDX_RESERVE1 = 7;
    public const int COLOR_IDX_YELLOW = 8;
    public const int COLOR_IDX_LIGHTBLUE = 9;

    public const int MAX_ROLE_NUM = 3;

    /// <summary>
    /// Maps quality to colour index. There are six entries, so qualities 0–5 are valid. For
    /// example, quality 3 gives COLOR_IDX_BLUE, which is (54,140,253) and "[368cfd]".
    /// </summary>
    static readonly int[] mQualityColIdx = new int[]{
            COLOR_IDX_GRAY,
            COLOR_IDX_WHITE,
            COLOR_IDX_GREEN,
            COLOR_IDX_BLUE,
            COLOR_IDX_PURPLE,
            COLOR_IDX_ORANGE
        };

    /// <summary>
    /// Each tag is the hex of the Color32 entry at the same position. For example, GREEN
    /// (20,200,20) is "[14c814]".
    /// </summary>
    static readonly string[] mPreDefineColorStr = new string[] {

            "[808080]", // GRAY
            "[ffffff]", // WHITE
            "[14c814]", // GREEN
            "[368cfd]", // BLUE
            "[aa55ff]", // PURPLE
            "[ea8a09]", // ORANGE
            "[ff0000]", // RED
            "[ffc404]", // RESERVE1
            "[ffff00]", // YELLOW
            "[aaceff]", // LIGHTBLUE

    };

    // 对象名称颜色类型
    public const int OBJ_NAME_CLR_DEFAULT = 0;
    public const int OBJ_NAME_CLR_MONSTER_LV_LOW = 1;
    public const int OBJ_NAME_CLR_MONSTER_LV_EQUAL = 2;
    public const int OBJ_NAME_CLR_MONSTER_LV_HIGH = 3;
    public const int OBJ_NAME_CLR_MONSTER_DEADTH = 4;
    public const int OBJ_NAME_CLR_HOST_PLAYER_NORMAL = 5;
    public const int OBJ_NAME_CLR_ELSE_PLAYER_NORMAL = 6;
    public const int OBJ_NAME_CLR_PLAYER_DEADTH = 7;
    public const int OBJ_NAME_CLR_ENEMY_CAMP = 8;
    public const int OBJ_NAME_CLR_NEUTRAL_CAMP = 9;
    public const int OBJ_NAME_CLR_PROVOKE = 10;
    public const int OBJ_NAME_CLR_HOST_PLAYER_LEAGUE_WAR = 11;
    public const int OBJ_NAME_CLR_ELSE_PLAYER_LEAGUE_WAR = 12;
    /// <summary>
    /// Count of the object-name types above. GetObjectNameColor uses it as the bound when indexing
    /// the configured ObjNameClrs.
    /// </summary>
    public const int OBJ_NAME_CLR_NUM = 13;

    //社团名称颜色类型
    public const int LEAGUE_NAME_CLR_DEFAULT = 0;
    public const int LEAGUE_NAME_CLR_PURGATORY_OWNER = 1;
    public const int LEAGUE_NAME_CLR_OTHER_MAP_OWNER = 2;
    /// <summary>
    /// Count of league-name types. GetLeagueNameColor uses it to bound indices into LeagueNameClrs.
    /// </summary>
    public const int LEAGUE_NAME_CLR_NUM = 3;

    /// <summary>
    /// League name colours during an occupation war, as indices for GetLeagueNameColor: leagues
    /// not in the war keep the default colour.
    /// </summary>
    public enum NAME_COLOR_SCHEME
    {
        /// <summary>
        /// Each member equals a league colour constant, so casting it to int gives an index usable
        /// with GetLeagueNameColor.
        /// </summary>
        NAME_COLOR_OTHER = LEAGUE_NAME_CLR_DEFAULT,
        NAME_COLOR_ATTACKER = LEAGUE_NAME_CLR_PURGATORY_OWNER,
        NAME_COLOR_DEFENDER = LEAGUE_NAME_CLR_OTHER_MAP_OWNER,
    }


    // 头像离开选择时歪头距离
    static readonly float[] mProfUnSelectDist = new float[] {
            6.0f, 6.0f, 6.0f, 12.0f, 12.0f, 12.0f,
        };

    /// <summary>
    /// Must match the eight entries of mNPCTemplateColor, which GetNPCTemplateNameColorIndex bounds
    /// by it.
    /// </summary>
    private const int NPC_TEMPLATE_NAME_COLOR_NUM = 8;
    private static readonly int[] mNPCTemplateColor = new int[] {
                                                                    0,
                                                                    6,
                                                                    9,
                                                                    3,
                                                                    10,
                                                                    8,
                                                                    0,
                                                                    0
                                                                };

    public static UnityEngine.Color32 GetColor32(int index)
    {
        // Invalid indices return opaque white instead of throwing.
        if (index < 0 || index >= PRE_DEF_COL_NUM) return _defCol32;
        return mPreDefineColor[index];
    }

    static readonly UnityEngine.Color32 _defCol32 = new UnityEngine.Color32(255, 255, 255, 255);

    public static string GetColorStr(int index)
    {
        // Invalid indices return the fallback tag "[-]" instead of a colour.
        if (index < 0 || index >= PRE_DEF_COL_NUM) return _defColStr;
        return mPreDefineColorStr[index];
    }

    static readonly string _defColStr = "[-]";
    /// <summary>
    /// 获取可使用的颜色（默认白色）
    /// </summary>
    /// <param name="quality">物品判断</param>
    /// <returns></returns>
    public static UnityEngine.Color32 GetQualityColor32(int quality)
    {
        // Bounded by the quality table's length of six, not by PRE_DEF_COL_NUM. Quality 6
        // therefore yields white, although colour slot 6 exists.
        if (quality < 0 || quality >= mQualityColIdx.Length) return _defCol32;
        return mPreDefineColor[mQualityColIdx[quality]];
    }

    /// <summary>
    /// 获取可使用的颜色字符串
    /// </summary>
    /// <param name="quality">物品判断</param>
    /// <returns></returns>
    public static string GetQualityColorStr(int quality)
    {
        if (quality < 0 || quality >= mQualityColIdx.Length) return _defColStr;
        return mPreDefineColorStr[mQualityColIdx[quality]];
    }

    public static string GetDefaultColorString()
    {
        return _defColStr;
    }

    public static string GetQualityName(int quality)
    {
        // Out-of-range quality gives an empty string. Qualities 0–5 fetch the text stored under
        // the matching colour key through UEGlobal.GetString.
        if (quality < 0 || quality >= mQualityColIdx.Length) return string.Empty;
        string qualityColorStr = string.Empty;
        switch (quality)
        {
            case 0:
                qualityColorStr = UEGlobal.GetString("GRAY");
                break;
            case 1:
                qualityColorStr = UEGlobal.GetString("WHITE");
                break;
            case 2:
                qualityColorStr = UEGlobal.GetString("GREEN");
                break;
            case 3:
                qualityColorStr = UEGlobal.GetString("BLUE");
                break;
            case 4:
                qualityColorStr = UEGlobal.GetString("PURPLE");
                break;
            case 5:
                qualityColorStr = UEGlobal.GetString("ORANGE");
                break;
        }
        return qualityColorStr;
    }

    // 获取头像离开选择时歪头的距离
    public static float GetProfUnSelectDist(int prof)
    {
        // Profession 0, negatives and values of 6 or more all use entry 0. Values 1–5 index
        // directly, so prof 3 gives 12.0.
        if (prof <= 0 || prof >= 6) return mProfUnSelectDist[0];
        return mProfUnSelectDist[prof];
    }

    public static UnityEngine.Color32 GetObjectNameColor(int idx)
    {
        // Any out-of-range idx falls back to entry 0 of the configured list.
        int colIdx = 0;
        if (idx >= 0 && idx < OBJ_NAME_CLR_NUM)
        {
            colIdx = idx;
        }


        if (UEGlobal.GetClientSpecialConf() != null)
        {
            // The configured entry is a string that UEUITools.CovertStringToColor turns into the
            // colour.
            return UEUITools.CovertStringToColor(UEGlobal.GetClientSpecialConf().ObjNameClrs[colIdx]);
        }
        else
        {
            // Used while no client config is available. Color.white converts implicitly to
            // Color32.
            return Color.white;
        }
    }

    public static UnityEngine.Color32 GetLeagueNameColor(int idx)
    {
        // Out-of-range idx falls back to entry 0.
        int colIdx = 0;
        if (idx >= 0 && idx <LEAGUE_NAME_CLR_NUM)
        {
            colIdx = idx;
        }


        if (UEGlobal.GetClientSpecialConf() != null)
        {
            // Reads the league colour string from the same client config as object names.
            return UEUITools.CovertStringToColor(UEGlobal.GetClientSpecialConf().LeagueNameClrs[colIdx]);
        }
        else
        {
            return Color.white;
        }
    }

    

    public static int GetNPCTemplateNameColorIndex(int namecolor)
    {
        // Out-of-range values return 0. Others return the table entry directly.
        if (namecolor < 0 || namecolor >= NPC_TEMPLATE_NAME_COLOR_NUM)
        {
            return 0;
        }
        return mNPCTemplateColor[namecolor];
    }

    /// <summary>
    /// 将一个单位向量转换成Yaw值
    /// </summary>
    /// <param name="vec">单位向量</param>
    /// <returns>以度为单位的值</returns>
    public static float Vector3ToYaw(Vector3 vec)
    {
        // The vector is flattened to the XZ plane, so only horizontal direction counts. Atan2(x,
        // z) measures from +z toward +x, so (1,0,0) gives 90 and (0,0,-1) gives 180.
        vec.y = 0;
        vec.Normalize();
        return 180 / (Mathf.PI) * Mathf.Atan2(vec.x, vec.z);
    }

    /// <summary>
    /// Yaw值修正到-180——180间，方便其他系统进行插值计算
    /// </summary>
    /// <param name="fYaw">Yaw值，单位为度</param>
    /// <returns>修正后的值</returns>
    public static void ClampYaw(ref float fYaw)
    {
        const float fInv360 = 1.0f / 360.0f;
        int loop;

        // Values already within [-180, 180] are left untouched. Others are shifted by 180, wrapped
        // into [0, 360) and shifted back. For example, 190 becomes 370, one loop brings it to 10,
        // and the result is -170. Likewise, -190 becomes -10, one loop brings it to 350, and the
        // result is 170.
        if (fYaw < -180.0f || fYaw > 180.0f)
        {
            fYaw = fYaw + 180;
            if (fYaw < 0)
            {
                loop = (int)(-fYaw * fInv360) + 1;
                fYaw = fYaw + 360 * loop;
            }
            else
            {
                loop = (int)(fYaw * fInv360);
                fYaw = fYaw - 360 * loop;
            }
            fYaw = fYaw - 180;
        }
    }

    /// <summary>
    /// 将一个角度转换成一个二维的方向向量
    /// </summary>
    /// <param name="fYaw">要转换的角度</param>
    /// <returns>转换后的方向向量</returns>
    public static Vector3 YawToVector(float fYaw)
    {
        // Multiplies by π/180 to convert degrees to radians.
        float fRadian = fYaw * 0.017453292f;

        Vector3 vec;

        // Scaled by 10 and then normalised, so the result is the unit vector (sin, 0, cos).
        // YawToVector(90) gives (1,0,0), the inverse of Vector3ToYaw.
        vec.x = 10f * Mathf.Sin(fRadian);
        vec.z = 10f * Mathf.Cos(fRadian);
        vec.y = 0;

        vec.Normalize();

        return vec;
    }

    // 获得dpi比
    public static float GetDPIScale()
    {
        // The scale follows whatever Screen.dpi reports, so a reported 0 dpi yields a scale of 0.
        return (float)Screen.dpi / STANDARD_DPI;
    }
}
