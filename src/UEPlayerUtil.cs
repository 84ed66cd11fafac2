/*
 * Static helpers that turn profession and gender codes into asset paths, localization keys and
 * icon names. They also answer questions about the host's current world, dungeon, experience and
 * fatigue from global config. Profession codes 1 to 5 appear in each switch, with 4 and 5 listed
 * in swapped order, and most lookups return null for a code outside the table. The weapon-enhance
 * helpers apply configured textures and shader values to a weapon's material and replace the
 * weapon's bound effect. That effect is handed back through a ref parameter, which the caller
 * keeps between calls.
 */
using UnityEngine;
using System;
using BelraVex;

public class UEPlayerUtil {

    /// <summary>
    /// Gender 0 is male and any other value is female; a profession outside 1 to 5 leaves an empty
    /// body name, so prof 7 with gender 1 gives
    /// Model&amp;Player&amp;base&amp;female&amp;body&amp;.mod.
    /// </summary>
    public static string GetPlayerModelPath(int gender, int prof)
    {
        string genderStr = gender == 0 ? "male" : "female";
        string pathBodyName = string.Empty;
        switch (prof)
        {
            case 1:
                pathBodyName = "Warrior";
                break;
            case 2:
                pathBodyName = "Demon";
                break;
            case 3:
                pathBodyName = "Mage";
                break;
            case 5:
                pathBodyName = "Archer";
                break;
            case 4:
                pathBodyName = "Dancer";
                break;
            default:
                break;
        }
        return string.Format("Model&Player&base&{0}&body&{1}.mod", genderStr, pathBodyName);
    }

    /// <summary>
    /// Forty degrees in radians, about 0.698; the push velocity constant is twice that, about
    /// 1.396.
    /// </summary>
    public const float PITCH_ANG_WING = (float)(Math.PI * 40 / 180);
    public const float PUSH_PITCH_VEL_WING = PITCH_ANG_WING * 2;

    /// <summary>
    /// Inclusive range of instance ids that IsDungeonInstanceId treats as dungeons.
    /// </summary>
    private const int DUNGEON_INSTANCE_ID_BEGIN = 101;
    private const int DUNGEON_INSTANCE_ID_END = 500;
    public static string GetProfessionName(int prof)
    {
        // The key comes from GetProfChar, so prof 1 looks up WARRIOR; codes outside 0 to 5 produce
        // a null key.
        return UEGlobal.GetString(UEPlayerUtil.GetProfChar(prof));
    }

    public static string GetLineDesc(int line)
    {
        return line + UEGlobal.GetString("ROLE_LINE");
    }

    public static string GetProfChar(int prof)
    {
        string ret = null;
        switch (prof)
        {
            case 0:
                ret = "INVALID";
                break;
            case 1:
                ret = "WARRIOR";
                break;
            case 2:
                ret = "DEMON";
                break;
            case 3:
                ret = "MAGE";
                break;
            case 5:
                ret = "ARCHER";
                break;
            case 4:
                ret = "DANCER";
                break;
            default:
                break;
        }
        return ret;
    }

    public static string GetRealBranchName(int prof, int branch)
    {
        // Branch 1 or 2 is first resolved per profession, then the element index is named. For
        // example, prof 2 with branch 1 resolves to 4 and gives DARK, while an unresolved -1 gives
        // null.
        int realBranch = UEPlayerUtil.GetProfRealBranch(prof, branch);
        string ret = null;
        switch (realBranch)
        {
            case 0:
                ret = "WATER";
                break;
            case 1:
                ret = "FIRE";
                break;
            case 2:
                ret = "WIND";
                break;
            case 3:
                ret = "BRIGHT";
                break;
            case 4:
                ret = "DARK";
                break;
            default:
                break;
        }

        return ret;
    }

    public static string GetGenderName(int gender)
    {
        return UEGlobal.GetString(gender == 0 ? "GENDER_MALE" : "GENDER_FEMALE");
    }

    public static string GetGenderIconName(int gender)
    {
        return gender == 0 ? "appearance_male_btn_down" : "appearance_female_btn_down";
    }

    public static int GetProfGenderOpenState(int prof, int gender)
    {
        // Returns 0 when the login-role config or the prof/gender entry is missing, and the
        // entry's open value otherwise.
        UELoginRoleConf cfg = UEXmlConfigMan.GetInstance().GetConfig<UELoginRoleConf>(UEXmlConfigMan.ConfigType.LoginRole);
        if (cfg == null)
            return 0;
        UELoginRoleConf.CreateRoleInfo info = cfg.GetCreateRoleInfo(prof, gender);
        if (info == null)
            return 0;

        return info.open;
    }

