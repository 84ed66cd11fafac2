/*
 * An attribute holding one UEAttackActionType, set by its constructor and read back through
 * AttackActionTypeName. Without AttributeUsage, it can mark any target, once each.
 */
using System;

namespace BelraVex
{
    public class UEAttackActionTypeNameAttribute : Attribute
    {
        private UEAttackActionType _acttype;
        public UEAttackActionTypeNameAttribute(UEAttackActionType type)
        {
            _acttype = type;
        }

        public UEAttackActionType AttackActionTypeName
        {
            get { return _acttype; }
        }
    }
}
