/*
 * A singleton pool that decides, on a throttled tick, which world objects get a head dialog, and
 * hands them pooled UEHeadDlgMan instances. Objects register a hang point and a show callback
 * through SetObjHeadRef. Tick sorts the registrations into shown-as-is objects, other players,
 * monster NPCs and followers, and filters each group. For the objects that remain, it creates or
 * reuses a manager, binds it to the hang point and shows it. Objects that fail a filter are told
 * to release their manager. Release tears down everything, including the shared root, while
 * OnLoadNewLevel destroys only idle managers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

public class UEHeadDlgManPool
{
	private UEHeadDlgManPool()
	{
        // Tick passes its elapsed time to this counter and returns early whenever IncCounter
        // returns false.
        _tickCnt.period = 800;
        _tickCnt.Reset(false);
	}
    /// <summary>
    /// Capacity of the NPC sort buffer. Monster NPCs found after it is full release their head
    /// dialog without being sorted.
    /// </summary>
    private const int VIS_MAX_COUNT = 256;

    /// <summary>
    /// Registration record holding the object, the transform its dialog follows, and the callback
    /// run when the dialog is shown.
    /// </summary>
    public struct ObjHeadRef
    {
        public UEObject obj;
        public Transform parent;
        public Action onShowAllCallBack;

        public void Release()
        {
            obj = null;
            onShowAllCallBack = null;
        }
    }

	private static UEHeadDlgManPool pool = null;
    private List<UEHeadDlgMan> mHeadDlgManList = new List<UEHeadDlgMan>();
    /// <summary>
    /// Reused buffer for the NPCs gathered in each Tick, so no array is allocated per pass. Entries
    /// past npcNum are left over from earlier passes.
    /// </summary>
    private object[] npcKeysArray = new object[VIS_MAX_COUNT];
    private UECounter _tickCnt = new UECounter();

	public static UEHeadDlgManPool GetInstance()
	{
		if (pool == null)
			pool = new UEHeadDlgManPool();
		return pool;
	}

    private Dictionary<UEObject, ObjHeadRef> mObjHeadRefDic = new Dictionary<UEObject, ObjHeadRef>();

    private List<ObjHeadRef> mElsePlayerList = new List<ObjHeadRef>();
    private List<ObjHeadRef> mFollowingList = new List<ObjHeadRef>();
    private List<ObjHeadRef> mNeedShowObjHeadList = new List<ObjHeadRef>();


    public void SetObjHeadRef(UEObject obj, Transform parent, Action showAllCallBack)
    {
        if (mObjHeadRefDic.ContainsKey(obj))
        {
            // ObjHeadRef is a struct, so the edited copy has to be stored back for the dictionary
            // to change. The original obj field is kept.
            ObjHeadRef objHeadRef = mObjHeadRefDic[obj];

            objHeadRef.parent = parent;
            objHeadRef.onShowAllCallBack = showAllCallBack;

            mObjHeadRefDic[obj] = objHeadRef;
        }
        else
        {
            ObjHeadRef objHeadRef = new ObjHeadRef();

            objHeadRef.obj = obj;
            objHeadRef.parent = parent;
            objHeadRef.onShowAllCallBack = showAllCallBack;

            mObjHeadRefDic.Add(obj, objHeadRef);
        }
    }

    public void ReleaseObjHeadRef(UEObject obj)
    {
        if (mObjHeadRefDic.ContainsKey(obj))
        {
            mObjHeadRefDic[obj].Release();
            mObjHeadRefDic.Remove(obj);
        }
    }

    public UEHeadDlgMan CreateHeadDlgMan(UEObject obj)
    {
        // The first manager whose isUsed is false is reused before a new one is made. InitInstance
        // marks it used again.
        for (int i = 0; i < mHeadDlgManList.Count; i++)
        {
            if (!mHeadDlgManList[i].isUsed)
            {
                mHeadDlgManList[i].InitInstance(obj);
                return mHeadDlgManList[i];
            }
        }

        GameObject prefab = UEUITools.GetPrefab("Interface&Dialog&3DText&UEHeadDlgMan");
        if (prefab == null)
        {
            BelraVex.UELogMan.LogError("cannot find ui path : UEHeadDlgMan", BelraVex.LoggerFile.LF_DEFAULT);
            return null;
        }
        // New managers are created at scene root, kept across scene loads and tracked for reuse.
        // Init later reparents them under the shared root.
        GameObject hangObj = UEMonoTools.CreateChild(null, prefab);
        NGUITools.SetLayer(hangObj, 11);
        UnityEngine.Object.DontDestroyOnLoad(hangObj);

        UEHeadDlgMan modelOld = hangObj.GetComponent<UEHeadDlgMan>();
        mHeadDlgManList.Add(modelOld);
        modelOld.InitInstance(obj);

        return modelOld;
    }

	public void Release()
	{
        for (int i = 0; i < mHeadDlgManList.Count; i++)
        {
            if( mHeadDlgManList[i] != null)
            {
                mHeadDlgManList[i].Destroy();
                mHeadDlgManList[i] = null;
            }
        }
		mHeadDlgManList.Clear();

        mObjHeadRefDic.Clear();
        mElsePlayerList.Clear();
        mFollowingList.Clear();
        mNeedShowObjHeadList.Clear();
        npcKeysArray = null;
        if (UEHeadDlgMan.Root != null)
        {
            UEMonoTools.Destroy(UEHeadDlgMan.Root.gameObject);
            UEHeadDlgMan.Root = null;
        }

		pool = null;
	}

	public void OnLoadNewLevel()
	{
		// Walks backward so that RemoveAt does not shift entries not yet visited. Managers still
		// in use survive the level change.
		for (int i = mHeadDlgManList.Count - 1; i >= 0; i--)
		{
			if ( mHeadDlgManList[i] != null && !mHeadDlgManList[i].isUsed )
			{
                mHeadDlgManList[i].Destroy();
				mHeadDlgManList[i] = null;
				mHeadDlgManList.RemoveAt(i);
			}
		}
	}

    public void Tick(uint delTime)
    {
        if (!_tickCnt.IncCounter(delTime))
        {
            return;
        }

        // The three work lists are rebuilt from scratch on each pass.
        mNeedShowObjHeadList.Clear();
        mElsePlayerList.Clear();
        mFollowingList.Clear();

        int npcNum = 0;
        object[] tmpArray = npcKeysArray;
        if (mObjHeadRefDic != null)
        {
            Dictionary<UEObject, ObjHeadRef>.Enumerator iter = mObjHeadRefDic.GetEnumerator();
            while (iter.MoveNext())
            {
                UEObject obj = iter.Current.Key;
                ObjHeadRef objHeadRef = iter.Current.Value;
                if (obj == null)
                    continue;

                // The order of checks matters. The host player, and any object of none of the
                // listed kinds except demo players and followers, is shown without filtering. Demo
                // players always release, and sub-objects release and are skipped.
                if (obj.IsHostPlayer())
                {
                    mNeedShowObjHeadList.Add(objHeadRef);
                }
                else if (obj.IsElsePlayer())
                {
                    mElsePlayerList.Add(objHeadRef);
                }
                else if (obj.IsMonsterNPC())
                {
                    if (npcNum < VIS_MAX_COUNT)
                    {
                        tmpArray[npcNum++] = obj;
                    }
                    else
                    {
                        //超出排序有效范围的部分该npc标志位全部关闭，后面的
                        obj.ReleaseHeadDlgMan();
                    }
                }
                else if (obj.IsSubObj())
                {
                    //子物体不显示头顶信息
                    obj.ReleaseHeadDlgMan();
                    continue;
                }
                else
                {
                    UEDemoPlayer demoPlayer = obj as UEDemoPlayer;
                    UEFollowing following = obj as UEFollowing;
                    if (demoPlayer != null)
                    {
                        demoPlayer.ReleaseHeadDlgMan();
                    }
                    else if (following != null)
                    {
                        mFollowingList.Add(objHeadRef);
                    }
                    else
                    {
                        mNeedShowObjHeadList.Add(objHeadRef);
                    }
                }
            }
        }

        for (int i = 0; i < mElsePlayerList.Count; i++)
        {
            UEElsePlayer elsePlayer = mElsePlayerList[i].obj as UEElsePlayer;
            if (elsePlayer == null)
                continue;

            // Another player is hidden when the world's instance info turns player names off, or
            // while the player is riding.
            bool needShow = true;
            if (elsePlayer.PlayerMan != null && elsePlayer.PlayerMan.masterWorld != null && elsePlayer.PlayerMan.masterWorld.InstInfo != null && !elsePlayer.PlayerMan.masterWorld.InstInfo.showPlayerName)
            {
                needShow = false;
            }

            if (elsePlayer.DoHaveState((ulong)UnitStateMask.US_RIDING))
            {
                needShow = false;
            }

            if (needShow)
            {
                mNeedShowObjHeadList.Add(mElsePlayerList[i]);
            }
            else
            {
                elsePlayer.ReleaseHeadDlgMan();
            }
        }

        int shownNpcNum = 0;
        // NPCs are sorted with the comparer set to DISTANCE_TO_HOST_H over buffer positions 0 to
        // npcNum, so the cap below admits them in that order.
        UEObjectUtil.objDistanceComparer.disType = UEObjectUtil.ObjDistanceCompare.DistanceType.DISTANCE_TO_HOST_H;
        UEObjectUtil.QuickSort(tmpArray, UEObjectUtil.objDistanceComparer, 0, npcNum);
        for (int i = 0; i < npcNum; i++)
        {
            UENPC npc = tmpArray[i] as UENPC;
            if (npc == null)
                continue;

            bool needShow = true;
            if (npc.DoHaveState((ulong)UnitStateMask.US_ENCHANT)
                || npc.DoHaveState((ulong)UnitStateMask.US_RIDING)
                || npc.IsDiappearing()
                || (npc.MonDataConf != null && npc.MonDataConf.show_name == 0))
            {
                needShow = false;
            }

            if (!needShow)
            {
                npc.ReleaseHeadDlgMan();
                continue;
            }

            // Only NPCs that pass the filters count toward the configured cap. Example: with a cap
            // of 10 and 30 eligible NPCs, the first 10 in sorted order are added and the other 20
            // release their dialogs.
            if (shownNpcNum >= UEGlobal.GetConfig().SysSet.NpcNameMaxNum)
            {
                npc.ReleaseHeadDlgMan();
                continue;
            }

            shownNpcNum++;

            // The lookup finds an entry because every NPC in the buffer was taken from this
            // dictionary during this pass.
            mNeedShowObjHeadList.Add(mObjHeadRefDic[npc]);
        }

        for (int i = 0; i < mFollowingList.Count; i++)
        {
            UEFollowing following = mFollowingList[i].obj as UEFollowing;
            if (following == null)
                continue;

            if (following.Visible)
            {
                mNeedShowObjHeadList.Add(mFollowingList[i]);
            }
            else
            {
                following.ReleaseHeadDlgMan();
            }
        }

        for (int i = 0; i < mNeedShowObjHeadList.Count; i++)
        {
            UEObject obj = mNeedShowObjHeadList[i].obj;
            if (obj == null)
                continue;

            // Managers are created on first need with scale 0.5 and a cyan label template colour.
            // Existing ones are rebound on every pass, so hang point and callback changes made
            // through SetObjHeadRef apply on the next pass.
            if (obj.HeadDlgMan == null)
            {
                obj.HeadDlgMan = CreateHeadDlgMan(obj);
                obj.HeadDlgMan.SetScale(0.5f);
                obj.HeadDlgMan.SetOriColor(Color.cyan);
            }

            obj.HeadDlgMan.SetHangPoint(mNeedShowObjHeadList[i].parent);
            obj.HeadDlgMan.SetOnShowAllCallback(mNeedShowObjHeadList[i].onShowAllCallBack);
            // ShowAll acts only on a hidden manager, so the callback fires once per activation
            // rather than on every pass.
            obj.HeadDlgMan.ShowAll(true);
        }
    }
}