    /// <summary>
    /// 获得职业对应的分支真值
    /// </summary>
    static public int GetProfRealBranch(int prof, int branch)
    {
        // Each profession owns two element indices, picked by branch 1 or 2; professions 3 and 5
        // share the pair 1 and 0. Any other branch, prof 0 or an unknown code yields -1.
        int branch1 = -1;
        int branch2 = -1;
        switch (prof)
        {
            case 0:
                break;
            case 1:
                branch1 = 2;
                branch2 = 3;
                break;
            case 2:
                branch1 = 4;
                branch2 = 1;
                break;
            case 5:
                branch1 = 1;
                branch2 = 0;
                break;
            case 3:
                branch1 = 1;
                branch2 = 0;
                break;
            case 4:
                branch1 = 3;
                branch2 = 4;
                break;
            default:
                break;

        }
        if (branch == 1)
        {
            return branch1;
        }
        else if (branch == 2)
        {
            return branch2;
        }

        return -1;
    }

    public static float GetMoveActPlaySpeed(float speed, bool fighting)
    {
        // Without special-id config the animation plays at normal speed, 1.0.
        float playSpeed = 1.0f;

        SPECIAL_ID_CONFIG cfg = UEDataUtil.GetSpecialIDConfig();
        if (cfg == null)
            return playSpeed;

        // Play speed is the actual speed divided by the configured run speed for the current mode,
        // so speed 9 against a run speed of 6 gives 1.5 before it goes through
        // UEMathUtil.ClampFloor with 0.5.
        if (fighting)
        {
            playSpeed = speed / cfg.playerBattleRunSpeed;
        }
        else
        {
            playSpeed = speed / cfg.playerRunSpeed;
        }

        UEMathUtil.ClampFloor(ref playSpeed, 0.5f);

        return playSpeed;
    }

    public static bool IsDungeonInstanceId(int instanceId)
    {
        // Both bounds are inclusive, so 101 and 500 count while 100 and 501 do not.
        return instanceId >= DUNGEON_INSTANCE_ID_BEGIN && instanceId <= DUNGEON_INSTANCE_ID_END;
    }

    public static bool IsHostInInstance()
    {
        if (UEGlobal.GetCurWorld() != null)
        {
            return IsDungeonInstanceId(UEGlobal.GetCurWorld().InstanceID);
        }

        return false;
    }

    public static bool IsHostInPVEInstance()
    {
        // Any dungeon instance that is not arena 3v3, battle or chaos war counts as PVE, including
        // the newbie dungeon and the case where no dungeon object exists.
        return IsHostInInstance() && !IsHostInPVPInstance();
    }

    public static bool IsHostInNewbieInstance()
    {
        // Needs both a dungeon-range instance id and a dungeon object of type NEWBIE.
        return IsHostInInstance() && UEGlobal.GetDungeon() != null && UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.NEWBIE;
    }

    public static bool IsHostInPVPInstance()
    {
        if (!IsHostInInstance())
        {
            return false;
        }
        // Inside a dungeon-range instance with no dungeon object, the answer is false.
        UEDungeon dungeon = UEGlobal.GetDungeon();
        if (dungeon == null)
        {
            return false;
        }

        if (dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.ARENA3V3 ||
            dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE ||
            dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.CHAOS_WAR)
        {
            return true;
        }
        return false;
    }

    public static bool IsHostInLeagueWarRegion()
    {
        UEWorld world = UEGlobal.GetCurWorld();
        if (world != null)
        {
            return world.IsInLeagueWarRegion();
        }

        return false;
    }

    public static string GetHeadIcon(int prof, int gender)
    {
        // Falls back to an empty string, not null, when the config or entry is missing.
        UELoginRoleConf cfg = UEXmlConfigMan.GetInstance().GetConfig<UELoginRoleConf>(UEXmlConfigMan.ConfigType.LoginRole);
        if (cfg != null)
        {
            var info = cfg.GetCreateRoleInfo(prof, gender);
            if (info != null)
            {
                return info.icon;
            }
        }

        return string.Empty;
    }

    // 职业武器光效父级节点名
    public static string GetProfWeaponEffectParentName(int prof)
    {
        // 梦魇：CC_Weapon
        // 其他：CC_Base
        if (prof == 2)
        {
            return "CC_Weapon";
        }
        return "CC_Base";
    }

