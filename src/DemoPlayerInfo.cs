/*
 * Plain data record for one demo character: id, gender, profession, weapon, skin, effect level, a
 * create-role flag and a callback.
 */
using System;
using UnityEngine;
using BelraVex;

/// <summary>
/// 显示demo单个人物信息
/// </summary>
public class DemoPlayerInfo
{
    public Int64 pid;
    public int gender;
    public int profession;
    public UInt32 weaponId;
    public UInt32 skinId;
    public Int32 effectLvl;
    public bool createrole;
    public System.Action<BelraVex.UEEntityMessageParam> loadedCallBack;
}
