/*
 * Keeps the running attack actions and a pool of preloaded ones keyed by attack name.
 * AddAttackAction takes a pooled action for that name when there is one, otherwise it builds and
 * plays a new one. Either way the action joins the running list. Update ticks every running action
 * and, outside the editor, then drops those that report stopped. Actions are addressed by their
 * GetHashCode value, and every guid parameter here is compared with that hash.
 */
using System.Collections.Generic;

namespace BelraVex
{
    public class UEAttackActionMan
    {
        /// <summary>
        /// Running actions, ticked in list order by Update.
        /// </summary>
        List<UEAttackAction> mAttackActionList = new List<UEAttackAction>();
        /// <summary>
        /// Preloaded, not yet started actions per attack name; a key is removed as soon as its list
        /// becomes empty.
        /// </summary>
        Dictionary<string, List<UEAttackAction>> mPreLoadDic = new Dictionary<string, List<UEAttackAction>>();

        public UEAttackActionMan()
		{
		}

        public void Update()
        {
            if (mAttackActionList.Count == 0)
            {
                return;
            }

            for (int i = 0; i < mAttackActionList.Count; ++i)
            {
                mAttackActionList[i].Update();
            }

            // In the editor, stopped actions are kept in the list.
            if (!BelraVexRoot.IsEditor)
            {
                DestroyInValid();
            }
        }

        /// <summary>
        /// Builds and preloads one action for a name that has nothing pooled; a name already pooled
        /// is left alone. Once GetPreLoadAttackAction has taken the last pooled action the key is
        /// gone, so the next PreLoad for that name builds another.
        /// </summary>
        public void PreLoad(UEAttackActionParam param)
        {
            if (mPreLoadDic.ContainsKey(param.AttName))
            {
                return;
            }
            UEAttackAction loadAction = new UEAttackAction(param);
            loadAction.PreLoadData();
            if (!mPreLoadDic.ContainsKey(param.AttName))
            {
                List<UEAttackAction> list = new List<UEAttackAction>();
                list.Add(loadAction);
                mPreLoadDic.Add(param.AttName, list);
            }
            else
            {
                mPreLoadDic[param.AttName].Add(loadAction);
            }
        }

        /// <summary>
        /// A pooled action gets the new Param and is started with BeginAction; a fresh action
        /// starts with Play.
        /// </summary>
        public UEAttackAction AddAttackAction(UEAttackActionParam param)
        {
            UEAttackAction uEAttackAction = GetPreLoadAttackAction(param.AttName);
            if (uEAttackAction == null)
            {
                uEAttackAction = new UEAttackAction(param);
                uEAttackAction.Play();
            }
            else
            {
                uEAttackAction.Param = param;
                uEAttackAction.BeginAction();
            }
            mAttackActionList.Add(uEAttackAction);
            return uEAttackAction;
        }

        /// <summary>
        /// Restarts a running action only when it reports that it can replay a cached action.
        /// </summary>
        public void PlayAttackAction(int guid)
        {
            UEAttackAction action = GetAttackAction(guid);
            if (null != action && action.CanPlayCachedAction())
            {
                action.BeginAction();
            }
        }

        public void StopAttackAction(int guid)
        {
            UEAttackAction action = GetAttackAction(guid);
            if (null != action)
            {
                action.Stop();
            }
        }

        /// <summary>
        /// Stops and removes the first running action whose hash matches; an unknown guid is
        /// ignored.
        /// </summary>
        public void RemoveAttackAction(int guid)
        {
            for (int i = 0; i < mAttackActionList.Count; ++i)
            {
                if (mAttackActionList[i].GetHashCode() == guid)
                {
                    mAttackActionList[i].Stop();
                    mAttackActionList.RemoveAt(i);
                    return;
                }
            }
            return;
        }

        /// <summary>
        /// Empties only the preload pool; running actions keep going.
        /// </summary>
        public void OnLeaveScene()
        {
            Dictionary<string, List<UEAttackAction>>.Enumerator iter = mPreLoadDic.GetEnumerator();
            while (iter.MoveNext())
            {
                for (int i = iter.Current.Value.Count - 1; i >= 0; i--)
                {
                    iter.Current.Value[i].Stop();
                }
                iter.Current.Value.Clear();
            }

            mPreLoadDic.Clear();
        }

        /// <summary>
        /// Stops everything in both the pool and the running list, then clears both.
        /// </summary>
        public void Destroy()
        {
            Dictionary<string, List<UEAttackAction>>.Enumerator iter = mPreLoadDic.GetEnumerator();
            while (iter.MoveNext())
            {
                for (int i = iter.Current.Value.Count - 1; i >= 0; i--)
                {
                    iter.Current.Value[i].Stop();
                }
                iter.Current.Value.Clear();
            }
            mPreLoadDic.Clear();
            for (int i = mAttackActionList.Count - 1; i >= 0; i--)
            {
                mAttackActionList[i].Stop();
            }
            mAttackActionList.Clear();
        }

        /// <summary>
        /// Walks backwards so that RemoveAt does not shift entries not yet visited; Stop is still
        /// called on each stopped action before it is removed.
        /// </summary>
        public void DestroyInValid()
        {
            if (mAttackActionList.Count == 0)
            {
                return;
            }
            for (int i = mAttackActionList.Count - 1; i >= 0; --i)
            {
                if (mAttackActionList[i].IsStop())
                {
                    mAttackActionList[i].Stop();
                    mAttackActionList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Linear search over running actions; null when none has this hash.
        /// </summary>
        public UEAttackAction GetAttackAction(int guid)
        {
            for (int i = 0; i < mAttackActionList.Count; ++i)
            {
                if (mAttackActionList[i].GetHashCode() == guid)
                {
                    return mAttackActionList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Removes and returns the oldest pooled action for the name, or null when none is pooled.
        /// </summary>
        public UEAttackAction GetPreLoadAttackAction(string name)
        {
            if (!mPreLoadDic.ContainsKey(name))
            {
                return null;
            }
            List<UEAttackAction> list = mPreLoadDic[name];
            if (list!= null && list.Count > 0)
            {
                UEAttackAction uEAttackAction = list[0];
                list.RemoveAt(0);
                if (list.Count == 0)
                {
                    mPreLoadDic.Remove(name);
                }
                return uEAttackAction;
            }
            return null;
        }


    }
}
