/*
 * Keeps a capped list of pooled resource entries under one name and lends them out. Push wraps a
 * resource through the parent pool's CreateInfo and appends it. Pop hands out the first idle entry
 * and marks it BUSY, and ReleaseRes looks the entry up by hash code to hand it back. Update
 * advances idle entries and drops those that have run out, while OnLeaveScene, DestroyResInfo and
 * OnDestroy release entries and remove them from the list.
 */
using System;
using System.Collections.Generic;

namespace BelraVex
{
    public class UEPoolResMap
    {
        /// <summary>
        /// Capacity checked by Push: with the default 20, a 21st entry is refused and Push returns
        /// false.
        /// </summary>
        public int MaxInfoCount = 20;
        //缓存的资源列表
        protected List<UEPoolResInfo> _ListPool = new List<UEPoolResInfo>();

        protected UEPool _Parent;
        protected RES_POOL_PRIORITY _Priority = RES_POOL_PRIORITY.LOW; //优先级

        public string Name { get; set; }

        /// <summary>
        /// Res在Scene中停留的最大次数
        /// </summary>
        public static int MaxStayCount = 5;

        public RES_POOL_PRIORITY Priority
        {
            get { return _Priority; }
            set { _Priority = value; }
        }

        public int Count
        {
            get { return _ListPool.Count; }
        }

        public UEPoolResMap(string name, UEPool parent)
        {
            Name = name;
            _Parent = parent;
        }
///////////////////////////////////////////////////////////////////////////
        //放入一个集合
        public bool Push(string name, object res)
        {
            // The name is only checked for emptiness and entries are not keyed by it, so Pop can
            // later hand out any idle entry.
            if (string.IsNullOrEmpty(name) || res == null) return false;

            if (Count >= MaxInfoCount) return false;

            // The parent pool builds the info wrapper, and the new entry is appended at the tail.
            var poolObj = _Parent.CreateInfo(res);

            _ListPool.Add(poolObj);
            return true;
        }

        
///////////////////////////////////////////////////////////////////////////
        //pop出一个指定的集合
        public object Pop(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                UELogMan.LogWarning(" Name Is NULL or Empty :pool ",LoggerFile.LF_DEFAULT);
                return null;
            }
            // Returns the first idle entry with a live object in list order and marks it BUSY, so
            // Update, OnLeaveScene and DestroyResInfo leave it alone until ReleaseRes. Returns
            // null when every entry is busy or has no object.
            for (int i = 0; i < _ListPool.Count; i++)
            {
                if (_ListPool[i].Status == PoolObjStatus.IDLE && _ListPool[i].ResObj != null)
                {
                    _ListPool[i].Status = PoolObjStatus.BUSY;
                    return _ListPool[i].ResObj;
                }
            }
            return null;

        }

        /// <summary>
        /// 释放指定名字的Res去重复使用
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool ReleaseRes(string name,long hashcode )
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            // Lookup is by hash code alone; the name only gates empty input.
            var info = GetResInfo(hashcode);
            if (info != null)
            {
                // The entry's own ReleaseRes returns it to idle and restarts the destroy countdown,
                // so a reused entry gets the full idle time again.
                info.ReleaseRes();
                return true;
            }
            return false;
        }


        /// <summary>
        ///  更新所有的Res状态
        /// </summary>
        public void Update()
        {
            //从 list尾部往 list头遍历所有的Res
            for (int i = _ListPool.Count - 1; i >= 0; i--)
            {
                // Busy entries are skipped entirely, so their countdown does not advance while
                // they are in use.
                if (_ListPool[i].Status == PoolObjStatus.BUSY)
                {
                    continue;
                }
                _ListPool[i].Update();

                // Walking from the tail lets RemoveAt drop an entry without shifting entries not
                // yet visited. An entry is dropped only once its own Update has left it in DEL
                // state with DestroyTime at or below zero.
                if (_ListPool[i].DestroyTime <= 0 && _ListPool[i].Status == PoolObjStatus.DEL)
                {
                    _ListPool.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// 销毁Pool缓存中所有的Res
        /// </summary>
        public void OnDestroy()
        {
            //销毁所有的资源 主要是Model
            for (int i = 0; i < _ListPool.Count; i++)
            {
                // Every entry is released, busy or not, before the list is emptied.
                _ListPool[i].Release();
            }
            _ListPool.Clear();
        }

        /// <summary>
        ///  离开场景
        /// </summary>
        public void OnLeaveScene()
        {
            // Counts non-busy entries from the tail. The entry that brings the count to
            // MaxStayCount, and every idle entry after it in the walk, is released and removed.
            // With the default of 5 and seven idle entries, the four nearest the tail stay and
            // three are destroyed.
            int oldCount = 0;
            for (int i = _ListPool.Count-1; i >= 0; i--)
            {
                if (_ListPool[i].Status == PoolObjStatus.BUSY)
                {
                    continue;
                }

                ++oldCount;
                if (oldCount >= MaxStayCount)
                {
                    _ListPool[i].Release();
                    _ListPool.RemoveAt(i);
                }
            }
        }

        /// <summary>
        ///销毁一个资源管理的信息
        /// </summary>
        /// <param name="id"></param>
        public void DestroyResInfo(long id)
        {
            //销毁指定的空闲资源
            for (int i = 0; i < _ListPool.Count; i++)
            {
                // Busy entries are never destroyed here, even if the id matches. The loop stops
                // after the first removal, so the forward index is not disturbed.
                if (_ListPool[i].Status == PoolObjStatus.BUSY)
                {
                    continue;
                }

                if (_ListPool[i].HashCode == id)
                {
                    _ListPool[i].Release();
                    _ListPool.RemoveAt(i);
                    break;
                }
            }
        }

        public UEPoolResInfo GetResInfo(long id)
        {
            // Returns the first entry with that hash code whatever its status, or null.
            for (int i = 0; i < _ListPool.Count; i++)
            {
                if (_ListPool[i].HashCode == id)
                {
                    return _ListPool[i];
                }
            }
            return null;
        }
    }
}
