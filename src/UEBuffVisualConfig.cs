using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Buff visuals by id, one Visual element each under the BuffVisualConfig root: id, act,
/// actDuration, effect, bindPoint, follow, scale, and shader (a BuffVisualShaderType name).
/// Absent attributes leave no action, no effect, the "default" bind point followed, scale 1 and
/// no shader.
/// </summary>
public class UEBuffVisualConfig : UEXmlConfigBase
{
    private Dictionary<int, UEBuffVisual> mVisuals = new Dictionary<int, UEBuffVisual>();

    public UEBuffVisualConfig()
    {
    }

    protected override void ParseData(XmlDocument document)
    {
        mVisuals.Clear();
        XmlElement root = document["BuffVisualConfig"];

        foreach (XmlElement element in root)
        {
            UEBuffVisual visual = new UEBuffVisual();
            visual.id = UEXmlTools.GetInt(element, "id");
            visual.actName = UEXmlTools.GetStr(element, "act", false);
            visual.actDuration = UEXmlTools.GetInt(element, "actDuration", false);
            visual.effectName = UEXmlTools.GetStr(element, "effect", false);
            visual.bindPoint = element.HasAttribute("bindPoint") ? element.GetAttribute("bindPoint") : "default";
            visual.isFollow = !element.HasAttribute("follow") || UEXmlTools.GetBool(element, "follow");
            visual.setScale = element.HasAttribute("scale") ? UEXmlTools.GetFloat(element, "scale") : 1.0f;
            if (element.HasAttribute("shader"))
            {
                visual.shaderType = (BuffVisualShaderType)Enum.Parse(typeof(BuffVisualShaderType), element.GetAttribute("shader"));
            }
            mVisuals[visual.id] = visual;
        }
    }

    /// <summary>
    /// The visual of the loaded config; null when the id is unknown or the config is not loaded.
    /// </summary>
    public static UEBuffVisual GetBuffVisualById(int id)
    {
        UEXmlConfigMan man = UEXmlConfigMan.GetInstance();
        UEBuffVisualConfig config = man != null ? man.GetConfig<UEBuffVisualConfig>(UEXmlConfigMan.ConfigType.BuffVisual) : null;
        if (config == null)
        {
            return null;
        }

        UEBuffVisual visual = null;
        config.mVisuals.TryGetValue(id, out visual);
        return visual;
    }
}
