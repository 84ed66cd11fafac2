/*
 * Shows a guide hint around a target: a four-corner frame fitted to a UI widget or a rectangle,
 * plus either an arrow bubble on one of four sides or a bubble with a 3D portrait model and
 * speaker name. AlignToImage or AlignToRect must run before ShowInfo, which reads the corners and
 * scale they set, places the frame, compares the target with _center, picks a layout from HintType
 * and calls UpdateArrowsAndFrame. LoadModel requests a portrait model and Tick attaches it once
 * its resources are ready; a camera limited to layer 16 renders it into one texture shared by both
 * portrait slots.
 */
using UnityEngine;

public class DlgHelpHint : DlgPanel
{
    public Transform _center;                   // 辅助框中心

    public Transform[] _cornerLoad;             // 辅助框实际所在的四个角
    public GameObject[] _corner;                // 四个角初始状态的锚位置
    public GameObject[] _cornerTween;           // 四个角从空到填满再到锚的动画

    public GameObject[] _arrowHint;             // 箭头指向框和对应文字的根GameObjcet     
    public UILabel[] _arrowHelpContent;         // 内容
    public UITexture[] _texture;                // 显示模型贴图
    public UILabel[] _portriaitHelpContent;     // 内容
    public Transform _left;                     // 模型在左边时的父节点
    public Transform _right;                    // 模型在右边时的父节点
    public Transform _portraitHintLeft;         // 内容和模型在左边时的根GameObject
    public Transform _portriatHintRight;        // 内容和模型在右边时的根GameObject
    public Camera   _picCam;                    //UI头像相机
    //箭头提示对话框
    private const int HINT_LF = 0;
    private const int HINT_UP = 1;
    private const int HINT_RG = 2;
    private const int HINT_DN = 3;
    /// <summary>
    /// The values 0 to 3 index _arrowHint and _arrowHelpContent in UpdateArrowsAndFrame; HINT_NON
    /// matches none of its cases, so no arrow is shown.
    /// </summary>
    private const int HINT_NON = 4;
    public UILabel[] _speakerName;              // 人物头像说话头部显示  

    private bool mIsAlignToImg;
    private float mCornerScale;
    private UISprite mArrowSprite;
    public bool IsPlaying;

    private bool mPrepareForward;
    private bool mPrepareBackward;
    /// <summary>
    /// The portrait model held between calls: a UEDemoPlayer for the host player or a UENPC for
    /// other IDs; LoadModel swaps it and Tick parents it under _left or _right.
    /// </summary>
    UEObject modelPlayer = null;
    RenderTexture portraitTex = null;

    /// <summary>
    /// When LoadModel reaches its end it sets exactly one of these to mark the side the model is
    /// waiting for; Tick clears both once it has attached the model, so attachment happens once per
    /// load.
    /// </summary>
    private bool waitLeftCallBack = false;
    private bool waitRightCallBack = false;
    private bool mLoaded = false;

