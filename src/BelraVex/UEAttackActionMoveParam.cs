/*
 * Base settings for attack moves. The move mode given at construction is stored and exposed
 * read-only, and subclasses copy their own fields through the protected virtual Clone.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEAttackActionMoveParam
    {
        protected UEMoveMode m_nMode;

        public UEAttackActionMoveParam(UEMoveMode mode)
        {
            m_nMode = mode;
        }

        public UEMoveMode MoveMode
        {
            get { return m_nMode; }
        }

        protected virtual void Clone(UEAttackActionMoveParam pParam)
        {
        }

        public static UEAttackActionMoveParam CreateCustomMoveParam(UEMoveMode nMode)
        {
            return null;
        }
    }
}
