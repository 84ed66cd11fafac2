/*
 * Base class for components attached to a UEEntity; Entity casts Owner back to that entity. Add
 * returns the entity's existing component of type T, or adds a new one, so a second component of
 * the same type is not added. EnableComponent creates the component when enabling, but only looks
 * it up when disabling, so disabling never creates one.
 */
using System;

namespace BelraVex
{
    public class UEEntityComponent : UEBaseComponent
    {
        public UEEntityComponent()
        {
        }

        public UEEntity Entity
        {
            get
            {
                return Owner as UEEntity;
            }
        }

        internal override void OnDestroy()
        {
        }

        internal virtual void OnLoadGameObject()
        {
        }

        internal static T Add<T>(UEEntity obj) where T : UEEntityComponent, new()
        {
            T comp = obj.GetComponent<T>();
            if (comp == null)
            {
                comp = obj.AddComponent<T>();
            }
            return comp;
        }

        internal static void EnableComponent<T>(UEEntity obj, Boolean bEnable) where T : UEEntityComponent, new()
        {
            if (bEnable)
            {
                T comp = Add<T>(obj);
                comp.Enable = bEnable;
            }
            else
            {
                T comp = obj.GetComponent<T>();
                if (comp != null)
                {
                    comp.Enable = bEnable;
                }
            }
        }
    }
}
