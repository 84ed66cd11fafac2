using System.Collections.Generic;

namespace BelraVex
{
    /// <summary>
    /// Holder of engine components: adds them (owned by this holder), finds them by type, and
    /// passes Update, LateUpdate and OnDestroy on to each.
    /// </summary>
    public class UEComponentOperation
    {
        protected List<UEBaseComponent> mListComponent = new List<UEBaseComponent>();

        /// <summary>
        /// The first component of type T (or derived from it), or null.
        /// </summary>
        public T GetComponent<T>() where T : UEBaseComponent
        {
            for (int i = 0; i < mListComponent.Count; ++i)
            {
                T comp = mListComponent[i] as T;
                if (comp != null)
                {
                    return comp;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : UEBaseComponent, new()
        {
            T comp = new T();
            comp.Owner = this;
            mListComponent.Add(comp);
            return comp;
        }

        internal virtual void Update()
        {
            for (int i = 0; i < mListComponent.Count; ++i)
            {
                mListComponent[i].Update();
            }
        }

        public virtual void LateUpdate()
        {
            for (int i = 0; i < mListComponent.Count; ++i)
            {
                mListComponent[i].LateUpdate();
            }
        }

        internal virtual void OnDestroy()
        {
            for (int i = 0; i < mListComponent.Count; ++i)
            {
                mListComponent[i].OnDestroy();
            }
            mListComponent.Clear();
        }
    }
}
