/*
 * Functions that skill expressions reach through registered keywords. Each takes up to three
 * string arguments and returns a float, which replaces the keyword call in the expression text
 * before Lua evaluates it.
 */
using System;
using UnityEngine;

public class SkillApi
{
    /// <summary>
    /// 取随机数
    /// </summary>
    public static float GetRand(string arg1, string arg2, string arg3)
    {
        // All three arguments are ignored. Each call gives a new value between 0 and 1.
        return UnityEngine.Random.Range(0f, 1f);
    }

    /// <summary>
    /// 使用角色buff中的等级参数
    /// </summary>
    /// <param name="strIdBuff">buff的ID.</param>
    /// <param name="arg2">参数2 默认不使用.</param>
    /// <param name="arg3">参数3 默认不使用 随便传 .</param>
    /// <returns></returns>
    public static float GetPlayerBuffLevel(string strIdBuff, string arg2, string arg3)
    {
        uint nIdBuff;
        // Returns 0 when the id does not parse as a uint, when there is no host player, or when
        // the player lacks that buff. An absent buff therefore counts as level 0.
        if (uint.TryParse(strIdBuff, out nIdBuff))
        {
            //角色buff索引
            if (UEGlobal.GetHostPlayer() != null)
            {
                BuffInfo buffInfo = UEGlobal.GetHostPlayer().GetBuffInfo(nIdBuff);

                if (buffInfo != null)
                {
                    return buffInfo.level;
                }
            }
            else
            {
                BelraVex.UELogMan.LogError("UEGlobal.GetHostPlayer() == null");
            }
        }
        else
        {
            BelraVex.UELogMan.LogError("parse id error : " + strIdBuff);
        }
       
        return 0;
    }
}
