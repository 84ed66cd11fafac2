/*
 * Owns the stack of text, bar, buff and title entries drawn above one world object, and is a
 * pooled component that is reused from one object to the next. InitInstance binds an owner and
 * marks the instance used. Close clears every entry and frees the instance for reuse. Each Update
 * follows the hang point and ticks every entry. Get3DTextInstance creates entries lazily, one
 * fixed slot per HeadDlgType, cloning them from template children through the Create methods.
 * UpdatePos stacks them upward from _startPos in slot order. A shared static Root parents all
 * instances.
 */
using System;
using UnityEngine;
using BelraVex;

public class UEHeadDlgMan : MonoBehaviour 
{
    /// <summary>
    /// Slot indices into mTexts. The order also sets vertical stacking, so lower values sit nearer
    /// _startPos. Count only sizes the array.
    /// </summary>
    public enum HeadDlgType
    {
        Postfix = 0, //称号后缀
        Skill = 1,
        Hp = 2,
        Name = 3,
        LeagueName = 4, //社团联盟称号
        PlayerTitle = 5, //玩家称号
        Prefix = 6,
        Buff = 7,
        ID = 8,
        Pos = 9,
        State = 10,
        Speak = 11,
        Count = 12, 
    };

    /// <summary>
    /// Called by ShowAll only when the object switches from inactive to active. Close and OnDestroy
    /// drop it.
    /// </summary>
    Action mOnShowCallback;

    public Transform _startPos;
	
	public UILabel 		_oriLabel;
	public DlgBuffCell 	_oriBuffCell;

	public DlgBgLabel  	_oriDlgLabel;
    public DlgNameSpLabel _oriDlgName;
    public DlgHPProgress _oriHp;
    public GameObject _oriSkill;
    public GameObject _oriTitle;

	/// <summary>
	/// Shared parent for all head dialog managers. It is created on the first Init and destroyed by
	/// the pool's Release.
	/// </summary>
	public static Transform		Root;
	
	//绑定的结点
	public Transform 	_hangPoint;

	public UI3DController _controller;

	//is the window has been used
    public UEObject OwnerObj;
    public bool isUsed = false;

    /// <summary>
    /// One entry per slot, null until first requested.
    /// </summary>
    UEHeadDlgBase[] mTexts = new UEHeadDlgBase[(int)HeadDlgType.Count];

    public void InitInstance(UEObject obj)
    {
        OwnerObj = obj;
        gameObject.SetActive(true);
        Init();
        isUsed = true;
    }

    public void Close()
    {
        OwnerObj = null;
        isUsed = false;
        gameObject.SetActive(false);
        // clear runs before Show(false) because UEHeadDlgHp.clear turns AlwaysShow off; a pinned
        // HP bar would otherwise refuse to hide.
        for (int i = 0; i < mTexts.Length; ++i)
        {
            if (mTexts[i] != null)
            {
                mTexts[i].clear();
                mTexts[i].Show(false);
            }
        }
        mOnShowCallback = null;
    }

	/// <summary>
	/// 创建根结点，相当于容器
	/// </summary>
	/// <returns></returns>
    public static Transform CreateHeadDlgRoot()
    {
        GameObject prefab = UEUITools.GetPrefab("Interface&Dialog&3DText&UEHeadDlgRoot");
        // If the prefab is missing, an error is logged and null is returned. Root then stays null,
        // so the next Init tries again.
        if (prefab == null)
        {
            BelraVex.UELogMan.LogError("cannot find ui path : UEHeadDlgRoot", BelraVex.LoggerFile.LF_DEFAULT);
            return null;
        }

		NGUITools.SetLayer(prefab, 11);

        GameObject inst = UEMonoTools.CreateChild(null, prefab);
        DontDestroyOnLoad(inst);

		inst.AddComponent<UIRoot>();

        return inst.transform;
    }
	
	public UILabel CreateLabel()
	{
        // Each Create method clones a template child under _controller and returns it inactive,
        // leaving the caller to decide when to show it.
        GameObject cell = UEMonoTools.CreateChild(_controller.gameObject, _oriLabel.gameObject);
		cell.transform.localScale = _oriLabel.gameObject.transform.localScale;
		cell.SetActive(false);

		return cell.GetComponent<UILabel>();
	}

    public DlgBuffCell CreateBuffCell()
    {
        GameObject cell = UEMonoTools.CreateChild(_controller.gameObject, _oriBuffCell.gameObject);

		cell.SetActive(false);

		return cell.GetComponent<DlgBuffCell>();
    }

	public DlgBgLabel CreateDlgLabel()
	{
        GameObject cell = UEMonoTools.CreateChild(_controller.gameObject, _oriDlgLabel.gameObject);

		cell.SetActive(false);

		return cell.GetComponent<DlgBgLabel>();
	}

