/*
 * Base for scene objects that wrap a GameObject. Load attaches the object and UnLoad drops the
 * reference, while derived types extend both along with Update and the AfterLoad and BeforeUnLoad
 * hooks, which succeed by default. It keeps a reference count that callers raise and lower.
 * CreateScnObject builds the collider, grass and dynamic building types from their enum value.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEScnObject
    {
        protected GameObject _ScnObj = null;

        protected int mRefCount = 0;

        internal bool IsActive()
        {
            if (null == _ScnObj)
            {
                // With no GameObject attached, the object counts as active.
                return true;
            }
            

            return _ScnObj.activeSelf;
        }

        internal virtual void SetActive(bool active)
        {
            if (null != _ScnObj)
            {
                _ScnObj.SetActive(active);
            }
        }

        internal int IncRef()
        {
            return ++mRefCount;
        }

        internal int DecRef()
        {
            // The count never drops below zero, so extra DecRef calls keep returning 0.
            if(mRefCount > 0)
            {
                --mRefCount;
            }

            return mRefCount;
        }

        public UEScnObject(ScnObjType type)
        {
            ObjType = type;
        }

        //表现类型，地物，动态对象，特效...., 是派生类的enum 类型
        public ScnObjType ObjType { get; private set; }

        //配置文件id，从0开始
        public uint ID { get; set; }
        //名字，与编辑器名字一致
        public string Name { get; set; }


        internal virtual void Load(GameObject obj)
        {
            _ScnObj = obj;
        }

        internal virtual void UnLoad()
        {
            _ScnObj = null;
        }

        internal virtual bool AfterLoad()
        {
            return true;
        }

        internal virtual bool BeforeUnLoad()
        {
            return true;
        }

        internal virtual void Update()
        {
        }

        public static UEScnObject CreateScnObject(ScnObjType type)
        {
            UEScnObject obj = null;

            switch(type)
            {
                case ScnObjType.SOT_COLLIDE:
                    obj = new UEScnCollider();
                    break;
                case ScnObjType.SOT_GRASS:
                    obj = new UEScnGrass();
                    break;
                case ScnObjType.SOT_DYNBUILDING:
                    obj = new UEScnDynBuilding();
                    break;
                // Other types, such as effects and ornaments, are not built here and yield null.
                default:
                    break;
            }

            return obj;
        }

     

    }
}
