/*
 * Drives an on-screen joystick from EasyTouch joystick gestures. A touch start claims one finger
 * index, touch-down gestures for that finger move the knob, and lifting that finger resets the
 * stick and raises a move-end event. Screen positions are mapped through the 2D UI camera into
 * world space, where the knob offset from the center is clamped to the border radius and sent out
 * through static events. In dynamic mode a touch in the start region moves the center under the
 * finger, and the center trails the finger once it passes the radius, kept inside cached screen
 * bounds. Radii and bounds come from marker transforms and are re-cached on Start and on every
 * anchor update.
 */
using UnityEngine;

public class DlgJoystick : DlgPanel {
    public delegate void JoystickMoveStartHandler(DlgJoystickParam move);
    public delegate void JoystickMoveHandler(DlgJoystickParam move);
    public delegate void JoystickMoveEndHandler(DlgJoystickParam move);
    public delegate void JoystickTapHandler(DlgJoystickParam move);
    public delegate void JoystickDoubleTapHandler(DlgJoystickParam move);
    /// <summary>
    /// Static events, so subscribers hear every joystick instance; each call gets a fresh
    /// DlgJoystickParam with the object name, this instance and the clamped axis.
    /// </summary>
    public static event JoystickMoveStartHandler On_JoystickMoveStart;
    public static event JoystickMoveHandler On_JoystickMove;
    public static event JoystickMoveEndHandler On_JoystickMoveEnd;
    public static event JoystickTapHandler On_JoystickTap;
    public static event JoystickDoubleTapHandler On_JoystickDoubleTap;

    //for hide bg
    public float _hideAlpha = 0;
    /// <summary>
    /// Background whose alpha moves between 1 (shown) and _hideAlpha (hidden).
    /// </summary>
    public UISprite _bg;

    //for joystick ui
    public Transform _center;
    public Transform _button;
    public Transform _border;
    /// <summary>
    /// The distance from _center to this marker is the dead zone a touch must reach before move
    /// events fire.
    /// </summary>
    public Transform _beginMove;
    /// <summary>
    /// Its world position is the upper-right corner of the region where a dynamic joystick may
    /// start.
    /// </summary>
    public Transform _dynamicTouchArea;
    /// <summary>
    /// The distance from _center to this marker insets the screen bounds, so the whole joystick
    /// stays on screen.
    /// </summary>
    public Transform _maxEdge;
    /// <summary>
    /// These two markers can narrow the allowed box for the center further than the inset does.
    /// </summary>
    public Transform TouchMoveMaxPoint;
    public Transform TouchMoveMinPoint;
 
	/// <summary>
	/// Radius from center to border in world units; the squared copy lets distance tests skip the
	/// square root.
	/// </summary>
	private float mR;
    private float mSqrR;
    private float mSqrBeginMoveDist;
    /// <summary>
    /// Rest position of the center; reset returns here and tap tests measure from it.
    /// </summary>
    private Vector3 mJoystickInitPos;

    private Vector3 mDynamicStartMaxPos;

    /// <summary>
    /// World-space screen corners, then the box the center is clamped to.
    /// </summary>
    private Vector3 mMinPointScreen;
    private Vector3 mMaxPointScreen; 
    private Vector3 mMinPoint;
    private Vector3 mMaxPoint;

    /// <summary>
    /// joystick direction from center to button,
    /// its length is clamped to the joystick radius.
    /// </summary>
    private Vector2 mJoystickRealDir;
    /// <summary>
    /// Set at the end of Start, so ResetJoystick does nothing before values are cached.
    /// </summary>
    private bool mIsStrated;
    private bool mIsEnable;
    public bool showDebugLine;
    private bool mIsDynamicJoystick = true;
    public bool _hideBackgroundOnTouchEnd = true;
    public float _hideTime = 1.0f;
    /// <summary>
    /// -1 means no finger owns the stick; only a touch start with no owner can claim it.
    /// </summary>
    private int mJoystickFingerIndex = -1;

