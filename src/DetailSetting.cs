/*
 * Holds display and loading limits as plain settable properties with no validation, so each one
 * starts as the language default (zero, false or null) until it is assigned. The array properties
 * stay null until a caller assigns them. The two static lists are shared by every instance rather
 * than stored per setting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DetailSetting
{
    public DetailSetting()
    {
    }

    public int EffectLevel { get; set; }
    public int ShadowLevel { get; set; }
    public int PlayerMaxShowNum { get; set; }
    public int NPCMaxShowNum { get; set; }
    public float MatterViewRadius { get; set; }
    public float GrassViewRadius { get; set; }
    //屏幕最多显示名字的距离
    public float NameShowRadius { get; set; }
    //屏幕最多显示名字的数量
    public int NpcNameMaxNum { get; set; }
    public Int32[] ChatMsgMaxNums { get; set; }
    public bool IsLoadUITexture { get; set; }
    public bool[] IsLoadUIModels { get; set; }
    public bool IsCacheDemoPlayer { get; set; }
    public bool[] IsLoadEffects { get; set; }
    public bool IsMusicOn { get; set; }
    public bool IsSoundOn { get; set; }
    public float HomeLandObjViewRadius { get; set; }
    public static List<string> ConstTextures { get; set; }
    public static List<string> EffectList { get; set; }
}
