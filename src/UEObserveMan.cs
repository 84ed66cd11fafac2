/*
 * Keeps one shared record of the player being observed, filled from two server messages.
 * setDemoPlayerInfo stores looks, power, level and league, and setExtPropInfo stores the extended
 * properties. is_getAllInfo reports whether a target id is set and both parts plus the inventory
 * flag have arrived. Release clears the flags and rebuilds the holders for the next target.
 */
using UnityEngine;
public class UEObserveMan
{
    protected UEObserveMan()
    {
        Demoinfo = new DemoPlayerInfo();
        _ivtrItems = new UEIvtrItem[10];
        ExtProp = new UEHostDef.HostProp();
    }
    public long ObservePlayerId;
    private static UEObserveMan mInstance = new UEObserveMan();
    public static UEObserveMan Get()
    {
        if (mInstance == null)
            return new UEObserveMan();
        return mInstance;
    }
    public void Release()
    {
        // ObservePlayerId, Power, level, MaxHP and the other plain fields keep their values.
        // is_getAllInfo still turns false because isGetInfo and isGetIvtr are cleared.
        isGetInfo = false;
        isGetIvtr = false;
        Name = string.Empty;
        Demoinfo = new DemoPlayerInfo();
        _ivtrItems = new UEIvtrItem[10];
        ExtProp = new UEHostDef.HostProp();
    }
    /// <summary>
    /// Ten inventory slots. isGetIvtr is public and no method here sets it true, so whoever fills
    /// these slots must set it.
    /// </summary>
    public UEIvtrItem[] _ivtrItems;
    public bool isGetIvtr;
    public UEHostDef.HostProp ExtProp;
    public DemoPlayerInfo Demoinfo;
    public int MaxHP;
    public int MaxMP;
    public string Name;
    public int Power;
    public float fatigue;
    public int level;
    public long leagueId;
    public int leagueCast;
    /// <summary>
    /// All four conditions must hold, and an id of 0 means there is no target.
    /// </summary>
    public bool is_getAllInfo()
    {
        if (ObservePlayerId == 0)
            return false;
        if (false == isGetIvtr)
            return false;
        if (false == isGetInfo)
            return false;
        if (false == ExtProp.IsInited)
            return false;
        return true;
    }
    private bool isGetInfo;
    public void setDemoPlayerInfo(UEGSS2CPlayerInfoForObserve cmd = null)
    {
        if (Demoinfo == null)
        {
            Demoinfo = new DemoPlayerInfo();
        }
        Demoinfo.pid = 29;
        Demoinfo.gender = cmd.gender;
        Demoinfo.profession = cmd.info.profession;
        Demoinfo.skinId = cmd.info.skinId;
        Demoinfo.effectLvl = cmd.effectlevel;
        Power = cmd.info.power;
        level = cmd.info.level;
        leagueId = cmd.leagueId;
        leagueCast = cmd.leagueCast;
        isGetInfo = true;

    }
    public void setExtPropInfo(UEGSS2CPlayerExtProp cmd)
    {
        // A fresh HostProp is built each time so that no field from an earlier target carries
        // over. MaxHP, MaxMP and fatigue go to fields of this class instead.
        ExtProp = new UEHostDef.HostProp();
        MaxHP = cmd.maxHp;
        MaxMP = cmd.maxMp;
        ExtProp.maxXP = cmd.maxXp;
        ExtProp.hpGen = cmd.hpGen;
        ExtProp.mpGen = cmd.mpGen;
        ExtProp.xpGen = cmd.xpGen;
        ExtProp.propDmg= cmd.propDmg;
        ExtProp.propDef=cmd.propDef;
        ExtProp.luckHealRate=cmd.luckHealRate;
        ExtProp.master=cmd.master;
        ExtProp.resist=cmd.resist;
        ExtProp.runSpeed=cmd.runSpeed;
        ExtProp.mountSpeed=cmd.mountSpeed;
        ExtProp.flySpeed=cmd.flySpeed;
        ExtProp.attack=cmd.attack;
        ExtProp.armor=cmd.armor;
        ExtProp.dmgLow=cmd.dmgLow;
        ExtProp.dmgHigh=cmd.dmgHigh;
        ExtProp.def=cmd.def;
        ExtProp.specDamage=cmd.specDamage;
        ExtProp.specDefense=cmd.specDefense;
        ExtProp.dmgRatio=cmd.dmgRatio;
        ExtProp.critRate=cmd.critRate;
        ExtProp.critDmgRatio=cmd.critDmgRatio;
        ExtProp.impairCritRate=cmd.impairCritRate;
        ExtProp.impairCritDmgRatio=cmd.impairCritDmgRatio;
        ExtProp.luckDmgRate=cmd.luckDmgRate;
        ExtProp.directDmgRate=cmd.directDmgRate;
        ExtProp.expAddon=cmd.expAddon;
        ExtProp.healAddon =cmd.healAddon;
        fatigue = cmd.fatigue;
        // IsInited is set last, after every field has been copied.
        ExtProp.IsInited = true;
    }

}
