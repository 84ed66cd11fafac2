/*
 * Pools reusable resources by name. UEPool keeps one UEPoolResMap per name, capped in total at
 * MaxCount entries, and routes Push, Pop, release and lifecycle calls to the map for that name.
 * UEEffectPool specialises it for UEEffect: entries are keyed by effect ID, and effects the base
 * pool refuses are kept in a side list that is destroyed on scene leave or on destroy. UEPoolMan
 * owns the pools (its constructor adds only the effect pool) and forwards Update, OnLeaveScene and
 * Destroy to each of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

namespace BelraVex
{
    public class UEEffectPool : UEPool
    {
        /// <summary>
        /// Effects that could not enter the pool. They are owned here and destroyed by DelEffect,
        /// OnLeaveScene or OnDestroy.
        /// </summary>
        protected List<UEEffect> _EffectLst = new List<UEEffect>();

        public UEEffectPool()
        {
        }

        // 预先加载资源
        public override void PreLoad(string name)
        {
            // A found effect is marked IDLE in its pool entry, hidden, and loaded if it is not
            // loaded yet, so it sits ready but unused.
            UEEffect item = GetEffect(name);
            if (null != item)
            {
                UEPoolResInfo info = GetResInfo(name, item.ID);
                if (null != info)
                {
                    info.Status = PoolObjStatus.IDLE;
                }
                item.Visible = false;
                if (false == item.IsLoaded())
                {
                    item.Load();
                }
            }
        }

        /// <summary>
        /// Returns true for every non-empty name. When the base pool refuses a non-null resource,
        /// it is kept in _EffectLst instead.
        /// </summary>
        public override bool Push(string name, object res)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            if (!base.Push(name, res) && null != res)
            {
                AddEffect(res);
            }
            return true;
        }

        /// <summary>
        /// Keys effect entries by the effect's ID instead of GetHashCode, and starts them as BUSY.
        /// </summary>
        public override UEPoolResInfo CreateInfo(object res)
        {
            return new UEPoolEffectRes() { ResObj = res, HashCode = (res as UEEffect).ID, Status = PoolObjStatus.BUSY };
        }

        /// <summary>
        /// A pooled effect is marked idle and reset through its info. An unpooled one is looked up
        /// in the side list by ID and destroyed.
        /// </summary>
        public override bool ReleaseRes(string name, long hashcode)
        {
            if (string.IsNullOrEmpty(name) )
            {
                return false;
            }

            UEPoolResInfo info = GetResInfo(name, hashcode);
            if (null != info)
            {
                return info.ReleaseRes();
            }
            else
            {
                return DelEffect(hashcode);
            }
        }

        public override void OnLeaveScene()
        {
            base.OnLeaveScene();
            for(int i = _EffectLst.Count - 1;i>=0;--i)
            {
                _EffectLst[i].Destroy();
            }
            _EffectLst.Clear();
        }

        public override  void OnDestroy()
        {
            base.OnDestroy();
            for (int i = 0; i < _EffectLst.Count; ++i)
            {
                _EffectLst[i].Destroy();
            }
            _EffectLst.Clear();
        }

        /// <summary>
        /// Searches every name's map for the ID. If no map holds it, any side-list effect with that
        /// ID is destroyed and false is returned.
        /// </summary>
        public bool ReleaseRes(long hashcode)
        {
            Dictionary<string, UEPoolResMap>.Enumerator em = _PoolDic.GetEnumerator();
            while (em.MoveNext())
            {
                UEPoolResInfo info = em.Current.Value.GetResInfo(hashcode);
                if (null != info)
                {
                    return info.ReleaseRes();
                }
            }
            DelEffect(hashcode);
            return false;
        }

        /// <summary>
        /// The Contains check stops the same effect from being stored twice.
        /// </summary>
        public void AddEffect(object res)
        {
            if (!_EffectLst.Contains(res as UEEffect))
            {
                _EffectLst.Add(res as UEEffect);
            }
        }

        public bool DelEffect(long id)
        {
            for (int i = _EffectLst.Count - 1; i >= 0; --i)
            {
                if (_EffectLst[i].ID == id)
                {
                    _EffectLst[i].Destroy();
                    _EffectLst.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        public static UEEffect GetEffect(string name)
        {
            return null;
        }
    }


    public class UEPool
    {
        /// <summary>
        /// Total cap summed over all maps; Push checks it through ResCountInPool.
        /// </summary>
        public int MaxCount = 200;
        protected Dictionary<string, UEPoolResMap> _PoolDic = new Dictionary<string, UEPoolResMap>(); //引用缓存池

        public UEPool()
        {
        }

        public Dictionary<string, UEPoolResMap> PoolDic
        {
            get { return _PoolDic; }
        }
        /// <summary>
        /// Walks every map on each call, so the cost of each Push grows with the number of names.
        /// </summary>
        public int ResCountInPool()
        {
            int count = 0;
            Dictionary<string, UEPoolResMap>.Enumerator em = _PoolDic.GetEnumerator();
            while (em.MoveNext())
            {
                count += em.Current.Value.Count;
            }

            return count;
        }

        // 预先加载资源
        public virtual void PreLoad(string name)
        {
        }
       

        

        /// <summary>
        /// The default key is the object's GetHashCode; UEEffectPool overrides this to key by
        /// effect ID.
        /// </summary>
        public virtual UEPoolResInfo CreateInfo(object res)
        {
            return new UEPoolResInfo() { ResObj = res, HashCode = res.GetHashCode(), Status = PoolObjStatus.BUSY };
        }

        /// <summary>
        /// Refuses empty names, null objects and a full pool. Otherwise it creates the name's map
        /// on first use and returns that map's Push result.
        /// </summary>
        public virtual bool Push(string name, object res)
        {
            if (string.IsNullOrEmpty(name) || res == null)
            {
                return false;
            }

            if (ResCountInPool() >= MaxCount)
            {
                return false;
            }

            UEPoolResMap map = GetPoolMap(name);
            if (null == map)
            {
                map = new UEPoolResMap(name, this);
                _PoolDic.Add(name, map);
            }

            return map.Push(name, res);
        }

        /// <summary>
        /// Logs a warning for an empty name and returns null when no map exists; otherwise returns
        /// whatever the map's Pop gives.
        /// </summary>
        public virtual object Pop(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                UELogMan.LogWarning(" Name Is NULL or Empty :pool ", LoggerFile.LF_DEFAULT);
                return null;
            }
            UEPoolResMap map = GetPoolMap(name);
            if (null == map)
            {
                return null;
            }
            return map.Pop(name);
        }

        public virtual bool ReleaseRes(string name, long hashcode)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            UEPoolResMap map = GetPoolMap(name);

            if (null == map)
            {
                return false;
            }

             return map.ReleaseRes(name, hashcode);
        }

        public virtual void Update()
        {
            Dictionary<string, UEPoolResMap>.Enumerator em = _PoolDic.GetEnumerator();
            while (em.MoveNext())
            {
                em.Current.Value.Update();
            }
        }

        /// <summary>
        /// Tears down each map and then forgets them all. OnLeaveScene, by contrast, keeps the
        /// maps.
        /// </summary>
        public virtual  void OnDestroy()
        {
            Dictionary<string, UEPoolResMap>.Enumerator em = _PoolDic.GetEnumerator();
            while (em.MoveNext())
            {
                em.Current.Value.OnDestroy();
            }
            _PoolDic.Clear();
        }


        public virtual  void OnLeaveScene()
        {
            Dictionary<string, UEPoolResMap>.Enumerator em = _PoolDic.GetEnumerator();
            while (em.MoveNext())
            {
                em.Current.Value.OnLeaveScene();
            }
        }

        public virtual  void DestroyResInfo(string name, long hashcode)
        {
            UEPoolResMap map = GetPoolMap(name);
            if (null != map)
            {
                map.DestroyResInfo(hashcode);
            }
        }

        public UEPoolResInfo GetResInfo(string name, long hashcode)
        {
            UEPoolResMap map = GetPoolMap(name);
            if (null == map)
            {
                return null;
            }

            return map.GetResInfo(hashcode);
        }

        /// <summary>
        /// Returns null instead of throwing for an unknown name.
        /// </summary>
        public UEPoolResMap GetPoolMap(string name)
        {
            if (_PoolDic.ContainsKey(name))
            {
                return _PoolDic[name];
            }
            return null;
        }
    }

    /// <summary>
    /// Owns the pools and forwards per-frame and lifecycle calls to each of them.
    /// </summary>
    public class UEPoolMan
    {
        private List<UEPool> _PoolLst = new List<UEPool>();

        public UEPoolMan()
        {
            EffectPool = new UEEffectPool();
            _PoolLst.Add(EffectPool);
        }

        public GameObject PoolManObj
        {
            get;
            set;
        }

        public UEEffectPool EffectPool
        {
            get;
            set;
        }

        public void Update()
        {
            if (_PoolLst.Count == 0)
            {
                return;
            }

            for (int i = 0; i < _PoolLst.Count; i++)
            {
                _PoolLst[i].Update();
            }
        }

        /// <summary>
        /// Destroys the pools in reverse order of addition, then the pool root object if one was
        /// set.
        /// </summary>
        public void Destroy()
        {
            for (int i = _PoolLst.Count - 1; i >= 0; i--)
            {
                _PoolLst[i].OnDestroy();
            }
            _PoolLst.Clear();

            if (null != PoolManObj)
            {
                if (BelraVexRoot.IsEditor)
                {
                    UEGameObjectUtil.Destroy(PoolManObj);
                }
                else
                {
                    UEGameObjectUtil.Destroy(PoolManObj);
                }
            }

            PoolManObj = null;
        }

        public void OnLeaveScene()
        {
            for (int i = _PoolLst.Count - 1; i >= 0; i--)
            {
                _PoolLst[i].OnLeaveScene();
            }
        }
    }
}
