/*
 * Pools the floating combat text shown over units. Each UEBubbleDecal instantiates one prefab for
 * its DecalType under a shared static DecalRoot, and clears its playing flag when its tween
 * finishes. UEBubbleDecalList keeps up to mDecalMax of these per type. BubbleText takes a slot,
 * places and styles it, formats its text from the type flags, then plays it. Finished decals are
 * parked at INVALID_POS instead of being deactivated, so a slot can be reused simply by playing it
 * again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class UEBubbleDecal
{
    public enum DecalType
    {
        num,
        Crit,
        money,
        buff,
        other,
    }
    private UEDecal mDecal;
    private UEBubbleDecalList mDecalList;
    private DecalType mDecalType;
    /// <summary>
    /// Shared by every bubble in every list. It is built lazily by the first bubble created and
    /// kept across scene loads.
    /// </summary>
    public static GameObject DecalRoot = null;
    private bool mIsPlaying = false;
    public UEBubbleDecal(UEBubbleDecalList list, DecalType type)
    {
        mDecalList = list;
        mDecalType = type;

        CreateDecal();
    }

    private void CreateDecal()
    {
        GameObject prefab = null;
        if (DecalRoot == null)
        {
            prefab = LoadDecalPrefab("DecalRoot");
            if (null == prefab)
            {
                UELogMan.LogError("cannot find ui path : DecalRoot", LoggerFile.LF_DEFAULT);
                // If the root prefab is missing, construction returns with mDecal left null.
                return;
            }
            
            DecalRoot = UEMonoTools.Instantiate(prefab) as GameObject;
            DecalRoot.layer = 11;

            UnityEngine.Object.DontDestroyOnLoad(DecalRoot);

            DecalRoot.AddComponent<UIRoot>();
        }
        // Each DecalType has its own prefab; a type with no match leaves prefab null and logs an
        // error.
        if (mDecalType == DecalType.num)
        {
            prefab = LoadDecalPrefab("UEDecal_num");
        }
        else if (mDecalType == DecalType.Crit)
        {
            prefab = LoadDecalPrefab("UEDecal_crit");
        }
        else if (mDecalType == DecalType.other)
        {
            prefab = LoadDecalPrefab("UEDecal_other");
        }
        else if (mDecalType == DecalType.money)
        {
            prefab = LoadDecalPrefab("UEDecal_money");
        }
        else if (mDecalType == DecalType.buff)
        {
            prefab = LoadDecalPrefab("UEDecal_buff");
        }

        if (null == prefab)
        {
            UELogMan.LogError("cannot find ui path : decalType =" + mDecalType, LoggerFile.LF_DEFAULT);
            return;
        }
        GameObject go = UEMonoTools.Instantiate(prefab) as GameObject;
        go.transform.localScale = Vector3.one;
        go.transform.parent = DecalRoot.transform;
        go.SetActive(true);

        mDecal = go.GetComponent<UEDecal>();
        // The finish callback parks the decal and marks the slot free for GetNextPlayBubbleDecal.
        mDecal._onPlayFinish += OnPlayFinished; 
    }
    private GameObject LoadDecalPrefab(string name)
    {
        return UEUITools.GetPrefab("Interface&Dialog&Decal&" + name);
    }
    public UEDecal GetDecal()
    {
        return mDecal;
    }

    public DecalType GetBubbleType()
    {
        return mDecalType;
    }

    public void Play()
    {
        // Runs the controller's LateUpdate once before the tween starts, after BubbleText has
        // already set the scale and position.
        mDecal._controller.LateUpdate();
        mDecal.Play();
        mIsPlaying = true;
    }
    public void Stop()
    {
        // Stopping only moves the decal off to INVALID_POS; the object stays active so it can be
        // reused.
        mIsPlaying = false;
        mDecal.transform.position = UEGlobal.INVALID_POS;
    }
    private void OnPlayFinished()
    {
        mIsPlaying = false;
        mDecal.transform.position = UEGlobal.INVALID_POS;
    }
    public void Destory()
    {
        if (mDecal != null)
        {
            // Destroys this decal's own game object only; DecalRoot is left in place.
            mDecal.Destroy();
        }
    }

    public bool IsPlaying()
    {
        return mIsPlaying;
    }
}

public class UEBubbleDecalList
{
    /// <summary>
    /// The values are bit flags and can be combined. BubbleText and UEBubbleDecalMan test them with
    /// &amp;, so several checks can match the same arg.
    /// </summary>
    public enum BUBBLE_TYPE
    {
        BUBBLE_UNKNOWN = 0,
        BUBBLE_SKILL_DAMAGE = 0x1,
        BUBBLE_CRITICAL_STRIKE = 0x2,
        BUBBLE_EXP = 0x4,
        BUBBLE_GAIN_MONEY = 0x8,
        BUBBLE_HITMISSED = 0x10,
        BUBBLE_IMMUNE = 0x20,
        BUBBLE_INVINCIBLE = 0x40,
        BUBBLE_HPWARN = 0x80,
        BUBBLE_MPWARN = 0x100,
        BUBBLE_HEAL = 0x200,
        BUBBLE_DIRECT_HIT = 0x400,
        BUBBLE_MPADD = 0x800,
        BUBBLE_BUFF = 0x1000,
        BUBBLE_PIERCE = 0x2000,
    };

    public enum NUM_SIZE_TYPE
    {
        NUM_SIZE_NORMAL,
        NUM_SIZE_SMALL,
        NUM_SIZE_NUM,
    };

    public class BubbleArg
    {
        public UEBubbleDecalList.BUBBLE_TYPE _type;
        public string _content;
        public Color _col;
        public Vector3 _pos;
        public float _scale;
        public long _idFrom;
        /// <summary>
        /// -1 means no variant styling. The values 0, 1 and 2 select an index into the UEDecal
        /// style arrays.
        /// </summary>
        public Int32 debuff;
        public BubbleArg()
        {
            _type = BUBBLE_TYPE.BUBBLE_UNKNOWN;
            _content = string.Empty;
            _col = Color.white;
            _scale = 1.0f;
            debuff = -1;
        }

        public BubbleArg(BUBBLE_TYPE type, string content, Color col, Vector3 pos, float scale, bool lastOne, bool showMinus, NUM_SIZE_TYPE numSizeType, float yaw, bool enableyaw)
        {
            _type = type;
            _content = content;
            _col = col;
            _scale = scale;
        }
    };

    private int mDecalMax;

    private UEBubbleDecal.DecalType mDecalType;

    /// <summary>
    /// The slot taken over when every pooled decal is still playing. It advances round-robin and
    /// wraps at mDecalMax.
    /// </summary>
    private int mFirstIndex = 0;

    private List<UEBubbleDecal> mDecalList = new List<UEBubbleDecal>();
    public UEBubbleDecalList(int maxNum, UEBubbleDecal.DecalType type)
    {
        mDecalMax = maxNum;
        mDecalType = type;
    }

    // 取得可播放的DecalList
    private UEBubbleDecal GetNextPlayBubbleDecal()
    {
        // Takes the first idle decal, else grows the pool up to mDecalMax, else stops and reuses
        // the slot at mFirstIndex. Example with max 10 and all playing: if mFirstIndex is 9, slot
        // 9 is reused and the index wraps to 0.
        for (int i = 0; i < mDecalList.Count; i++)
        {
            if (!mDecalList[i].IsPlaying())
            {
                return mDecalList[i];
            }
        }

        UEBubbleDecal newDecal = null;
        if (mDecalList.Count < mDecalMax)
        {
            newDecal = new UEBubbleDecal(this, mDecalType);
            mDecalList.Add(newDecal);
            return newDecal;
        }
        newDecal = mDecalList[mFirstIndex];
        newDecal.Stop();

        mFirstIndex += 1;
        if (mFirstIndex == mDecalMax)
        {
            mFirstIndex = 0;
        }
        return newDecal;
    }

    public void RemoveDecal(UEBubbleDecal bubbleDecal)
    {
        // Only drops the entry from the pool; the decal object is not destroyed here.
        mDecalList.Remove(bubbleDecal);
    }

    public void BubbleText( BubbleArg arg )
    {
        // Unknown types are dropped before a pool slot is taken.
        if (arg._type == UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_UNKNOWN) return;

        UEBubbleDecal bubbleDecal = GetNextPlayBubbleDecal();

        UEDecal decal = bubbleDecal.GetDecal();

        //  设置当前新气泡的位置
        decal.SetScale(arg._scale);
        decal.transform.position = arg._pos;

        if (arg.debuff >= 0)
        {
            // Variant styling needs all six arrays to have at least 3 entries. A debuff above 2
            // also skips it, leaving only the scale and position set above.
            if (decal.Offsets.Length >= 3 &&
                decal.Colors.Length >= 3 &&
                decal.Colors_GradientTop.Length >= 3 &&
                decal.Colors_GradientBottom.Length >= 3 &&
                decal.Effect_Style.Length >= 3 &&
                decal.Colors_Effect.Length >= 3)
            {
                if (arg.debuff == 0)
                {
                    // The debuff offset is added to the base position set just above.
                    decal.transform.position = arg._pos + decal.Offsets[0];
                    decal._label.color = decal.Colors[0];
                    decal._label.gradientTop = decal.Colors_GradientTop[0];
                    decal._label.gradientBottom = decal.Colors_GradientBottom[0];
                    decal._label.effectStyle = decal.Effect_Style[0];
                    decal._label.effectColor = decal.Colors_Effect[0];
                }
                else if (arg.debuff == 1)
                {
                    decal.transform.position = arg._pos + decal.Offsets[1];
                    decal._label.color = decal.Colors[1];
                    decal._label.gradientTop = decal.Colors_GradientTop[1];
                    decal._label.gradientBottom = decal.Colors_GradientBottom[1];
                    decal._label.effectStyle = decal.Effect_Style[1];
                    decal._label.effectColor = decal.Colors_Effect[1];
                }
                else if (arg.debuff == 2)
                {
                    decal.transform.position = arg._pos + decal.Offsets[2];
                    decal._label.color = decal.Colors[2];
                    decal._label.gradientTop = decal.Colors_GradientTop[2];
                    decal._label.gradientBottom = decal.Colors_GradientBottom[2];
                    decal._label.effectStyle = decal.Effect_Style[2];
                    decal._label.effectColor = decal.Colors_Effect[2];
                }
            }
        }        

        if ((arg._type & UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_SKILL_DAMAGE) != 0 ||
            (arg._type & UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_CRITICAL_STRIKE) != 0 ||
            (arg._type & UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_PIERCE) != 0 )
        {
            // 展示伤害时，自动取反
            int iShowNum = 0;
            // Damage numbers are negated: "120" becomes "-120", "0" or a negative number becomes
            // empty, and non-numeric content is left as is.
            if (Int32.TryParse(arg._content, out iShowNum))
            {
                if (iShowNum <= 0)
                {
                    arg._content = string.Empty;
                }
                else
                {
                    arg._content = (-iShowNum).ToString();
                }
            }
        }

        string decalText = string.Empty;
        // The first matching flag in this order decides the text. Miss, immune and invincible
        // ignore the content entirely.
        if ((arg._type & UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_HITMISSED) != 0)
        {
            decalText = UEGlobal.GetString("DAMAGE_MISS");
        }
        else if ((arg._type & UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_IMMUNE) != 0)
        {
            decalText = UEGlobal.GetString("DAMAGE_IMMUNE");
        }
        else if ((arg._type & UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_INVINCIBLE) != 0)
        {
            decalText = UEGlobal.GetString("DAMAGE_INVINCIBLE");
        }
        else if ((arg._type & UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_PIERCE) != 0
        || (arg._type & UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_CRITICAL_STRIKE) != 0)
        {
            if ((arg._type & UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_CRITICAL_STRIKE) != 0)
            {
                decalText = UEGlobal.GetString("DAMAGE_CRITICLE") + " ";
            }
            // With both flags set, the pierce prefix replaces the crit prefix because both assign
            // rather than append.
            if ((arg._type & UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_PIERCE) != 0)
            {
                decalText = UEGlobal.GetString("DAMAGE_PIERCE") + " ";
            }
            decalText += arg._content;
        }
        else if ((arg._type & UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_BUFF) != 0)
        {
            decalText = arg._content;
        }
        else if ((arg._type & UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_HEAL) != 0)
        {
            // Heal content is inserted into the localized HEAL_LIFE format string.
            decalText = string.Format(UEGlobal.GetString("HEAL_LIFE"), arg._content);
        }
        else
        {
            decalText = arg._content;
        }

        //播放debuff动作
        if ((arg._type & UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_BUFF) != 0)
        {
            // Buff text keeps the label colour from the variant styling above and hands debuff to
            // UEDecal.Play. Other types overwrite the colour with arg._col.
            decal._label.text = decalText;
            decal.debuff = arg.debuff;
        }
        else
        {
            decal.SetContent(decalText, arg._col);
        }

        bubbleDecal.Play();

    }

    private void RandPostion(UEBubbleDecal bubbleDecal)
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(bubbleDecal.GetDecal().transform.position);

        // Random.Range with ints excludes the upper bound, so the shift is -200 to 199 screen
        // pixels; screen depth is kept.
        screenPos.x += UnityEngine.Random.Range(-200, 200);
        Vector3 randPos = Camera.main.ScreenToWorldPoint(screenPos);
        bubbleDecal.GetDecal().transform.position = randPos;
    }

    public void Clear()
    {
        for (Int32 i=0; i< mDecalList.Count;++i )
        {
            if (mDecalList[i] !=  null)
            {
                // Destroys each decal object. The list field is then set to null, so this pool
                // must not be used after Clear.
                mDecalList[i].Destory();   
            }
        }
        
        mDecalList.Clear();
        mDecalList = null;
    }
}
