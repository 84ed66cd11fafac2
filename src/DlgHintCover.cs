/*
 * Covers the screen with a textured widget whose shader gets a normalised rectangle as _rect, and
 * lays four _BoxGrid widgets around that rectangle, for guide steps that block the game view. Mask
 * and background textures sit in static fields filled by asset callbacks that ignore null results;
 * ResLoading requests all three, and SetHintCover re-requests a missing mask and returns false so
 * the caller can try again. ShowHintALL covers the whole screen with a zero rectangle, while
 * SetHintCover builds the rectangle from two corner pairs snapped to even values. The joystick
 * dialog is disabled while this one is enabled.
 */
using UnityEngine;
using System;

/// <summary>
/// 类似于战场引导，遮挡游戏画面时显示
/// </summary>
public class DlgHintCover : DlgPanel
{
    //const variable
    public enum TexType
    {
        NO = 0,
        CUBE,
        CIRCLE,

        COUNT
    }
    private const string cubeTexLoc = "Texture&TexForShader&fang";
    private const string circleTexLoc = "Texture&TexForShader&yuan";
    private const string backgroudTexLoc = "Interface&Atlas&Textures&Texture_Misc&common_blackbg";
    /// <summary>
    /// Widens the _rect span by this many UI units at each end in SetHintCover.
    /// </summary>
    private const float delte = 1.0f;

    public GameObject _load;
    public GameObject[] _BoxGrid;
    public UITexture _cover;

    //static variable
    private static Texture cubeTexture = null;
    private static Texture circleTexture = null;
    private static Texture backgroudTexture = null;

    public DlgHintCover()
    {
    }

    public override void OnInit()
    {
        base.OnInit();
        if (_cover == null || _load == null || _BoxGrid == null)
        {
            return;
        }
        // Gives the cover its own material from the widget's shader, so the texture and _rect
        // changes below touch only this cover.
        _cover.material = new Material(_cover.shader);
    }

    public static void ResLoading()
    {
        UEUITools.GetAsset(cubeTexLoc, GetCubeTex);
        UEUITools.GetAsset(circleTexLoc, GetCircleTex);
        UEUITools.GetAsset(backgroudTexLoc, GetBackGroudTex);
    }

    public static void GetCubeTex(string str, object obj)
    {
        if (obj != null)
        {
            cubeTexture = (Texture)obj;
        }
    }

    public static void GetCircleTex(string str, object obj)
    {
        if (obj != null)
        {
            circleTexture = (Texture)obj;
        }
    }

    public static void GetBackGroudTex(string str, object obj)
    {
        if (obj != null)
        {
            backgroudTexture = (Texture)obj;
        }
    }

    /// <summary>
    /// The default 999 matches no TexType, so the cover stays on with the background texture; 0
    /// turns it off and clears _MainTex.
    /// </summary>
    public void ShowHintALL(int type = 999)
    {
        if (_cover == null || _cover.material == null || _load == null || _BoxGrid == null)
        {
            return;
        }

        Show();
        _cover.active = true;
        if (_cover.material.GetTexture("_MainTex") == null && backgroudTexture != null)
        {
            _cover.material.SetTexture("_MainTex", backgroudTexture);
        }

        if (type == (int)TexType.NO)
        {
            _cover.active = false;
            _cover.material.SetTexture("_MainTex", null);
        }

        if(UIRoot.list == null || UIRoot.list.Count < 1)
        {
            return;
        }

        // Multiplying screen pixels by this gives UI units: at 0.5 a 1920 by 1080 screen gives a
        // 960 by 540 cover.
        float scaleSize = UIRoot.list[0].GetPixelSizeAdjustment(Screen.height);
        int width = Mathf.RoundToInt(Screen.width * scaleSize);
        int height = Mathf.RoundToInt(Screen.height * scaleSize);
        _cover.SetDimensions(width, height);
        _cover.material.SetVector("_rect", new Vector4(0, 0, 0, 0));
        Material m = _cover.material;
        _cover.material = null;
        _cover.material = m;

        // Only _BoxGrid[3] is used here, centred at half the cover size and ten times as large in
        // each direction.
        _BoxGrid[3].transform.localPosition = new Vector3(width / 2, height / 2, 0);
        _BoxGrid[3].transform.GetComponent<UIWidget>().width = width * 10;
        _BoxGrid[3].transform.GetComponent<UIWidget>().height = height * 10;
    }

