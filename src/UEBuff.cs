/*
 * Static helpers that find a buff record by id through the skill manager and resolve its
 * description texts. The description helpers return null when the buff id is unknown.
 */
using UnityEngine;

public class  UEBuff
{
    public static SkillExpTypes.SKILL_BUFF GetBuffById(int id)
    {
     return UEGlobal.GetSkillMan().GetBuff((uint)id);
    }
    public static string GetBuffDesById(int id)
    {
        SkillExpTypes.SKILL_BUFF skill_buff = null;
        skill_buff = UEGlobal.GetSkillMan().GetBuff((uint)id);
        if (skill_buff != null)
        {
            // buffdes is cast to uint for the text lookup. takeEffectDes below is passed as it is.
            return UEGlobal.GetDataMan().GetSkillTextByID((uint)skill_buff.buffdes);
        }
        else
            return null;
    }
    public static string GetBuffTakeEffectDesById(int id)
    {
        SkillExpTypes.SKILL_BUFF skill_buff = null;
        skill_buff = UEGlobal.GetSkillMan().GetBuff((uint)id);
        if (skill_buff != null)
        {
            return UEGlobal.GetDataMan().GetSkillTextByID(skill_buff.takeEffectDes);
        }
        else
            return null;
    }
}
