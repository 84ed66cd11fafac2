/*
 * Extends the target frame for bosses. A UI effect is attached while a skill cast bar shows and
 * released when the bar hides or the cast is interrupted. Each target update swaps the break-value
 * images, plays a low-break warning tween once per drop below the threshold, and plays a tween
 * when the health-bar index changes. BreakWaring and preHpIndex carry state between updates, and
 * OnHide clears preHpIndex.
 */
using UnityEngine;

public class DlgBossTarget : DlgTarget
{
    public GameObject effectNode;
    public GameObject BeforeBroken; // 破防时的图片节点
    public GameObject AfterBroken; // 已经破防时的图片节点
    public string effectPath;
    // 破防预警的效果，用于破防值接近破防（<=20%）的时候出来红光提醒大家。
    // 效果是一个白色的圆，逐渐缩小变成红色，变成红色后会一闪一闪
    public float BreakWaringValue = 0.2f;       //预警的破防值 
    /// <summary>
    /// Set when the warning tween plays and cleared when the break value rises above the threshold,
    /// so the warning plays once for each drop.
    /// </summary>
    private bool BreakWaring = false;          //记录是否播放过预警效果

    /// <summary>
    /// Health-bar index from the previous update. A value of 0 means there is none, which
    /// suppresses the change tween.
    /// </summary>
    private int preHpIndex;

    public override void ShowSkillProgress(bool forward, float totalTime, float currentTime, string skillName)
    {
        base.ShowSkillProgress(forward, totalTime, currentTime, skillName);
        if (effectNode != null)
        {
            // The same effectPath is used to release the effect in HideSkillProgress and
            // InterruptSkill.
            UEGlobal.AddUIEffect(effectPath, effectNode.transform);
        }
    }

    public override void HideSkillProgress()
    {
        base.HideSkillProgress();
        if (effectNode != null)
        {
            UEGlobal.GetUIMan().ReleaseEffect(effectPath);
        }
    }

    public override void InterruptSkill()
    {
        base.InterruptSkill();

        if (effectNode != null)
        {
            UEGlobal.GetUIMan().ReleaseEffect(effectPath);
        }
    }

    protected override void UpdateTargetNpc(long iTargetID)
    {
        base.UpdateTargetNpc(iTargetID);

        // 野生Boss破防值
        if (_breakValue.gameObject.activeSelf)
        {
            // 切换未破防和已经破防时的图片
            if (_breakValue.value > 0)
            {
                if (AfterBroken != null)
                {
                    AfterBroken.SetActive(false);
                }

                if (BeforeBroken != null)
                {
                    BeforeBroken.SetActive(true);
                }
            }
            else
            {
                if (AfterBroken != null)
                {
                    // The flash tween is reset and replayed only when the image changes from
                    // hidden to shown, not on every update while the boss stays broken.
                    if (!AfterBroken.activeSelf)
                    {
                        AfterBroken.SetActive(true);
                        // 如果是从active=false变为true，会有一个闪动的提示
                        UEUITools.ResetTween(AfterBroken, (int)UITWEENER_ID.SELF_ACTIVED, true);
                        UEUITools.PlayTween(AfterBroken, (int)UITWEENER_ID.SELF_ACTIVED, true);
                    }
                }

                if (BeforeBroken != null)
                {
                    BeforeBroken.SetActive(false);
                }
            }

            //破防值预警
            if (_breakValue.value <= BreakWaringValue)
            {
                //只播放一次
                if (!BreakWaring)
                {
                    // 使用id为50的UIWidget透明度动画
                    // BeforeBroken是一个红色不透明的图片。默认情况下为透明，
                    // 使用东西的透明度动画就可以使之从透明到不透明。
                    // 波纹效果用的是两张图片，一张是白色的，有透明度动画，一张是红色的，没有动画。
                    UEUITools.PlayTween(BeforeBroken, (int)UITWEENER_ID.WARNING, true);
                    BreakWaring = true;
                }
            }
            else if (BreakWaring)
            {
                // With the default threshold of 0.2, a value of 0.15 plays the warning, 0.5 resets
                // it, and a later 0.1 plays it again. A value of 0 also counts as below the
                // threshold.
                UEUITools.ResetTween(BeforeBroken, (int)UITWEENER_ID.WARNING, true);
                BreakWaring = false;
            }
        }

        // Boss头像血量UI变化时播放一个动画
        if (!ChangeTarget && preHpIndex != 0 && preHpIndex != _hpBar.CurHpIndex)
        {
            // Skipped on a target switch and on the first update after showing, while preHpIndex
            // is still 0.
            UEUITools.PlayTween(_hpBar.gameObject, (int)UITWEENER_ID.HP_INDEX_CHANGE, true);
        }

        // Recorded on every update, including target switches, so the next comparison uses the
        // current boss.
        preHpIndex = _hpBar.CurHpIndex;
    }

    public override void OnShow()
    {
        base.OnShow();

        if (BeforeBroken != null && BeforeBroken.activeInHierarchy)
        {
            // Replays the break image's tween on show, but only if the image is active in the
            // hierarchy.
            UEUITools.PlayTween(BeforeBroken, (int)UITWEENER_ID.RECYCLE_ACTIVED, true);
        }
    }

    public override void OnHide()
    {
        base.OnHide();

        // Cleared so the first update after the panel reopens does not play the index-change
        // tween.
        preHpIndex = 0;
    }
}
