using UnityEngine;
using BelraVex;

/// <summary>
/// A scene object that plays its animation once when a strong enough skill lands near it.
/// The scene checks _isPlayed, _activePower and the distance before calling OnEvent.
/// </summary>
public class UEScnSkillAffectedPlayAniObj : UEScnSkillAffectedObjBase
{
    public bool _isPlayed = false;
    public float _activePower = 0f;

    public override void OnEvent(UEScnSkillAffectedObjParam param)
    {
        if (_isPlayed)
        {
            return;
        }
        _isPlayed = true;
        Animation anim = GetComponent<Animation>();
        if (anim != null)
        {
            anim.Play();
        }
    }
}
