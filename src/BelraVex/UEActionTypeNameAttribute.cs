/*
 * Tags types with a UEActionType value and reads it back through reflection. GetTypeFlag takes an
 * instance's runtime type and passes it to getTypeFlagByType, which returns the tag, or None when
 * the type has no such attribute. GetActionTypeName builds a new map from enum names to display
 * labels on every call.
 */
using System;
using System.Collections.Generic;

namespace BelraVex
{
    public class UEActionTypeNameAttribute : Attribute
    {
        private UEActionType _actype;
        public UEActionTypeNameAttribute(UEActionType type)
        {
            _actype = type;
        }

        public UEActionType ActTypeName
        {
            get { return _actype; }
        }

        public static UEActionType GetTypeFlag(object obj)
        {
            // GetType on a null obj throws NullReferenceException, so callers must pass an
            // instance.
            Type ProType = obj.GetType();
            return getTypeFlagByType(ProType);
        }

        public static UEActionType getTypeFlagByType(Type pro)
        {
            // With inherit set to false, only an attribute declared on this exact type counts; a
            // tag on a base class is ignored.
            var atts = pro.GetCustomAttributes(typeof(UEActionTypeNameAttribute), false);
            if (atts.Length > 0)
            {
                // Only the first attribute found is used.
                UEActionTypeNameAttribute att = atts[0] as UEActionTypeNameAttribute;
                return att.ActTypeName;

            }
            return UEActionType.None;
        }

        public static Dictionary<string, string> GetActionTypeName()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // The literal key equals UEActionType.None.ToString(), so every key is an enum member
            // name; Add throws if two keys repeat.
            dic.Add("None", "None");
            dic.Add(UEActionType.SceneEffect.ToString(), "场景特效");
            dic.Add(UEActionType.ActorEffect.ToString(), "角色特效");
            dic.Add(UEActionType.ActionSound.ToString(), "声音");
            dic.Add(UEActionType.AnimationQueue.ToString(), "角色动作");
            dic.Add(UEActionType.StartOpration.ToString(), "起始换武器");
            dic.Add(UEActionType.CameraShake.ToString(), "震屏");
            dic.Add(UEActionType.AttackAction.ToString(), "Att文件");
            dic.Add(UEActionType.AttachVisible.ToString(), "隐藏挂件");
            dic.Add(UEActionType.AttachSurround.ToString(), "挂件环绕");
            dic.Add(UEActionType.AttachHoming.ToString(), "挂件归位手部");
            dic.Add(UEActionType.CameraCurve.ToString(), "Debug相机动画");
            return dic;
        }
    }
}
