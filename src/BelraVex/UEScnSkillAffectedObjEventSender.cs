/*
 * Carries a skill effect's radius, strength and centre, and broadcasts it through a static
 * delegate that listeners assign.
 */
namespace BelraVex
{
    using UnityEngine;

    public class UEScnSkillAffectedObjParam
    {
        public UEScnSkillAffectedObjParam(float _effectRadius, float _power, Vector3 _centerPos)
        {
            effectRadius = _effectRadius;
            power = _power;
            centerPos = _centerPos;
        }
        // effect radius
        public float effectRadius;
        // effect power
        public float power;
        // center pos.
        public Vector3 centerPos;
    }

    public class UEScnSkillAffectedObjEventSender
    {
        public static ScnSkillAffectedEvent eventSender;
        public static void OnEvent(UEScnSkillAffectedObjParam eventParam)
        {
            // With no listener assigned, the event is dropped silently.
            if(eventSender != null)
            {
                eventSender(eventParam);
            }
        }
    }
}