    public DlgNameSpLabel CreateDlgNameSpLabel()
    {
        GameObject cell = UEMonoTools.CreateChild(_controller.gameObject, _oriDlgName.gameObject);

        cell.SetActive(false);

        return cell.GetComponent<DlgNameSpLabel>();
    }

    public DlgHPProgress CreateDlgHp()
    {
        GameObject cell = UEMonoTools.CreateChild(_controller.gameObject, _oriHp.gameObject);

        cell.SetActive(false);

        return cell.GetComponent<DlgHPProgress>();
    }

    public UISlider CreateDlgSkillProgress()
    {
        GameObject cell = UEMonoTools.CreateChild(_controller.gameObject, _oriSkill);

        cell.SetActive(false);

        return cell.GetComponent<UISlider>();
    }

    public GameObject CreatePlayerTitle()
    {
        GameObject cell = UEMonoTools.CreateChild(_controller.gameObject, _oriTitle);
        cell.SetActive(false);
        return cell;
    }

	/// <summary>
	/// 初始化
	/// </summary>
    public void Init()
    {
        if (Root == null)
        {
            Root = CreateHeadDlgRoot();
        }
		// Reparented under Root each time an instance is taken for a new owner.
		transform.parent = Root;

        // Templates are hidden so that only the clones appear.
        _oriLabel.gameObject.SetActive(false);
        _oriBuffCell.gameObject.SetActive(false);
        _oriDlgLabel.gameObject.SetActive(false);

        _oriDlgName.gameObject.SetActive(false);
        _oriHp.gameObject.SetActive(false);
        _oriSkill.gameObject.SetActive(false);
        _oriTitle.gameObject.SetActive(false);

        // Entries kept from a previous owner are ticked once here, so they pick up the new owner's
        // values at once.
        for(int i=0; i<mTexts.Length; ++i)
        {
            if (mTexts[i] != null)
            {
                mTexts[i].Tick();
            }
        }
    }

    void Update()
    {
        // Close deactivates the object, but the rest of this frame's Update still runs.
        if (OwnerObj == null)
            Close();
		if (_hangPoint != null)
			transform.position = _hangPoint.position;

        for(int i=0; i<mTexts.Length; ++i)
        {
            if (mTexts[i] != null)
            {
                mTexts[i].Tick();
            }
        }
    }

	public void UpdatePos()
	{
        // Each visible entry's centre is placed half its height above the running top. Example: a
        // visible HP bar (16) and name (20) give centres at 8 and 16+10=26 above _startPos. Hidden
        // or empty slots add nothing.
        float height = 0;
        for (int i = 0; i < mTexts.Length; ++i)
        {
            if (mTexts[i]!=null && mTexts[i].IsShow())
            {
                height += mTexts[i].GetHeight() * 0.5f;
                Vector3 curPos = _startPos.localPosition+Vector3.up*height;
                mTexts[i].SetLocalPos(curPos);
                height += mTexts[i].GetHeight() * 0.5f;
            }
        }
	}

    public void SetScale(float scale)
    {
		_controller._scale = scale;
    }

    public void SetOriColor(Color color)
    {
        if (_oriLabel.color != color)
        {
            _oriLabel.color = color;
        }
    }

	public void Destroy()
	{
		if (null != gameObject)
        {
            UEMonoTools.Destroy(gameObject);
        }
	}

	public void SetHangPoint(Transform parent)
	{
		// A non-null parent is followed by Update from then on. A null parent parks the manager at
		// the world origin and hides it, while the previous hang point is kept.
		if (parent != null)
		{
			_hangPoint = parent;
		}
		else
		{
			transform.position = Vector3.zero;
			ShowAll(false);
		}
	}

 	public void ShowAll(bool show)
 	{
 		// Acts only on a real change, so the callback and the immediate Update run once per
 		// activation, not on every pool tick.
 		if ( gameObject.activeSelf != show )
 		{
            gameObject.SetActive(show);

            if (show == true)
            {
                if (mOnShowCallback != null)
                {
                    mOnShowCallback();
                }
				// Calling Update at once moves the stack to the hang point and ticks the entries
				// in the same frame the manager becomes visible.
				Update();
            }
 		}
 	}

    public void SetColor(HeadDlgType type, Color color)
    {
        Get3DTextInstance(type).SetColor(color);
    }

