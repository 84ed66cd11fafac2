/*
 * Holds shared UI resource names as strings: sprite names for currencies, experience, points and
 * map markers, item names for gold and diamonds, and the world map texture folder path. Most are
 * const, and their values are compiled into callers. icon_reputation, icon_league_contri and
 * skill_skillPosition are static fields that can be reassigned at run time.
 */
using BelraVex;
using UnityEngine;

public class UIShareRes
{

    #region shareIconNames
    public const string icon_money = "common_ico_gold";
    public const string icon_diamond = "common_ico_diamond_gold";
    public const string icon_bind_diamond = "common_ico_diamond_blue";
    public const string icon_exp = "common_RewardEXP_ico";
    public const string icon_appearence_using = "appearance_ico_using";
    public const string icon_achievementPoint = "Item_Achievementnum";
    public const string icon_vitality = "Item_Strengthpoint";
    /// <summary>
    /// Static rather than const, so a run-time assignment is seen by every reader.
    /// </summary>
    public static string icon_reputation = "Generalize_Point_ico";
    public const string icon_justice = "Item_Store_Justice_Ico";
    public const string icon_honor = "Item_Store_Honor_Ico";
    public static string icon_league_contri = "LeagueContri";

    public const string item_gold = "Gold";
    public const string item_diamond_blue = "Item_Diamond_Blue";
    public const string item_diamond_gold = "Item_Diamond_Gold";

    public const string icon_team_Leader = "map_teammaster_ico";
    public const string icon_team_member = "map_teamer_ico";
    public const string icon_enemy = "map_enemy_ico";

    public const string battle_faction = "battle_ZhanChe_Ico";
    #endregion
    // 大地图贴图文件夹名字
    public const string WORLD_MAP_TEXTURE_PATH = "Interface&Atlas&Textures&Texture_Map&world";

    /// <summary>
    /// Has no initializer, so it stays null until some code assigns it.
    /// </summary>
    public static string skill_skillPosition;//“屏幕指示器”

}