    private int mArrowHintType;
    private Vector2 mCenter;
    public DlgHelpHint()
    {
        HintType = 0; //枚举类型   0：箭头指向文字描述   1：人物头像
        HintText = string.Empty;
        mIsAlignToImg = true;
        TweenDelte = 100.0f;
        mCornerScale = 1.0f;
        IsPlaying = false;
        mPrepareForward = false;
        mArrowHintType = HINT_NON;
    }
    public Transform DlgRoot
    {
        get;
        set;
    }
    /// <summary>
    /// Target corners in world space, written by the aligners with x values left, left, right,
    /// right; entries 0 and 3 share one y and entries 1 and 2 the other.
    /// </summary>
    public Vector3[] AlignCorners
    {
        get;
        set;
    }
    public Transform ObjToAlign
    {
        get;
        set;
    }
    public Transform DlgToAlign
    {
        get;
        set;
    }
    /// <summary>
    /// 0 shows an arrow bubble, 1 a portrait bubble and 9 neither; other values keep the previous
    /// arrow layout.
    /// </summary>
    public int HintType
    {
        get;
        set;
    }
    public string HintText
    {
        get;
        set;
    }
    public int FrameType
    {
        get;
        set;
    }
    public float TweenDelte
    {
        get;
        set;
    }
    /// <summary>
    /// -1 loads the host player's model and a positive value loads an NPC model from its path; any
    /// negative value names the speaker after the host player.
    /// </summary>
    public int ModelID
    {
        get;
        set;
    }
    public int ModelNameID
    {
        get;
        set;
    }
    public int AudioID
    {
        get;
        set;
    }
    public override void OnInit()
    {
        base.OnInit();
        this.Hide();
        DlgRoot = this.transform.parent;
        modelPlayer = null;
        // A 256 by 256 target with a depth argument of 8; both portrait textures show this one
        // image, so the left and right slots always show the same picture.
        portraitTex = new RenderTexture(256, 256, 8);
        portraitTex.name = "DlgHelpHint tex";
        _picCam.targetTexture = portraitTex;
        _picCam.enabled = true;
        // Only layer 16 is drawn; LoadModel and LoadedCallBack move portrait models onto that
        // layer, so the camera shows them without anything on other layers.
        _picCam.cullingMask = 1 << 16;
        _texture[0].mainTexture = portraitTex;
        _texture[1].mainTexture = portraitTex;
        _picCam.Render();

        _speakerName[0].text = string.Empty;
        _speakerName[1].text = string.Empty;

        waitLeftCallBack = false;
        waitRightCallBack = false;
        mLoaded = false;

        UEUITools.ResetTween(gameObject, 1, true);
    }

    public override void Hide()
    {
        base.Hide();
        gameObject.SetActive(false);
    }
    public override bool Show()
    {
        gameObject.SetActive(true);
        return base.Show();
    }
    public override void OnClose()
    {
        base.OnClose();
        if (portraitTex != null)
        {
            portraitTex.DiscardContents();
            portraitTex.Release();
            GameObject.Destroy(portraitTex);
            portraitTex = null;
        }
    }

    //limit num between first and second
    public float ClipBorder(float first, float second, bool bigger)
    {
        // Returns the larger value when bigger is true and the smaller otherwise, with ties
        // returning first: ClipBorder(3, 5, true) is 5 and ClipBorder(3, 5, false) is 3.
        if (bigger)
            return first >= second ? first : second;
        else
            return first <= second ? first : second;
    }