    public int JoystickFingerIndex
    {
        get { return mJoystickFingerIndex; }
        set { mJoystickFingerIndex = value; }
    }
    public void SetEnable(bool isEnable) {
        mIsEnable = isEnable;
    }
    public override bool IsEnable() {
        // Input is handled only while the flag is set and the panel is shown.
        return mIsEnable && IsShow();
    }
    protected override void Start()
    {
        base.Start();
        UEConfig config = UEGlobal.GetConfig();
        if (config != null)
        {
            // Without a config, dynamic mode keeps its default of true.
            SetDynamicJoystic(config.GameSet.joyStickFollow);
        }

        mIsStrated = true;
        mIsEnable = true;
        CacheValue();
    }
    /// <summary>
    /// Does nothing unless all the listed references are set, so earlier cached values stay in
    /// place.
    /// </summary>
    private void CacheValue() {
        if (_center != null && _button != null && _maxEdge != null
            && _border != null && _beginMove != null
            && (TouchMoveMaxPoint != null) && (TouchMoveMinPoint != null)) {
            mMinPointScreen = GetWorldPos(new Vector2(0, 0));
            mMaxPointScreen = GetWorldPos(new Vector2(Screen.width, Screen.height));
            //在底层画布界面
            float dist = Vector3.Distance(_center.position, _maxEdge.position);
            mMinPoint = mMinPointScreen + new Vector3(dist, dist, 0);
            mMaxPoint = mMaxPointScreen - new Vector3(dist, dist, 0);
            // Each coordinate keeps whichever limit is tighter, the inset one or the marker one.
            if (TouchMoveMinPoint.position.x > mMinPoint.x) {
                mMinPoint.x = TouchMoveMinPoint.position.x;
            }
            if (TouchMoveMinPoint.position.y > mMinPoint.y) {
                mMinPoint.y = TouchMoveMinPoint.position.y;
            }
            if (TouchMoveMaxPoint.position.x < mMaxPoint.x) {
                mMaxPoint.x = TouchMoveMaxPoint.position.x;
            }
            if (TouchMoveMaxPoint.position.y < mMaxPoint.y) {
                mMaxPoint.y = TouchMoveMaxPoint.position.y;
            }
            mR = Vector3.Distance(_center.position, _border.position);
            mSqrR = mR * mR;
            mSqrBeginMoveDist = GetSqrDistance(_center.position, _beginMove.position);
            mJoystickInitPos = _center.position;
            mDynamicStartMaxPos = _dynamicTouchArea.transform.position;
            if (_hideBackgroundOnTouchEnd) {
                // Starts hidden with no animation; the fade-in happens when a finger claims the
                // stick.
                ShowBackground(false, true);
            }
        }
    }
    public void SetDynamicJoystic(bool isDynamic) {
        mIsDynamicJoystick = isDynamic;
    }
    public bool IsDynamicJoystic() {
        return mIsDynamicJoystick;
    }
    /// <summary>
    /// Turns a screen point into the knob offset mJoystickRealDir and moves the knob to show it.
    /// </summary>
    public void UpdateJoystickAxis(Vector2 touchOrMousePos) {
        if (_center != null && _button != null) {
            Vector3 world = GetWorldPos(touchOrMousePos);
            Vector3 moveDir = world - _center.position;
            float sqrDir = moveDir.sqrMagnitude;
            // Only in dynamic mode, when the finger is beyond the radius, the center shifts by the
            // finger's offset from the knob. Example: radius 1, center (0,0), knob (1,0), finger
            // (1.5,0): the center moves to (0.5,0), so the offset is (1,0) again.
            if (sqrDir > mSqrR && mIsDynamicJoystick) {
                Vector3 realMove = world - _button.position;
                //按钮和中点距离已超过最大范围，调整中点位置
                SetCenterPos(_center.position + realMove);
                moveDir = world - _center.position;
            }
            //clamp move dir for button moving
            mJoystickRealDir = (moveDir.normalized * Mathf.Min(moveDir.magnitude, mR));
            UpdateJoystickUI();
        }
    }
    /// <summary>
    /// Clamps each axis on its own into the box that CacheValue worked out.
    /// </summary>
    public Vector3 RestrictCenterInScreen(Vector3 pos) {
        Vector3 newPos = pos;
        newPos.x = Mathf.Max(newPos.x, mMinPoint.x);
        newPos.x = Mathf.Min(newPos.x, mMaxPoint.x);
        newPos.y = Mathf.Max(newPos.y, mMinPoint.y);
        newPos.y = Mathf.Min(newPos.y, mMaxPoint.y);

        return newPos;
    }
    private void SetCenterPos(Vector3 pos) {
        if (_center != null) {
            _center.position = RestrictCenterInScreen(pos);
        }
    }
    
