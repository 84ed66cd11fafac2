/*
 * Shows a guide overlay that points at either the movement joystick or the attack button. A caller
 * sets HintText and HintType, may call AlignToImage to get a target sprite's size and four
 * world-space corners, then calls ShowInfo. For RIGHT_DOWN it plays a finger effect, waits
 * EFFECT_DURATION, opens the joystick and shows the moving hint. For RIGHT_UP, the first call
 * waits before enabling the skill buttons and the attack hint; later calls destroy the effect and
 * place the attack hint at the top-left corner. mIsOpenSkills separates that first RIGHT_UP call
 * from later ones.
 */
using UnityEngine;
using System.Collections;
using BelraVex;

public class DlgGuidMoving : DlgPanel
{
    public const float EFFECT_DURATION = 1f;

    public const int SHOW_TWEEN_ID = 0;

    public UILabel[] _contextLabel;
    public Transform _moving;
    public Transform _attacking;
    public GameObject _effectLoad;
    public Transform _attackPosLoad;
    public string _effect;
    
    private Transform ObjToAlign;
    private Vector3 mDestPoint;
    /// <summary>
    /// Width and height of the target sprite from AlignToImage; keeps its last value (zero at
    /// first) when the target has no UISprite.
    /// </summary>
    private Vector2 mDestSize;

    private bool mIsAlignToImg;

    private Transform DlgRoot;

    private bool mIsOpenSkills;

    /// <summary>
    /// Static, so once any instance has closed it reads true for every instance.
    /// </summary>
    public static bool showEnd = false;

    public string HintText
    {
        get;
        set;
    }

    public int HintType
    {
        get;
        set;
    }

    public Vector3 toLeftUp
    {
        get;
        set;
    }

    public Vector3 toRightDown
    {
        get;
        set;
    }

    public Vector3 toLeftDown
    {
        get;
        set;
    }

    public Vector3 toRightUp
    {
        get;
        set;
    }

    public override void OnInit()
    {
        base.OnInit();

        //获得父节点
        DlgRoot = this.transform.parent;

        UIManager ivtrInterface = UEGlobal.GetUIMan();
        if (ivtrInterface != null)
        {
            if (_effect != null && _effectLoad != null)
            {
                ivtrInterface.AddEffect(_effect, _effectLoad.transform, null);
            }
        }

        mIsOpenSkills = true;
    }

    public override void OnClose()
    {
        base.OnClose();
        showEnd = true;
        mIsAlignToImg = true;
    }

    public bool AlignToImage(Transform trans)
    {
        // Because this is set before the branch below, parentTrans is always the target's parent
        // rather than DlgRoot.
        mIsAlignToImg = true;
        ObjToAlign = trans;
        // A null or inactive target returns false without updating the corners or the size.
        if (ObjToAlign == null || !ObjToAlign.gameObject.activeSelf)
        {
            BelraVex.UELogMan.LogMsg("obj is disabled", BelraVex.LoggerFile.LF_DEFAULT);
            return false;
        }

        Transform parentTrans = null;
        if (mIsAlignToImg)
        {
            parentTrans = ObjToAlign.parent;
        }
        else
        {
            parentTrans = DlgRoot;
        }

        // Each corner is the center local position offset by half the size, then converted to
        // world space. Example: center (100, 50) with size (40, 20) gives a local top-left of (80,
        // 60) and a bottom-right of (120, 40).
        mDestPoint = ObjToAlign.transform.localPosition;
        UISprite sprite = ObjToAlign.GetComponent<UISprite>();
        if (sprite != null)
        {
            mDestSize = new Vector2(sprite.width, sprite.height);
        }
        //目的地左上
        toLeftUp = parentTrans.TransformPoint(new Vector3(mDestPoint.x - (mDestSize.x / 2), mDestPoint.y + mDestSize.y / 2, mDestPoint.z));
        //目的地右下
        toRightDown = parentTrans.TransformPoint(new Vector3(mDestPoint.x + mDestSize.x / 2, mDestPoint.y - mDestSize.y / 2, mDestPoint.z));
        //目的地右上
        toRightUp = parentTrans.TransformPoint(new Vector3(mDestPoint.x + mDestSize.x / 2, mDestPoint.y + mDestSize.y / 2, mDestPoint.z));
        //目的地左下
        toLeftDown = parentTrans.TransformPoint(new Vector3(mDestPoint.x - mDestSize.x / 2, mDestPoint.y - mDestSize.y / 2, mDestPoint.z));

        return true;
    }

    public void ShowInfo()
    {
        // Activated first because Unity cannot start coroutines on an inactive GameObject.
        this.gameObject.SetActive(true);
        // Only RIGHT_DOWN and RIGHT_UP are handled; any other type just activates the panel.
        switch (HintType)
        {
            case ArrowHintType.RIGHT_DOWN:
                if (!string.IsNullOrEmpty(HintText))
                {
                    // Label 0 carries the joystick hint and label 1 the attack hint, so
                    // _contextLabel needs at least two entries.
                    _contextLabel[0].text = HintText;
                }
                _attacking.gameObject.SetActive(false);
                _moving.gameObject.SetActive(false);
                //打开手指点击的特效

                _effectLoad.gameObject.SetActive(true);

                StartCoroutine(OpenJoystick());
                break;

            case ArrowHintType.RIGHT_UP:
                if (!string.IsNullOrEmpty(HintText))
                {
                    _contextLabel[1].text = HintText;
                }
                _moving.gameObject.SetActive(false);

                // First RIGHT_UP call only: the attack hint is placed at _attackPosLoad, shifted
                // left by half of mDestSize's width and up by half its height. The effect is
                // scaled to half and its object is toggled off and on so that it gets OnDisable
                // and OnEnable again.
                if (mIsOpenSkills)
                {
                    mIsOpenSkills = false;
                    _attacking.position = _attackPosLoad.position;
                    _attacking.localPosition += new Vector3((-mDestSize.x / 2), (+mDestSize.y / 2), 0);
                    _effectLoad.transform.position = _attackPosLoad.position;
                    _effectLoad.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    _effectLoad.SetActive(false);
                    _effectLoad.SetActive(true);
                    StartCoroutine(OpenAttackButton());
                }
                else
                {
                    // Later calls remove the effect object and put the attack hint at the target's
                    // top-left world corner, so AlignToImage must have run first.
                    UEMonoTools.Destroy(_effectLoad, false);

                    _attacking.position = toLeftUp;
                    _attacking.gameObject.SetActive(true);

                    UEUITools.PlayTween(this.gameObject, SHOW_TWEEN_ID, true, false);
                }
                break;
        }
    }

    public IEnumerator OpenAttackButton()
    {
        // Waits one effect duration before enabling the skill buttons; if DlgMain is not found,
        // the attack hint stays hidden and no tween plays.
        yield return new WaitForSeconds(EFFECT_DURATION);

        DlgMain main = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if (main != null)
        {
            main.ShowSkillBtns(true);

            _attacking.gameObject.SetActive(true);

            UEUITools.PlayTween(this.gameObject, SHOW_TWEEN_ID, true, false);
        }
    }

    public IEnumerator OpenJoystick()
    {
        yield return new WaitForSeconds(EFFECT_DURATION);

        UEGlobal.GetUIMan().OpenDialog<DlgJoystick>(false);

        _moving.gameObject.SetActive(true);

        UEUITools.PlayTween(this.gameObject, SHOW_TWEEN_ID, true, false);
    }

    public override void ResetLayer()
    {
        // Keeps the overlay on the top layer whenever layers are reset.
        SetTopLayer(true);
    }
}
