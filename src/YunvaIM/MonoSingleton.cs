/*
 * Gives each MonoBehaviour subclass T one shared instance: the first read of instance finds an
 * existing T in the scene or creates a GameObject carrying T. Awake registers the first T that
 * wakes while none is held.
 */
using UnityEngine;

namespace YunvaIM
{
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        #region Member Variables
        private static T m_Instance;
        #endregion

        #region Interface
        public static T instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = FindObjectOfType(typeof(T)) as T;
                    if (m_Instance == null)
                    {
                        m_Instance = new GameObject("Singleton of " + typeof(T).ToString(), typeof(T)).GetComponent<T>();
                        // Init runs only for an instance created here, not for one found in the
                        // scene or set by Awake.
                        m_Instance.Init();
                    }
                }
                return m_Instance;
            }
        }

        void Awake()
        {
            if (m_Instance == null)
            {
                m_Instance = this as T;
            }
        }
        public void Create() { }
        #endregion

        #region MEMBER FUNCTIONS
        public virtual void Init() { }
        #endregion

        #region Unity Interface
        public void OnApplicationQuit()
        {
            m_Instance = null;
        }
        #endregion

        protected MonoSingleton() { }
    }
}