    /// <summary>
    /// canMove is true: if joystick can create move.
    /// False no move event.
    /// </summary>
    public bool CanMove(Vector2 touchOrMousePos, bool useInitPos=false) {
        if (_center == null) {
            return false;
        }
        Vector3 world = GetWorldPos(touchOrMousePos);
        Vector3 moveDir = world - (useInitPos ? mJoystickInitPos : _center.position);
        float sqrDir = moveDir.sqrMagnitude;
        //必须超过指定范围才允许移动
        //sqrDir >= mSqrBeginMoveDist = movable
        if (sqrDir < mSqrBeginMoveDist) {
            return false;
        }
        return true;
    }
    public void ResetJoystick() {
        if (!mIsStrated) {
            return; //avoid error call once in update.
        }
        //reset data(flags.etc).
        mJoystickRealDir = Vector2.zero;
        //back to init pos.
        SetCenterPos(mJoystickInitPos);
        //update ui.
        UpdateJoystickUI();
        // Releases ownership both here and in EasyTouchInput, so the next touch start can claim
        // the stick.
        mJoystickFingerIndex = -1;
        EasyTouchInput.JoystickFingerIndex = -1;
        // The move-end event carries a zero axis because the axis was cleared above.
        CreateEvent(MessageName.On_JoystickMoveEnd);
    }
    private void UpdateJoystickUI() {
        if (_button != null && _center != null) {
            _button.position = _center.position + new Vector3(mJoystickRealDir.x, mJoystickRealDir.y, 0);
        }
    }
    protected override void OnEnable() {
        EasyTouch.On_JoystickTouchStart += On_TouchStart;
        EasyTouch.On_JoystickTouchUp += On_TouchUp;      
        EasyTouch.On_JoystickTouchDown += On_TouchDown;
        EasyTouch.On_JoystickSimpleTap += On_SimpleTap;
        EasyTouch.On_JoystickDoubleTap += On_DoubleTap;
    }

