/*
 * An entity action that can be stopped and has a settable target position.
 */
using UnityEngine;

namespace BelraVex
{
    public interface IUEEntityAction
    {
        void Stop();

        Vector3 TargetPos
        {
            get;
            set;
        }
    }
}