    //获得文字
    public UEHeadDlgBase Get3DTextInstance(HeadDlgType type)
    {
        if (mTexts[(int)type] == null)
        {
            // Text-only slots share UEHeadDlgText, and the others get their own subclass. Once
            // created, an entry stays in its slot for the life of this manager, including across
            // Close.
            switch (type)
            {
                case HeadDlgType.Postfix:
                case HeadDlgType.LeagueName:
                case HeadDlgType.Prefix:
                case HeadDlgType.ID:
                case HeadDlgType.Pos:
                case HeadDlgType.State:
                    mTexts[(int)type] = new UEHeadDlgText(this);
                    break;

                case HeadDlgType.Hp:
                    mTexts[(int)type] = new UEHeadDlgHp(this);
                    break;
                case HeadDlgType.Name:
                    mTexts[(int)type] = new UEHeadDlgName(this);
                    break;       
                
                case HeadDlgType.Buff:
                    mTexts[(int)type] = new UEHeadDlgBuff(this);
                    break;
                case HeadDlgType.Speak:
                    mTexts[(int)type] = new UEHeadDlgSpeak(this);
                    break;
                case HeadDlgType.Skill:
                    mTexts[(int)type] = new UEHeadDlgSkill(this);
                    break;
                case HeadDlgType.PlayerTitle:
                    mTexts[(int)type] = new UEHeadDlgPlayerTitle(this);
                    break;
            }
        }

        return mTexts[(int)type];
    }

    public UEHeadDlgBase TryGet3DTextInstance(HeadDlgType type)
    {
        // Unlike Get3DTextInstance, this never creates an entry and returns null for an empty
        // slot.
        return mTexts[(int)type];
    }

    public void SetTitleID(HeadDlgType type, int id, long playerId)
    {
        if (type != HeadDlgType.PlayerTitle) return;
        UEHeadDlgPlayerTitle temp = Get3DTextInstance(HeadDlgType.PlayerTitle) as UEHeadDlgPlayerTitle;
        if (temp != null)
        {
            temp.SetTitleID(id, playerId);
        }
    }

    public void SetText(HeadDlgType type, string text)
    {
        // Name goes through UEHeadDlgName. Other slots are cast to UEHeadDlgText, so for a slot of
        // another kind the entry is still created but no text is set.
        if (type == HeadDlgType.Name)
        {
            UEHeadDlgName temp = Get3DTextInstance(HeadDlgType.Name) as UEHeadDlgName;
            if (temp != null)
            {
                temp.SetText(text);
            }
        }
        else
        {
            UEHeadDlgText temp = Get3DTextInstance(type) as UEHeadDlgText;
            if (temp != null)
            {
                temp.SetText(text);
            }
        }
    }

    public DlgBuffCell GetBuffCell()
    {
        UEHeadDlgBuff temp = Get3DTextInstance(HeadDlgType.Buff) as UEHeadDlgBuff;
        if (temp != null)
        {
            return temp.CuffCell;
        }
        return null;
    }

    public void SetShow(HeadDlgType type, bool isShow)
    {
        // Reads the slot directly, so it never creates an entry. Restacking happens only when
        // visibility actually changes.
        UEHeadDlgBase dlg = mTexts[(int)type];
        if (dlg != null && dlg.IsShow() != isShow)
        {
            dlg.Show(isShow);

            UpdatePos();
        }
    }

    public void TryToShowHp()
    {
        if (UEGlobal.GetCurWorld() == null)
        {
            return;
        }

		// The HP bar is pinned only inside dungeon instances, and only when the owner is an NPC or
		// another player that the host treats as an enemy. It then stays visible until clear
		// resets AlwaysShow.
		if ( UEPlayerUtil.IsDungeonInstanceId(UEGlobal.GetCurWorld().InstanceID) )
        {
            bool showTxt = false;

            UEHostPlayer player = UEGlobal.GetHostPlayer();

            if (OwnerObj is UENPC)
            {
                UENPC npc = OwnerObj as UENPC;
                if (player.IsEnemyNPC(npc))
                {
                    showTxt = true;
                }
            }
            if (OwnerObj is UEElsePlayer)
            {
                UEElsePlayer elsePlayer = OwnerObj as UEElsePlayer;
                UEHostPlayer.REASON reason;
                if (player.IsEnemyElsePlayer(elsePlayer, out reason))
                {
                    showTxt = true;
                }
            }

            if (showTxt)
            {
                UEHeadDlgHp hpDlg = Get3DTextInstance(HeadDlgType.Hp) as UEHeadDlgHp;
                hpDlg.AlwaysShow = true;
                hpDlg.Show(true);
            }
        }
    }

    internal void SetOnShowAllCallback(Action onShowCallback)
    {
        mOnShowCallback = onShowCallback;
    }

    void OnDestroy()
    {
        mOnShowCallback = null;
        // Drops the callback and the entry array.
        mTexts = null;
    }
}