    /// <summary>
    /// The reset after unsubscribing returns a held stick to rest and still tells listeners the
    /// move ended.
    /// </summary>
    protected override void OnDisable() {
        EasyTouch.On_JoystickTouchStart -= On_TouchStart;
        EasyTouch.On_JoystickTouchUp -= On_TouchUp;
        EasyTouch.On_JoystickTouchDown -= On_TouchDown;
        EasyTouch.On_JoystickSimpleTap -= On_SimpleTap;
        EasyTouch.On_JoystickDoubleTap -= On_DoubleTap;

        ResetJoystick();
    }
    /// <summary>
    /// Acts only while no finger owns the stick; the first qualifying touch becomes the owner.
    /// </summary>
    void On_TouchStart(Gesture gesture) {
        if (!IsEnable()) {
            return;
        }

        if (mJoystickFingerIndex < 0) {
            if (mIsDynamicJoystick) {
                if (IsTouchOnDynamicJoystickArea(gesture.position)) {
                    mJoystickFingerIndex = gesture.fingerIndex;  
                    // Tested against the old center, because recentering happens on the next line.
                    if (CanMove(gesture.position)) {
                        CreateEvent(MessageName.On_JoystickMoveStart);
                    }
                    // After recentering under the finger, the axis is zero unless clamping kept
                    // the center away from the touch.
                    SetCenterPos(GetWorldPos(gesture.position));
                    UpdateJoystickAxis(gesture.position);
                    if (_hideBackgroundOnTouchEnd) {
                        ShowBackground(true, true);
                    }
                }
            } else {
                // With a fixed joystick, the touch must land within the border radius of the
                // center.
                if (IsTouchOnJoystickArea(gesture.position)) {
                    mJoystickFingerIndex = gesture.fingerIndex;
                    if (CanMove(gesture.position)) {
                        CreateEvent(MessageName.On_JoystickMoveStart);
                    }
                    UpdateJoystickAxis(gesture.position);
                    if (_hideBackgroundOnTouchEnd) {
                        ShowBackground(true, true);
                    }
                }                
            }        
        }
    }
    void On_SimpleTap(Gesture gesture) {
        if (!IsEnable()) {
            return;
        }

        if (gesture.fingerIndex == mJoystickFingerIndex) {
            // A tap fires only when it stays inside the dead zone around the rest position.
            if( !CanMove(gesture.position, true) ) {
                CreateEvent( MessageName.On_JoystickTap );
            }
            UpdateJoystickAxis(gesture.position);
        }
    }
    void On_DoubleTap(Gesture gesture) {
        if (!IsEnable()) {
            return;
        }
    }
    void On_TouchDown(Gesture gesture) {
        if (!IsEnable()) {
            return;
        }
        if (gesture.fingerIndex == mJoystickFingerIndex) {
            // Publishes the owning finger to EasyTouchInput while it is held.
            EasyTouchInput.JoystickFingerIndex = mJoystickFingerIndex;
            UpdateJoystickAxis(gesture.position);
            // The knob follows inside the dead zone, but move events fire only beyond it.
            if (CanMove(gesture.position)) {
                CreateEvent(MessageName.On_JoystickMove);
            }
        }
    }
    void On_TouchUp(Gesture gesture) {
        // Returns only when the panel is disabled and another finger lifted, so the owning finger
        // still resets the stick while disabled.
        if (!IsEnable() && gesture.fingerIndex != mJoystickFingerIndex) {
            return;
        }
        if (gesture.fingerIndex == mJoystickFingerIndex) {
            ResetJoystick();
        }
    }
    private enum MessageName {
        On_JoystickMoveStart,
        On_JoystickMove,
        On_JoystickMoveEnd,
        On_JoystickTap,
        On_JoystickDoubleTap
    }
    /// <summary>
    /// Collects the current state into a parameter object and calls the matching static event if it
    /// has subscribers.
    /// </summary>
    private void CreateEvent(MessageName message) {
        DlgJoystickParam param = new DlgJoystickParam();
        param.joystickName = gameObject.name;
        param.joystickAxis = mJoystickRealDir;
        param.joystick = this;
        switch (message) {
            case MessageName.On_JoystickMoveStart:
                if (On_JoystickMoveStart != null) {
                    On_JoystickMoveStart(param);
                }
                break;
            case MessageName.On_JoystickMove:
                if (On_JoystickMove != null) {
                    On_JoystickMove(param);
                }
                break;
            case MessageName.On_JoystickMoveEnd:
                if (On_JoystickMoveEnd != null) {
                    On_JoystickMoveEnd(param);
                    // The background fade-out on move end runs only when a move-end subscriber
                    // exists.
                    if (_hideBackgroundOnTouchEnd) {
                        ShowBackground(false, false);
                    }
                }
                break;
            case MessageName.On_JoystickTap:
                if (On_JoystickTap != null) {
                    On_JoystickTap(param);
                }
                break;
            case MessageName.On_JoystickDoubleTap:
                if (On_JoystickDoubleTap != null) {
                    On_JoystickDoubleTap(param);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns the zero vector when there is no 2D camera. The Vector2 input becomes a Vector3 with
    /// z of 0.
    /// </summary>
    private Vector3 GetWorldPos(Vector2 touchOrMousePos) {
        if (DlgRoot.Instance.Camera2D == null) {
            return Vector3.zero;
        }
        return DlgRoot.Instance.Camera2D.ScreenToWorldPoint(touchOrMousePos);
    }
    private bool IsTouchOnJoystickArea(Vector2 touchOrMousePos) {
        if (_center == null) {
            return false;
        }
        Vector3 world = GetWorldPos(touchOrMousePos);
        return GetSqrDistance(world, _center.position) <= mSqrR;
    }
    private float GetSqrDistance(Vector3 a, Vector3 b) {
        return (a - b).sqrMagnitude;
    }
    private bool IsTouchOnDynamicJoystickArea(Vector2 touchOrMousePos) {
        Vector3 world = GetWorldPos(touchOrMousePos);
        // True for any point left of and below the dynamic area marker.
        if (world.x < mDynamicStartMaxPos.x && world.y < mDynamicStartMaxPos.y) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Adds a TweenAlpha if there is none. Without animation it stops the tween and sets alpha at
    /// once; with animation it eases out from the current alpha over _hideTime.
    /// </summary>
    private void ShowBackground(bool isShow, bool withAnim = true) {
        if (!withAnim) {
            TweenAlpha tw = UEMonoTools.GetOrAddComponent<TweenAlpha>(_bg.gameObject);
            tw.enabled = false;
            _bg.alpha = isShow ? 1.0f : _hideAlpha;
        } else {
            TweenAlpha tw = UEMonoTools.GetOrAddComponent<TweenAlpha>(_bg.gameObject);
            tw.method = UITweener.Method.EaseOut;
            tw.from = _bg.alpha;
            tw.to = isShow ? 1.0f : _hideAlpha;
            tw.duration = _hideTime;
            tw.ResetToBeginning();
            tw.PlayForward();
        }
    }

    protected override void OnEachAnchorUpdated()
    {
        base.OnEachAnchorUpdated();

        // Anchor changes move the marker transforms, so the radii and bounds are worked out again.
        CacheValue();
    }
}