    // 强化后的武器使用中心UV color扩散偏移流动效果shader
    // 强化等级为0时需要处理关闭现有光效，为1时开启光效
    public static void HandelWeaponEnhanceData(GameObject weaponObj, int prof, Texture effectTex, Texture distortTex, UEWeaponEnhanceConf.WeaponEnhanceSetting settings, int LV, ref BelraVex.UEEffect effect)
    {
        // Without a weapon or settings nothing is touched, including any existing effect.
        if (weaponObj == null || settings == null)
            return;

        // Inactive children are included, and only the first renderer found is recoloured.
        MeshRenderer[] mrs = weaponObj.GetComponentsInChildren<MeshRenderer>(true);
        MeshRenderer mr = mrs.Length > 0 ? mrs[0] : null;
        if (mr != null)
        {
            Material sharedMat = mr.sharedMaterial;
            if (sharedMat != null && sharedMat.shader != null)
            {
                // Any shader whose name contains UE/Weapon/Weapon passes; other shaders are logged
                // and left alone, but the effect step below still runs.
                if (sharedMat.shader.name.Contains("UE/Weapon/Weapon") || sharedMat.shader.name.Contains("UE/Weapon/Weapon_cull_off"))
                {
                    // In Unity, reading material gives this renderer its own material instance, so
                    // the change does not reach other objects that use the shared material.
                    Material mat = mr.material;
                    if (LV == 0)
                    {
                        ResetWeaponMaterialData(mat);
                    }
                    else
                    {
                        SetWeaponMaterialEnhanceData(mat, settings, effectTex, distortTex);
                    }
                }
                else
                {
                    UELogMan.LogError("weapon shader error! weapon name " + weaponObj.name + " shader is " + sharedMat.shader.name);
                }
            }
            else
            {
                UELogMan.LogError("weapon renderer is null or shader is null!");
            }
        }

        // If the parent node is not found, the existing effect is kept and no new one is made.
        Transform effectParent = UEGameObjectUtil.GetGameObjectTransform(weaponObj, GetProfWeaponEffectParentName(prof));
        if (effectParent != null)
        {
            // The old effect is always destroyed before a new one is considered, so level 0 or an
            // empty bindEffectName leaves the caller holding null.
            if (effect != null)
            {
                effect.Destroy();
                effect = null;
            }

            if (LV != 0 && !string.IsNullOrEmpty(settings.bindEffectName))
            {
                effect = new BelraVex.UEEffect();
                effect.Parent = effectParent;
                // The effect name from the settings is appended to a fixed weapon-upgrade prefab
                // folder.
                effect.PathName = "Effect&weapon_shengji&Prefabs&" + settings.bindEffectName;
                effect.LoadType = BelraVex.UEENTITY_LOAD_TYPE.NO_WAITING;
                effect.Visible = true;
                effect.FollowBindPoint = true;
                effect.Scale = Vector3.one;
                effect.Load();
            }
        }
    }
    private static void ResetWeaponMaterialData(Material mat)
    {
        if (mat == null)
            return;

        // Only the two textures are cleared; tint, scroll and force values set earlier stay on the
        // material.
        mat.SetTexture("_effectMap", null);
        mat.SetTexture("_NoiseTex", null);
    }
    private static void SetWeaponMaterialEnhanceData(Material mat, UEWeaponEnhanceConf.WeaponEnhanceSetting setting, Texture effectTex, Texture distortTex)
    {
        if (mat == null || setting == null)
            return;

        // tilling1 and offset1 go to the effect map, and tilling2 and offset2 go to the noise
        // texture.
        mat.SetTexture("_effectMap", effectTex);
        mat.SetTextureScale("_effectMap", setting.tilling1);
        mat.SetTextureOffset("_effectMap", setting.offset1);

        mat.SetTexture("_NoiseTex", distortTex);
        mat.SetTextureScale("_NoiseTex", setting.tilling2);
        mat.SetTextureOffset("_NoiseTex", setting.offset2);

        mat.SetColor("_tintColor", setting.tintColor);

        mat.SetFloat("_HeatTime", setting.heatTime);
        mat.SetFloat("_ForceX", setting.strengthX);
        mat.SetFloat("_ForceY", setting.strengthY);
        mat.SetFloat("_ScrollX", setting.speedX);
        mat.SetFloat("_ScrollY", setting.speedY);

        mat.SetColor("_weaponTintColor", setting.weaponTintColor);
    }