    /// <summary>
    /// Cuts the hole from two corner pairs: the first is scaled from screen pixels like the cover,
    /// the second is world positions turned into local ones by moving _load to each and reading its
    /// localPosition. Returns false while a needed mask texture is still loading or when no UIRoot
    /// exists.
    /// </summary>
    public bool SetHintCover(Vector3 topLeft1, Vector3 bottomRight1, Vector3 topLeft2, Vector3 bottomRight2, int type)
    {
        if (_cover == null || _cover.material == null || _load == null || _BoxGrid == null)
        {
            return false;
        }

        Show();
        _cover.active = true;
        if (_cover.material.GetTexture("_MainTex") == null && backgroudTexture != null)
        {
            _cover.material.SetTexture("_MainTex", backgroudTexture);
        }

        if (type == (int)TexType.NO)
        {
            _cover.active = false;
            _cover.material.SetTexture("_MainTex", null);
        }
        else if (type == (int)TexType.CUBE)
        {
            if (cubeTexture != null)
            {
                _cover.material.SetTexture("_MaskTex", cubeTexture);
            }
            else
            {
                UEUITools.GetAsset(cubeTexLoc, GetCubeTex);
                return false;
            }
        }
        else if (type == (int)TexType.CIRCLE)
        {
            if (circleTexture != null)
            {
                _cover.material.SetTexture("_MaskTex", circleTexture);
            }
            else
            {
                UEUITools.GetAsset(circleTexLoc, GetCircleTex);
                return false;
            }
        }

        if (UIRoot.list == null || UIRoot.list.Count < 1)
        {
            return false;
        }

        float scaleSize = UIRoot.list[0].GetPixelSizeAdjustment(Screen.height);

        // getEven snaps each value to an even integer, stepping down from an odd truncation where
        // bigger is false and up where it is true; _load is moved to each corner of the second
        // pair in turn, so the order of these lines matters.
        Vector3 leftDown = new Vector3(getEven(topLeft1.x, false), getEven(topLeft1.y, true), 0) * scaleSize;
        Vector3 rightUp = new Vector3(getEven(bottomRight1.x, true), getEven(bottomRight1.y, false), 0) * scaleSize;
        _load.transform.position = topLeft2;
        Vector3 rightDown1 = new Vector3(getEven(_load.transform.localPosition.x, true), getEven(_load.transform.localPosition.y, true), 0);
        _load.transform.position = bottomRight2;
        Vector3 leftUp1 = new Vector3(getEven(_load.transform.localPosition.x, false), getEven(_load.transform.localPosition.y, false), 0);

        int width = Mathf.RoundToInt(Screen.width * scaleSize);
        int height = Mathf.RoundToInt(Screen.height * scaleSize);

        //up
        _BoxGrid[0].transform.localPosition = new Vector3((leftDown.x + rightDown1.x) / 2, (rightDown1.y + leftUp1.y) / 2, 0);
        _BoxGrid[0].transform.GetComponent<UIWidget>().width = (int)(rightDown1.x - leftDown.x);
        _BoxGrid[0].transform.GetComponent<UIWidget>().height = (int)(rightDown1.y - leftUp1.y);
        //left
        _BoxGrid[1].transform.localPosition = new Vector3((leftDown.x + rightUp.x) / 2, (leftDown.y + rightDown1.y) / 2, 0);
        _BoxGrid[1].transform.GetComponent<UIWidget>().width = width;
        _BoxGrid[1].transform.GetComponent<UIWidget>().height = (int)(leftDown.y - rightDown1.y);
        //right
        _BoxGrid[2].transform.localPosition = new Vector3((rightUp.x + leftUp1.x) / 2, (rightDown1.y + leftUp1.y) / 2, 0);
        _BoxGrid[2].transform.GetComponent<UIWidget>().width = (int)(rightUp.x - leftUp1.x);
        _BoxGrid[2].transform.GetComponent<UIWidget>().height = (int)(rightDown1.y - leftUp1.y);
        //down
        _BoxGrid[3].transform.localPosition = new Vector3((leftDown.x + rightUp.x) / 2, (leftUp1.y + rightUp.y) / 2, 0);
        _BoxGrid[3].transform.GetComponent<UIWidget>().width = width;
        _BoxGrid[3].transform.GetComponent<UIWidget>().height = (int)(leftUp1.y - rightUp.y);

        _cover.SetDimensions(width, height);
        // _rect holds the hole as fractions of the cover measured from leftDown.x and rightUp.y,
        // widened by delte: with width 1280, leftDown.x -640, rightDown1.x 100 and leftUp1.x 300,
        // x is (740 - 1)/1280 ≈ 0.577 and y is (940 + 1)/1280 ≈ 0.735.
        _cover.material.SetVector("_rect", new Vector4((rightDown1.x - leftDown.x - delte)/width, (leftUp1.x - leftDown.x + delte)/width, (leftUp1.y - rightUp.y - delte)/ height, (rightDown1.y - rightUp.y + delte) / height));
        Material m = _cover.material;
        _cover.material = null;
        _cover.material = m;

        return true;
    }

    public override void Hide()
    {
        base.Hide();
        _cover.active = false;
    }

    /// <summary>
    /// Disables the joystick dialog while the cover is enabled; OnDisable turns it back on.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        DlgJoystick dlgJoystick = UEGlobal.GetUIMan().GetDialog<DlgJoystick>();
        if (dlgJoystick != null)
        {
            dlgJoystick.SetEnable(false);
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        DlgJoystick dlgJoystick = UEGlobal.GetUIMan().GetDialog<DlgJoystick>();
        if (dlgJoystick != null)
        {
            dlgJoystick.SetEnable(true);
        }
    }

    /// <summary>
    /// Truncates toward zero and keeps even results; an odd one steps up or down by one: 7.6 gives
    /// 8 with bigger and 6 without, -3.2 gives -2 or -4, and 6.9 gives 6 either way.
    /// </summary>
    private int getEven(float num, bool bigger)
    {
        int even = (int)num;
        if (even % 2 == 0)
        {
            return even;
        }
        return bigger ? even+1 : even-1;
    }
}