    /// <summary>
    /// Fits the frame to a UIWidget. ObjToAlign is set before any check; a null or inactive target
    /// returns false silently, and a target without a UIWidget or a first corner without a UISprite
    /// returns false with a logged error, the latter after AlignCorners has already been rewritten.
    /// </summary>
    public bool AlignToImage(Transform trans)
    {
        mIsAlignToImg = true;
        ObjToAlign = trans;
        if (ObjToAlign == null || !ObjToAlign.gameObject.activeSelf)
        {
            return false;
        }

        UIWidget widget = ObjToAlign.GetComponent<UIWidget>();
        if (widget != null)
        {
            float objLeft = 99999;
            float objRight = -99999;
            float objTop = 99999;
            float objBottom = -99999;
            // Builds the bounding box from the widget's four world corners, starting from
            // sentinels of plus and minus 99999; objTop collects the low y values and objBottom
            // the high ones.
            for (int i = 0; i < 4; ++i)
            {
                if (widget.worldCorners[i].x < objLeft)
                {
                    objLeft = widget.worldCorners[i].x;

                }
                else if (widget.worldCorners[i].x > objRight)
                {
                    objRight = widget.worldCorners[i].x;
                }
                if (widget.worldCorners[i].y < objTop)
                {
                    objTop = widget.worldCorners[i].y;

                }
                else if (widget.worldCorners[i].y > objBottom)
                {
                    objBottom = widget.worldCorners[i].y;
                }
            }
            if (AlignCorners == null)
            {
                AlignCorners = new Vector3[4];
            }
            AlignCorners[0].x = objLeft;
            AlignCorners[0].y = objTop;
            AlignCorners[1].x = objLeft;
            AlignCorners[1].y = objBottom;
            AlignCorners[2].x = objRight;
            AlignCorners[2].y = objBottom;
            AlignCorners[3].x = objRight;
            AlignCorners[3].y = objTop;

            mArrowSprite = _corner[0].GetComponent<UISprite>();
            if (mArrowSprite != null)
            {
                // The corner sprites shrink when the target is smaller than one sprite, and the
                // Clamp call bounds the scale to 0..1: a 60 by 40 widget with an 80 by 80 sprite
                // gives min(0.75, 0.5) = 0.5.
                mCornerScale = Mathf.Min((float)widget.width / mArrowSprite.width, (float)widget.height / mArrowSprite.height);
                BelraVex.UEMathUtil.Clamp(ref mCornerScale, 0.0f, 1.0f);
            }
            else
            {
                BelraVex.UELogMan.LogError(UEUITools.GetHierarchy(_corner[0].gameObject) + " is not a UISprite !", BelraVex.LoggerFile.LF_DEFAULT);
                return false;
            }
        }
        else
        {
            BelraVex.UELogMan.LogError(UEUITools.GetHierarchy(trans.gameObject) + " is not a UIWidget !", BelraVex.LoggerFile.LF_DEFAULT);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Fits the frame to a rectangle whose x values are rect[0] and rect[2] and whose y values are
    /// rect[1] and rect[3], in the world space ShowInfo assigns positions in. A null dlgTrans is
    /// accepted; only an inactive one is refused.
    /// </summary>
    public bool AlignToRect(Transform dlgTrans, int[] rect)
    {
        mIsAlignToImg = false;
        DlgToAlign = dlgTrans;
        if (DlgToAlign != null && !DlgToAlign.gameObject.activeSelf)
        {
            return false;
        }
        if (AlignCorners == null)
        {
            AlignCorners = new Vector3[4];
        }

        AlignCorners[0].x = rect[0];
        AlignCorners[0].y = rect[3];
        AlignCorners[1].x = rect[0];
        AlignCorners[1].y = rect[1];
        AlignCorners[2].x = rect[2];
        AlignCorners[2].y = rect[1];
        AlignCorners[3].x = rect[2];
        AlignCorners[3].y = rect[3];

        mArrowSprite = _corner[0].GetComponent<UISprite>();
        if (mArrowSprite != null)
        {
            // Sizes come straight from the rectangle: {10, 20, 110, 70} with an 80 by 80 sprite
            // gives min(100/80, 50/80) = 0.625; if rect[3] is below rect[1] the height is negative
            // and the Clamp call brings the scale to 0.
            float width = rect[2] - rect[0];
            float height = rect[3] - rect[1];
            mCornerScale = Mathf.Min(width / mArrowSprite.width, height / mArrowSprite.height);
            BelraVex.UEMathUtil.Clamp(ref mCornerScale, 0.0f, 1.0f);
        }
        else
        {
            BelraVex.UELogMan.LogError(UEUITools.GetHierarchy(_corner[0].gameObject) + " is not a UISprite !", BelraVex.LoggerFile.LF_DEFAULT);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Needs AlignCorners from an earlier AlignToImage or AlignToRect. It shows the dialog, scales
    /// and places the corners, hides every bubble, lets HintType pick the layout and applies it;
    /// mCenter must be set first because ShowArrowHint and ShowPortraitHint compare it with
    /// _center.
    /// </summary>
    public void ShowInfo()
    {
        Show();

        for (int i = 0; i < _corner.Length; ++i)
        {
            _corner[i].transform.localScale = new Vector3(mCornerScale, mCornerScale, mCornerScale);
        }

        // _cornerLoad 2 and 3 take AlignCorners 3 and 2, so _cornerLoad 0 and 2 are the two
        // corners sharing one world y. The mCenter line below averages them, giving the horizontal
        // midpoint and that shared edge's y: local (-100,-50) and (60,-50) give (-20,-50).
        _cornerLoad[0].position = AlignCorners[0];
        _cornerLoad[1].position = AlignCorners[1];
        _cornerLoad[2].position = AlignCorners[3];
        _cornerLoad[3].position = AlignCorners[2];

        //该辅助物品中心点相对uiRoot的坐标
        mCenter = new Vector2((_cornerLoad[0].localPosition.x + _cornerLoad[2].localPosition.x) / 2, (_cornerLoad[0].localPosition.y + _cornerLoad[2].localPosition.y) / 2);

        _portraitHintLeft.gameObject.SetActive(false);
        _portriatHintRight.gameObject.SetActive(false);
        for (int i = 0; i < _arrowHint.Length; ++i)
        {
            _arrowHint[i].SetActive(false);
        }
        switch (HintType)
        {
            case 0://箭头指向文字描述框
                ShowArrowHint();
                break;
            case 1://人物头像
                ShowPortraitHint();
                break;
            case 9://走遍全图触发的新手提示
                mArrowHintType = HINT_NON;
                break;
        }
        UpdateArrowsAndFrame();
    }

    /// <summary>
    /// Every corner tween ends at its local origin and starts TweenDelte away on both axes: with
    /// the default 100, corners 0 to 3 start at (-100,-100), (-100,100), (100,-100) and (100,100).
    /// The first four corners must carry a TweenPosition.
    /// </summary>
    public void SetFrameTweens()
    {
        TweenPosition t0 = _corner[0].GetComponent<TweenPosition>();
        TweenPosition t1 = _corner[1].GetComponent<TweenPosition>();
        TweenPosition t2 = _corner[2].GetComponent<TweenPosition>();
        TweenPosition t3 = _corner[3].GetComponent<TweenPosition>();
        t0.to = new Vector3(0.0f, 0.0f, 0.0f);
        t1.to = new Vector3(0.0f, 0.0f, 0.0f);
        t2.to = new Vector3(0.0f, 0.0f, 0.0f);
        t3.to = new Vector3(0.0f, 0.0f, 0.0f);
        t0.from = new Vector3(-TweenDelte, -TweenDelte, 0.0f);
        t1.from = new Vector3(-TweenDelte, TweenDelte, 0.0f);
        t2.from = new Vector3(TweenDelte, -TweenDelte, 0.0f);
        t3.from = new Vector3(TweenDelte, TweenDelte, 0.0f);
    }

    /// <summary>
    /// Picks the arrow from the target's quadrant relative to _center: left and below gives
    /// HINT_DN, left and not below HINT_RG, not left and below HINT_UP, otherwise HINT_LF, so an
    /// equal coordinate counts as not left or not below. A target at (-200,-150) with _center at
    /// the origin gets HINT_DN and uses _arrowHint[3].
    /// </summary>
    public void ShowArrowHint()
    {
        if (mCenter.x < _center.localPosition.x)
        {
            if (mCenter.y < _center.localPosition.y)
                mArrowHintType = HINT_DN;
            else
                mArrowHintType = HINT_RG;
        }
        else
        {
            if (mCenter.y < _center.localPosition.y)
                mArrowHintType = HINT_UP;
            else
                mArrowHintType = HINT_LF;
        }
    }

    /// <summary>
    /// Fills the portrait bubble on the side opposite the target, starts loading its model, and
    /// sets HINT_NON so no arrow is drawn with it.
    /// </summary>
    public void ShowPortraitHint()
    {
        //! 人物头像名称

        string speakName = string.Empty;
        // Every negative ModelID gets the host's name, though LoadModel loads a model only for -1
        // and positive IDs.
        if (ModelID < 0)
        {
            speakName = UEGlobal.GetHostPlayerName();
        }
        else
        {
            speakName = UIUtility.ParseText(UEGlobal.GetDataMan().GetTalkTextByID((uint)ModelNameID));
        }


        // A target right of _center puts the portrait on the left; equal x falls to the right
        // side.
        if (mCenter.x > _center.localPosition.x)
        {
            _portraitHintLeft.gameObject.SetActive(true);
            _portriatHintRight.gameObject.SetActive(false);

            LoadModel(ModelID, true);

            _portriaitHelpContent[0].text = HintText;
            _speakerName[0].text = speakName;
        }
        else
        {
            _portraitHintLeft.gameObject.SetActive(false);
            _portriatHintRight.gameObject.SetActive(true);

            LoadModel(ModelID, false);
            _portriaitHelpContent[1].text = HintText;
            _speakerName[1].text = speakName;
        }

        mArrowHintType = HINT_NON;
    }

    //根据引导对象所在的位置，设定提示框中箭头的文字和指向箭头
    public void UpdateArrowsAndFrame()
    {
        // ShowInfo has already switched every arrow off, so at most one is switched back on here;
        // HINT_NON matches no case.
        switch (mArrowHintType)
        {
            case HINT_LF:
                _arrowHint[0].SetActive(true);
                _arrowHelpContent[0].text = HintText;
                break;
            case HINT_UP:
                _arrowHint[1].SetActive(true);
                _arrowHelpContent[1].text = HintText;
                break;
            case HINT_RG:
                _arrowHint[2].SetActive(true);
                _arrowHelpContent[2].text = HintText;
                break;
            case HINT_DN:
                _arrowHint[3].SetActive(true);
                _arrowHelpContent[3].text = HintText;
                break;
        }

        //controll the frame corner to display
        switch (FrameType)
        {
            // 1 hides corners 0 and 3, 2 hides 1 and 2, and 3 and 4 hide all four; each corner's
            // tween object follows its corner.
            case 0://full corners
                _corner[0].SetActive(true);
                _corner[1].SetActive(true);
                _corner[2].SetActive(true);
                _corner[3].SetActive(true);
                _cornerTween[0].SetActive(true);
                _cornerTween[1].SetActive(true);
                _cornerTween[2].SetActive(true);
                _cornerTween[3].SetActive(true);
                break;
            case 1://no top corners
                _corner[0].SetActive(false);
                _corner[1].SetActive(true);
                _corner[2].SetActive(true);
                _corner[3].SetActive(false);
                _cornerTween[0].SetActive(false);
                _cornerTween[1].SetActive(true);
                _cornerTween[2].SetActive(true);
                _cornerTween[3].SetActive(false);
                break;
            case 2://no left corners
                _corner[0].SetActive(true);
                _corner[1].SetActive(false);
                _corner[2].SetActive(false);
                _corner[3].SetActive(true);
                _cornerTween[0].SetActive(true);
                _cornerTween[1].SetActive(false);
                _cornerTween[2].SetActive(false);
                _cornerTween[3].SetActive(true);
                break;
            case 3://无texture
                _corner[0].SetActive(false);
                _corner[1].SetActive(false);
                _corner[2].SetActive(false);
                _corner[3].SetActive(false);
                _cornerTween[0].SetActive(false);
                _cornerTween[1].SetActive(false);
                _cornerTween[2].SetActive(false);
                _cornerTween[3].SetActive(false);
                break;
            case 4://高亮提示按钮，遮盖和箭头和文字提示不出现
                _corner[0].SetActive(false);
                _corner[1].SetActive(false);
                _corner[2].SetActive(false);
                _corner[3].SetActive(false);
                _cornerTween[0].SetActive(false);
                _cornerTween[1].SetActive(false);
                _cornerTween[2].SetActive(false);
                _cornerTween[3].SetActive(false);
                // 显示推荐按钮特效
                DlgButton dlgbtn = ObjToAlign.GetComponent<DlgButton>();
                // ObjToAlign is whatever the last AlignToImage set; AlignToRect leaves it
                // unchanged.
                if (dlgbtn != null)
                {
                    dlgbtn.ShowSurroundEffect(true);
                }
                break;
        }
    }

    /// <summary>
    /// Makes modelPlayer hold the model for modelID, reusing the current one when it already fits,
    /// and records which side Tick should attach it to. -1 means the host player, positive IDs an
    /// NPC model found by path, and other IDs touch no model.
    /// </summary>
    void LoadModel(int modelID, bool modelAtLeft)
    {

        string strModelPath = string.Empty;
        // A positive ID with no path returns before the wait flags are set, so Tick gets no new
        // side.
        if (modelID > 0)
        {
            strModelPath = UEGlobal.GetDataMan().GetPathByID((uint)modelID);
            if (string.IsNullOrEmpty(strModelPath))
            {
                return;
            }
        }

        bool reLoad = false;
        if (modelID == -1)//角色自身
        {
            UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
            if (hostPlayer != null)
            {
                // Any held UEDemoPlayer is kept as it is; anything else is released before the
                // shared NORMAL_TALK demo player is fetched.
                if (modelPlayer == null)
                {
                    reLoad = true;
                }
                else
                {
                    UEDemoPlayer demoplay = modelPlayer as UEDemoPlayer;
                    if (demoplay == null)
                    {
                        reLoad = true;
                    }
                }

                if (reLoad == true)
                {
                    if (modelPlayer != null)
                    {
                        modelPlayer.Release();
                        modelPlayer = null;
                    }

                    if (UEGlobal.GetDemoPlayerMan() != null)
                    {
                        UEDemoPlayer demoPlayer = UEGlobal.GetDemoPlayerMan().GetDemoPlayer(DemoPlayerID.NORMAL_TALK);
                        // A new demo player is built from the host's profession, gender, skin,
                        // main-hand weapon and effect level only when the shared one is missing or
                        // its resources are incomplete, and only if CanLoadUIModel allows it.
                        if (demoPlayer == null || !demoPlayer.IsResComplete())
                        {
                            DemoPlayerInfo pInfo = new DemoPlayerInfo();
                            pInfo.pid = 21;
                            pInfo.profession = hostPlayer.Profession;
                            pInfo.gender = hostPlayer.Gender;
                            pInfo.skinId = hostPlayer.SkinID;
                            pInfo.weaponId = hostPlayer.Equips[(int)WEAPON_TYPE.W_MAINHAND];
                            pInfo.effectLvl = hostPlayer.ServerEffectLvl;

                            if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.PLAYER_HELP_HINT))
                            {
                                demoPlayer = UEGlobal.GetDemoPlayerMan().CreateDemoPlayer(pInfo);
                            }
                        }
                        if (demoPlayer != null)
                        {
                            demoPlayer.Visible = true;
                            if (demoPlayer.PlayerEntity != null)
                            {
                                demoPlayer.PlayerEntity.Layer = 16;
                            }
                            modelPlayer = demoPlayer;
                        }
                    }
                }
            }
        }

        else if (modelID > 0)
        {
            // Reloads when nothing is held, the held model is not an NPC, it has no active entity,
            // or that entity's PathName differs from the new path; asking twice for the same NPC
            // keeps the loaded model.
            if (modelPlayer == null)
            {
                reLoad = true;
            }
            else
            {
                UENPC npc = modelPlayer as UENPC;
                if (npc == null)
                {
                    reLoad = true;
                }
                else if (npc.GetActiveEntity(false) != null)
                {
                    if (npc.GetActiveEntity(false).PathName != strModelPath)
                    {
                        reLoad = true;
                    }
                }
                else
                {
                    reLoad = true;
                }


            }

            if (reLoad == true)
            {


                if (modelPlayer != null)
                {
                    // A held demo player is detached, hidden and given to the demo player
                    // manager's SetChild rather than released; other models are released.
                    if (modelPlayer is UEDemoPlayer)
                    {
                        UEDemoPlayer demoplayer = modelPlayer as UEDemoPlayer;
                        demoplayer.ObjTransform.parent = null;
                        demoplayer.Visible = false;
                        if (UEGlobal.GetDemoPlayerMan() != null)
                        {
                            UEGlobal.GetDemoPlayerMan().SetChild(demoplayer);
                        }
                    }
                    else
                    {
                        modelPlayer.Release();
                    }
                    modelPlayer = null;
                }

                // modelPlayer becomes the new NPC even when CanLoadUIModel refuses and no model is
                // loaded into it.
                UENPC newNPC = new UENPC(null);

                if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.PLAYER_HELP_HINT))
                {
                    newNPC.LoadNPCModel(strModelPath, BelraVex.LOADPRIORITY.HIGH, false);
                    newNPC.GetActiveEntity(false).Layer = 16;
                }

                modelPlayer = newNPC;
            }
        }

        // Also runs for IDs that touch no model, so the flags then apply to whatever modelPlayer
        // already holds.
        if (modelAtLeft == true)
        {
            waitLeftCallBack = true;
            waitRightCallBack = false;
        }
        else
        {
            waitRightCallBack = true;
            waitLeftCallBack = false;
        }
    }