    // 职业图片
    public static string GetProfIcon(int prof)
    {
        string ret = null;
        switch (prof)
        {
            case 0:
                ret = string.Empty;
                break;
            case 1:
                ret = "Common_Prof_Ico_1";
                break;
            case 2:
                ret = "Common_Prof_Ico_2";
                break;
            case 3:
                ret = "Common_Prof_Ico_3";
                break;
            case 5:
                ret = "Common_Prof_Ico_4";
                break;
            case 4:
                ret = "Common_Prof_Ico_5";
                break;
            default:
                break;
        }
        return ret;
    }

    // 排名图片
    public static string GetRankSprite(int rank)
    {
        // Ranks 1 to 3 each have their own sprite; every other value, including 0 and negatives,
        // gets the shared after sprite.
        string ret = null;
        if (rank == 1)
        {
            ret = "common_rank_first_ico";
        }
        else if (rank == 2)
        {
            ret = "common_rank_second_ico";
        }
        else if (rank == 3)
        {
            ret = "common_rank_third_ico";
        }
        else
        {
            ret = "common_rank_after_ico";
        }
        return ret;
    }

    // 根据需求的新的专职图片
    public static string GetProfIconNew(int prof, int gender)
    {
        string ret = null;
        switch (prof)
        {
            // Profs 1 and 3 depend on gender 0 or 1 and give null for any other gender. Profs 2
            // and 4 ignore gender, profs 0 and 5 give an empty name, and unknown codes give null.
            case 0:
                ret = string.Empty;
                break;
            case 1:
                if (0 == gender)
                {
                    ret = "role_male_zhanshi";
                }
                else if (1 == gender)
                {
                    ret = "role_female_zhanshi";
                }
                break;
            case 2:
                ret = "role_male_shoumo";
                break;
            case 3:
                if (0 == gender)
                {
                    ret = "role_male_fashi";
                }
                else if (1 == gender) 
                {
                    ret = "role_female_fashi";
                }
                break;
            case 5:
                ret = string.Empty;
                break;
            case 4:
                ret = "role_female_wuniang";
                break;
            default:
                break;
        }
        return ret;
    }

    public static bool DoHaveDoubleWeapon(int prof)
    {
        // Only profession 2 counts as dual-wielding, the same code that
        // GetProfWeaponEffectParentName sends to CC_Weapon.
        if (prof == 2)
        {
            return true;
        }
        return false;
    }

    public static float GetExp(out long curExp, out long needExp)
    {
        curExp = 0;
        needExp = 0;

        UEHostPlayer host = UEGlobal.GetHostPlayer();
        PLAYER_LEVELEXP_CONFIG cfg = UEDataUtil.GetPlayerLevelExpConfig();
        // The host level is used directly as an index into player_levels, so it is range-checked
        // against the array first.
        if (host != null && cfg != null && cfg.player_levels != null && 
            host.Level >= 0 && host.Level < cfg.player_levels.Length)
        {
            needExp = cfg.player_levels[host.Level].need_exp;
            curExp = host.ExtProp.exp;
            // Returns progress through the current level, so 500 of 2000 gives 0.25; if any data
            // is missing, both outputs stay 0 and 0 is returned.
            return (float)curExp / needExp;
        }

        return 0;
    }

    public static int GetFatigueLevel(int fatigue)
    {
        int level = 0;       
        FATIGUE_CONFIG cfg = UEDataUtil.GetFatigueConfig();
        if (cfg == null)
        {
            return level;
        }
        // Treats level_data[0] and level_data[1] as rising thresholds, so the result is 0, 1 or 2.
        // With thresholds 50 and 100, fatigue 70 passes the first, fails the second and gives 1.
        while (level < 2 && fatigue >= cfg.level_data[level].fatigue_value)
        {
            ++level;
        }

        return level;
    }

    // 检测是否可以领取虚空战场任务(策划需求)
    public static void CheckCanReceiveLeagueWarTask()
    {
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        if (hostTask == null)
        {
            return;
        }
        LEAGUE_ACTIVITY_CONFIG config = UEDataUtil.GetLeagueActivityConfig();
        // The task id from config is cast to uint; when the host can take the task manually, a
        // notify dialog opens and the task is added to it.
        if (config != null && hostTask.CheckCanReceiveTaskMannually((uint)config.freewar_buff_task_id, false))
        {
            DlgNewTaskNotify dlg = UEGlobal.GetUIMan().OpenDialog<DlgNewTaskNotify>(false);
            if (dlg != null)
            {
                dlg.AddNewTask((uint)config.freewar_buff_task_id);
            }
        }
    }
}
