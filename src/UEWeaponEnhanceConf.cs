/*
 * Loads weapon enhancement visuals as a two-level table: profession id, then enhancement level.
 * Each child of the root is a profession, and each of its children is one level's settings. The
 * display name comes from UEXmlConfigMan's text map, and the other values come from attributes.
 * The two lookup methods read the table after ParseData has run.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class UEWeaponEnhanceConf : UEXmlConfigBase
{
	/// <summary>
	/// The outer key is the profession's id attribute and the inner key is the level's lv
	/// attribute.
	/// </summary>
	public Dictionary<int, Dictionary<int, WeaponEnhanceSetting>> data = new Dictionary<int, Dictionary<int, WeaponEnhanceSetting>>();

	protected override void ParseData(XmlDocument document)
	{
		// Cleared so that a second load does not throw on profession ids already present.
		data.Clear();

		XmlElement root = document["root"];

		foreach (XmlElement profElm in root)
		{
			int prof = profElm.GetInt("id", true);
			var enhanceSettings = new Dictionary<int, WeaponEnhanceSetting>();

			//解析对应的职业
			foreach (XmlElement enhanceLvElm in profElm)
			{
				WeaponEnhanceSetting lvSetting = new WeaponEnhanceSetting();
				lvSetting.lv = enhanceLvElm.GetInt("lv", true);
				// The display text key is built from the level, so lv 3 looks up
				// "ENHANCE_LEVEL_3".
				string strUINameKey = string.Format("ENHANCE_LEVEL_{0}", lvSetting.lv);
				lvSetting.uiShowName = UEXmlConfigMan.GetInstance().GetConfigText(strUINameKey);

				lvSetting.effectTex = enhanceLvElm.GetStr("effectTex", false);//强化光圈叠加贴图

                //武器叠加颜色值；
                if (enhanceLvElm.HasAttribute("weaponTintColor"))
                {
                    // Expects exactly three comma-separated components. "1,0.5,0" becomes Color(1,
                    // 0.5, 0, 1).
                    string strWeapon_TintColor = enhanceLvElm.GetStr("weaponTintColor", false);
                    string[] arr_C = strWeapon_TintColor.Split(',');
                    if (arr_C.Length != 3)
                    {
                        // A wrong count is logged and falls back to black. A non-numeric component
                        // instead makes float.Parse throw, which ends the whole parse as a failed
                        // load.
                        BelraVex.UELogMan.LogError("weapon enhance xml, weaponTinColor error!", BelraVex.LoggerFile.LF_DEFAULT);
                        lvSetting.weaponTintColor = Color.black;
                    }
                    else
                    {
                        lvSetting.weaponTintColor = new Color(float.Parse(arr_C[0]), float.Parse(arr_C[1]), float.Parse(arr_C[2]), 1.0f);
                    }
                }
                else
                {
                    lvSetting.weaponTintColor = Color.black;
                }

				// The tiling values are read as integers and widened to floats in the Vector2.
				lvSetting.tilling1 = new Vector2(
						enhanceLvElm.GetInt("tillingX1", false),
						enhanceLvElm.GetInt("tillingY1", false));

				lvSetting.offset1 = new Vector2(
						enhanceLvElm.GetFloat("offsetX1", false),
						enhanceLvElm.GetFloat("offsetY1", false));

				lvSetting.distortTex = enhanceLvElm.GetStr("distortTexture", false);

				lvSetting.tilling2 = new Vector2(
						enhanceLvElm.GetInt("tillingX2", false),
						enhanceLvElm.GetInt("tillingY2", false));

				lvSetting.offset2 = new Vector2(
						enhanceLvElm.GetFloat("offsetX2", false),
						enhanceLvElm.GetFloat("offsetY2", false));

				lvSetting.tintColor = new Color(
						enhanceLvElm.GetFloat("tintColorR", false),
						enhanceLvElm.GetFloat("tintColorG", false),
						enhanceLvElm.GetFloat("tintColorB", false),
						enhanceLvElm.GetFloat("tintColorA", false));

				lvSetting.heatTime = enhanceLvElm.GetFloat("heatTime", false);
				lvSetting.strengthX = enhanceLvElm.GetFloat("strengthX", false);
				lvSetting.strengthY = enhanceLvElm.GetFloat("strengthY", false);
				lvSetting.speedX = enhanceLvElm.GetFloat("scrollSpeedX", false);
				lvSetting.speedY = enhanceLvElm.GetFloat("scrollSpeedY", false);
				lvSetting.bindEffectName = enhanceLvElm.GetStr("bindEffectName", false);

				// A repeated lv within one profession makes Add throw, and LoadData reports the
				// load as failed.
				enhanceSettings.Add(lvSetting.lv, lvSetting);
			}

			// A repeated profession id also throws here.
			data.Add(prof, enhanceSettings);
		}
	}

	/// <summary>
	/// Returns null when either the profession or the level is absent.
	/// </summary>
	public WeaponEnhanceSetting GetSettingByProfAndLv(int prof, int lv)
	{
		Dictionary<int, WeaponEnhanceSetting> dict = null;
		if (data.TryGetValue(prof, out dict))
		{
			WeaponEnhanceSetting setting = null;
			if (dict.TryGetValue(lv, out setting))
			{
				return setting;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns a new list of that profession's levels in dictionary enumeration order, or null for
	/// an unknown profession. Changing the list does not change the table.
	/// </summary>
	public List<WeaponEnhanceSetting> GetProfEnhanceSettings(int prof)
	{
        Dictionary<int, WeaponEnhanceSetting> dict = null;
        data.TryGetValue(prof, out dict);

        if (dict == null)
        {
            return null;
        }

        List<WeaponEnhanceSetting> lst = new List<WeaponEnhanceSetting>(dict.Values);

		return lst;
	}

	/// <summary>
	/// One enhancement level's visual parameters for one profession, filled entirely by ParseData.
	/// </summary>
	public class WeaponEnhanceSetting
	{
		/// <summary>
		/// UI显示的名字（如：银盾）
		/// </summary>
		public string uiShowName;

		/// <summary>
		/// 对应的等级
		/// </summary>
		public int lv;

		/// <summary>
		/// 强化光圈特效叠加贴图
		/// </summary>
		public string effectTex;

        //武器叠加颜色
        public Color weaponTintColor;

		//流动火焰特效的各种参数设置
		public Vector2 tilling1;
		public Vector2 offset1;

		//扭曲动画贴图
		public string distortTex;

		//扭曲动画参数
		public Vector2 tilling2;
		public Vector2 offset2;
		public Color tintColor;
		public float heatTime;
		public float strengthX;
		public float strengthY;
		public float speedX;
		public float speedY;

		/// <summary>
		/// 强化特效名字
		/// </summary>
		public string bindEffectName;
	}
}