    /// <summary>
    /// Each frame, updates the pending portrait model and, once its resources are ready and a side
    /// is waiting, parents it under _left or _right (left checked first), lets LoadedCallBack aim
    /// the camera and clears the wait flags. NPCs count as ready on ResReady and also get a stand
    /// action; demo players count as ready when their skin resources are.
    /// </summary>
    protected override void Tick()
    {
        base.Tick();

        if (modelPlayer != null && !mLoaded)
        {

            UENPC npc = modelPlayer as UENPC;
            bool bReady = false;
            if (npc != null && npc.GetActiveEntity(false) != null)
            {
                npc.GetActiveEntity(false).Update();

                if (waitLeftCallBack == true || waitRightCallBack == true)
                {
                    if (npc.ResReady == true)
                    {
                        bReady = true;
                    }
                }

                if (bReady == true)
                {
                    GameObject goModelContainer = null;
                    if (waitLeftCallBack == true)
                    {
                        goModelContainer = _left.gameObject;
                    }
                    else
                    {
                        goModelContainer = _right.gameObject;
                    }

                    UEMonoTools.SetChildIdentity(goModelContainer, npc.ObjTransform.gameObject, true);

                    this.LoadedCallBack(npc.GetActiveEntity(false));

                    npc.PlayAction(UENPCDef.NPC_ACTION.ACT_STAND, false, false, 0, 1.0f);

                    // Both flags are cleared so the NPC is attached only once.
                    waitLeftCallBack = false;
                    waitRightCallBack = false;

                }
            }

            else
            {
                // Reached when modelPlayer is not an NPC with an active entity; only a demo player
                // with a PlayerEntity is serviced.
                UEDemoPlayer demoplayer = modelPlayer as UEDemoPlayer;

                if (demoplayer != null && demoplayer.PlayerEntity != null)
                {
                    demoplayer.PlayerEntity.Update();
                    if (waitLeftCallBack == true || waitRightCallBack == true)
                    {
                        if (demoplayer.IsResReady(BelraVex.UEMODEL_TYPE.SKIN) == true)
                        {
                            bReady = true;
                        }
                    }
                    if (bReady == true)
                    {
                        GameObject goModelContainer = null;
                        if (waitLeftCallBack == true)
                        {
                            goModelContainer = _left.gameObject;
                        }
                        else
                        {
                            goModelContainer = _right.gameObject;
                        }

                        UEMonoTools.SetChildIdentity(goModelContainer, demoplayer.ObjTransform.gameObject, true);

                        this.LoadedCallBack(demoplayer.PlayerEntity);

                        waitLeftCallBack = false;
                        waitRightCallBack = false;
                    }
                }
            }

        }
        else
        {
            // Reached when modelPlayer is null or mLoaded is already true; only a demo player is
            // serviced, and attaching it sets mLoaded.
            UEDemoPlayer demoplayer = modelPlayer as UEDemoPlayer;

            if (demoplayer != null && demoplayer.PlayerEntity != null)
            {
                demoplayer.PlayerEntity.Update();
                bool bReady = false;

                if (waitLeftCallBack == true || waitRightCallBack == true)
                {
                    if (demoplayer.IsResReady(BelraVex.UEMODEL_TYPE.SKIN) == true)
                    {
                        bReady = true;
                    }
                }

                if (bReady == true)
                {
                    GameObject goModelContainer = null;
                    if (waitLeftCallBack == true)
                    {
                        goModelContainer = _left.gameObject;
                    }
                    else
                    {
                        goModelContainer = _right.gameObject;
                    }

                    UEMonoTools.SetChildIdentity(goModelContainer, demoplayer.ObjTransform.gameObject, true);

                    this.LoadedCallBack(demoplayer.PlayerEntity);

                    waitLeftCallBack = false;
                    waitRightCallBack = false;

                    bReady = false;
                    mLoaded = true;
                }
            }
        }
    }


    /// <summary>
    /// Makes the attached entity visible on layer 16 and moves _picCam to the node named HH_tou;
    /// without that node the camera keeps its old position, and a null entity changes nothing.
    /// </summary>
    void LoadedCallBack(BelraVex.UEActorEntity actorEntity)
    {
        if (actorEntity != null)
        {
            actorEntity.Visible = true;
            actorEntity.Layer = 16;


            if (actorEntity.GameObject != null)
            {
                actorEntity.GameObject.SetActive(true);
            }
            Transform tHeadTransform = actorEntity.GetModelTransform("HH_tou");
            if (tHeadTransform != null)
            {
                Vector3 pos = tHeadTransform.position;
                // Only z changes and rotation is untouched: a node at (1, 1.6, 5) puts the camera
                // at (1, 1.6, 3).
                pos = new Vector3(pos.x, pos.y, pos.z - 2);
                _picCam.transform.position = pos;
            }
        }
    }
}
