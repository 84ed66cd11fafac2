/*
 * Turns touch, joystick and keyboard input into messages posted to the game run object, and
 * reports some UI gestures as notifications. UEInputHandlers attaches its handlers to the static
 * DlgJoystick and EasyTouch events and to the UI manager's gesture event in Register, and detaches
 * them in UnRegister. Most handlers first drop input while the camera controller is in its
 * animation mode. Joystick moves, drags, swipes and pinches become move, camera-rotate and
 * camera-zoom messages, with values in 16-bit fixed point or truncated integers. UEKeybordInput is
 * ticked separately and feeds WASD movement back through the game run's input handler, or camera
 * key masks while a free camera is active.
 */
using UnityEngine;
using BelraVex;

public class UEInputHandlers
{
    /// <summary>
    /// Starts true and is cleared by the first PushMove, from joystick or keyboard; nothing here
    /// sets it back to true.
    /// </summary>
    public bool NeverMove = true;

    public UEInputHandlers()
    {
    }

    /// <summary>
    /// The events are static, so each call adds another subscription and each handler would then
    /// run once per call; pair it with exactly one UnRegister on the same instance.
    /// </summary>
    public void Register()
    {
        DlgJoystick.On_JoystickMoveStart += On_JoystickMoveStart;
        DlgJoystick.On_JoystickMove += On_JoystickMove;
        DlgJoystick.On_JoystickMoveEnd += On_JoystickMoveEnd;
		DlgJoystick.On_JoystickTap += On_JoystickTap;
		EasyTouch.On_Cancel += On_Cancel;
		EasyTouch.On_TouchStart += On_TouchStart;
		EasyTouch.On_TouchDown += On_TouchDown;
		EasyTouch.On_TouchUp += On_TouchUp;
		EasyTouch.On_SimpleTap += On_SimpleTap;
		EasyTouch.On_DoubleTap += On_DoubleTap;
		EasyTouch.On_LongTapStart += On_LongTapStart;
		EasyTouch.On_LongTap += On_LongTap;
		EasyTouch.On_LongTapEnd += On_LongTapEnd;
		EasyTouch.On_DragStart += On_DragStart;
		EasyTouch.On_Drag += On_Drag;
		EasyTouch.On_DragEnd += On_DragEnd;
		EasyTouch.On_SwipeStart += On_SwipeStart;
		EasyTouch.On_Swipe += On_Swipe;
		EasyTouch.On_SwipeEnd += On_SwipeEnd;
		EasyTouch.On_PinchIn += On_PinchIn;
		EasyTouch.On_PinchOut += On_PinchOut;
		EasyTouch.On_PinchEnd += On_PinchEnd;
		EasyTouch.On_SwipeStart2Fingers += On_SwipStart2Fingers;
		EasyTouch.On_Swipe2Fingers += On_Swip2Fingers;
		EasyTouch.On_SwipeEnd2Fingers += On_SwipEnd2Fingers;

        UEGlobal.GetUIMan().UIGesture += UIGestureInput;
    }

    /// <summary>
    /// Delegate removal only matches handlers bound to this same instance, so it must be the object
    /// that called Register.
    /// </summary>
    public void UnRegister()
    {
        DlgJoystick.On_JoystickMoveStart -= On_JoystickMoveStart;
        DlgJoystick.On_JoystickMove -= On_JoystickMove;
        DlgJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
		DlgJoystick.On_JoystickTap -= On_JoystickTap;
		EasyTouch.On_Cancel -= On_Cancel;
		EasyTouch.On_TouchStart -= On_TouchStart;
		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchUp -= On_TouchUp;
		EasyTouch.On_SimpleTap -= On_SimpleTap;
		EasyTouch.On_DoubleTap -= On_DoubleTap;
		EasyTouch.On_LongTapStart -= On_LongTapStart;
		EasyTouch.On_LongTap -= On_LongTap;
		EasyTouch.On_LongTapEnd -= On_LongTapEnd;
		EasyTouch.On_DragStart -= On_DragStart;
		EasyTouch.On_Drag -= On_Drag;
		EasyTouch.On_DragEnd -= On_DragEnd;
		EasyTouch.On_SwipeStart -= On_SwipeStart;
		EasyTouch.On_Swipe -= On_Swipe;
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;
		EasyTouch.On_PinchIn -= On_PinchIn;
		EasyTouch.On_PinchOut -= On_PinchOut;
		EasyTouch.On_PinchEnd -= On_PinchEnd;
		EasyTouch.On_SwipeStart2Fingers -= On_SwipStart2Fingers;
		EasyTouch.On_Swipe2Fingers -= On_Swip2Fingers;
		EasyTouch.On_SwipeEnd2Fingers -= On_SwipEnd2Fingers;

        UEGlobal.GetUIMan().UIGesture -= UIGestureInput;
    }

	/// <summary>
	/// True only when a camera control manager exists and its current controller is the animation
	/// one; every handler that checks it returns before posting anything.
	/// </summary>
	bool ShouldBlockInput()
	{
		UECamCtrlMan ctrlMan = UEGlobal.GetGameRun().CamCtrlMan;
		if (ctrlMan != null && ctrlMan.GetCurCtrlAsAnim() != null) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// A tap on the joystick is posted as a jump; the axis value is not forwarded.
	/// </summary>
	void On_JoystickTap(DlgJoystickParam move)
	{
		if (ShouldBlockInput()) {
			return;
		}

		Vector2 vAxis = move.joystickAxis;

		UEGameRun gameRun = UEGlobal.GetGameRun();
		if (gameRun != null) {
			gameRun.PostMessage((int)MSG_DEF.MSG_KEYJUMP);
		}
	}

    void On_JoystickMoveStart(DlgJoystickParam move)
    {
		if (ShouldBlockInput()) {
			return;
		}

        PushMove(move);
    }

    /// <summary>
    /// Checks blocking a second time because On_JoystickMove and the other joystick handlers all
    /// reach the float overload through here.
    /// </summary>
    void PushMove(DlgJoystickParam move)
    {
		if (ShouldBlockInput()) {
			return;
		}

        PushMove(move.joystickAxis.x, move.joystickAxis.y);
    }

    /// <summary>
    /// Public and unguarded: callers such as UEKeybordInput reach it without the ShouldBlockInput
    /// check. Both axes go out as 16-bit fixed point, and a successful post also resets the hang-up
    /// counter.
    /// </summary>
    public void PushMove(float x, float y)
    {
        NeverMove = false;

        UEGameRun gameRun = UEGlobal.GetGameRun();
        if (gameRun != null)
        {
            gameRun.PostMessage((int)MSG_DEF.MSG_MOVE, 0, UEMathUtil.FloatToFix16(x), UEMathUtil.FloatToFix16(y));
            if (UEGlobal.GetUEHangUpTick() != null)
            {
                UEGlobal.GetUEHangUpTick().ResetCounter();
            }
        }
    }

    void On_JoystickMove(DlgJoystickParam move)
    {
		if (ShouldBlockInput()) {
			return;
		}

		// Before moving, the UI manager is told a joystick move happened on the joystick dialog's
		// object, which UIGestureInput can turn into a notification.
		DlgJoystick dlgJoystick = UEGlobal.GetUIMan().GetDialog<DlgJoystick>();
		if (dlgJoystick != null)
		{
			UEGlobal.GetUIMan().SendGestureEvent(UIManager.UIGestureType.JoystickMove, dlgJoystick.gameObject);
		}
		PushMove(move);
    }

    /// <summary>
    /// The end event still pushes its axis, so the last reported position is sent as a final move.
    /// </summary>
    void On_JoystickMoveEnd(DlgJoystickParam move)
    {
		if (ShouldBlockInput()) {
			return;
		}

        PushMove(move);
    }

    void On_Cancel(Gesture gesture)
    {
    }

    /// <summary>
    /// Runs even while input is blocked, so touch feedback and the hang-up counter reset never
    /// depend on the camera state.
    /// </summary>
    void On_TouchStart(Gesture gesture)
    {
        if (gesture != null)
        {
            DlgTouchScreen.ShowTouchPos(gesture.position);
        }
        if (UEGlobal.GetUEHangUpTick() != null)
        {
            UEGlobal.GetUEHangUpTick().ResetCounter();
        }
    }

    void On_TouchDown(Gesture gesture)
    {
    }

    void On_TouchUp(Gesture gesture)
    {
    }

    void On_SimpleTap(Gesture gesture)
    {
		if (ShouldBlockInput()) {
			return;
		}

        // Taps over NGUI widgets belong to the UI and are not passed to the game.
        if (gesture.isHoverOnNGUI)
        {
            return;
        }

        UEGameRun gameRun = UEGlobal.GetGameRun();
        if (gameRun != null)
        {
            // Three or more fingers open the console, one finger posts a tap at the screen
            // position, and a two-finger tap is ignored.
            if (gesture.touchCount >= 3)
            {
                gameRun.PostMessage(UEMsgType.MSG_ONPENCONSOLE);
            }
            else if (gesture.touchCount == 1)
            {
                gameRun.PostMessage((int)MSG_DEF.MSG_SIMPLETAP, 0, UEMathUtil.FloatToFix16(gesture.position.x), UEMathUtil.FloatToFix16(gesture.position.y));
            }
        }
    }

    void On_DoubleTap(Gesture gesture)
    {
		if (ShouldBlockInput()) {
			return;
		}
    }

    void On_LongTapStart(Gesture gesture)
    {
		if (ShouldBlockInput()) {
			return;
		}
    }

    void On_LongTap(Gesture gesture)
    {
		if (ShouldBlockInput()) {
			return;
		}
    }

    void On_LongTapEnd(Gesture gesture)
    {
		if (ShouldBlockInput()) {
			return;
		}
    }
    void On_DragStart(Gesture gesture)
    {
		if (ShouldBlockInput()) {
			return;
		}

        CameraRotate(gesture, false);
    }

    void On_Drag(Gesture gesture)
    {
		if (ShouldBlockInput()) {
			return;
		}

        CameraRotate(gesture, false);
    }

    void On_DragEnd(Gesture gesture)
    {
		if (ShouldBlockInput()) {
			return;
		}

        CameraRotate(gesture, true);
    }

    void On_SwipeStart(Gesture gesture)
    {
		if (ShouldBlockInput()) {
			return;
		}

        CameraRotate(gesture, false);
    }

    void On_Swipe(Gesture gesture)
    {
		if (ShouldBlockInput()) {
			return;
		}

        CameraRotate(gesture, false);
    }

    void On_SwipeEnd(Gesture gesture)
    {
		if (ShouldBlockInput()) {
			return;
		}

        CameraRotate(gesture, true);
    }

    /// <summary>
    /// Shared by drags and swipes; isEnd is 1 only for the two end events, so the receiver can tell
    /// the rotation finished.
    /// </summary>
    void CameraRotate(Gesture gesture, bool isEnd)
    {
		if (ShouldBlockInput()) {
			return;
		}

        if (gesture.touchCount != 1)
        {
            return;
        }
        // Over UI, rotation goes on only when the picked object sits inside a DlgChatOutputMini.
        // If the gesture hovers UI but picked nothing, it is not stopped here.
        if (gesture.isHoverOnNGUI)
        {
            if (gesture.pickObject != null)
            {
                var chatBoard = NGUITools.FindInParents<DlgChatOutputMini>(gesture.pickObject);
                if (chatBoard == null)
                {
                    return;
                }
            }
        }
        Vector2 vecPos = gesture.deltaPositionPerFrame;

        UEGameRun gameRun = UEGlobal.GetGameRun();
        if (gameRun != null)
        {
            vecPos = HandleRotateDeltaPos(vecPos);
            // The casts truncate toward zero, so a filtered delta of (2.7, -0.9) is posted as (2,
            // 0).
            gameRun.PostMessage((int)MSG_DEF.MSG_CAMROTATE, 0, (int)vecPos.x, (int)vecPos.y, isEnd ? 1 : 0);
        }
        // Sent with a null object, which UIGestureInput treats as always sendable with ID -1.
        UEGlobal.GetUIMan().SendGestureEvent(UIManager.UIGestureType.CameraRotaion, null);
    }
    /// <summary>
    /// -1 marks "not yet computed". It is static, so every instance shares one value for the
    /// process's lifetime and a later change to CamRotateDegree is not seen.
    /// </summary>
    private static float mEdgeTanValue = -1f;
    private static float GetEdgeTanValue()
    {
        if (mEdgeTanValue < 0)
        {
            // Without the client config the angle is 45 degrees, giving a tangent of 1.
            int degree = 45;
            UEClientSpecialConf conf = UEGlobal.GetClientSpecialConf();
            if (conf != null)
            {
                degree = conf.CamRotateDegree;
            }
            mEdgeTanValue = Mathf.Tan(UEMathUtil.DegreeToRadian(degree));
        }
        return mEdgeTanValue;
    }

    /// <summary>
    /// Snaps near-horizontal drags to pure horizontal by comparing the minor/major ratio with the
    /// cached tangent. A delta with a zero component is returned untouched.
    /// </summary>
    private Vector2 HandleRotateDeltaPos(Vector2 delPos)
    {
        if (delPos.x == 0 || delPos.y == 0)
        {
            return delPos;
        }
        float absX = Mathf.Abs(delPos.x);
        float absY = Mathf.Abs(delPos.y);
        float edge = GetEdgeTanValue();
        if (absX >= absY)
        {
            // With edge 1, (10, 4) gives 0.4 < 1, so y is cleared and (10, 0) is returned.
            if ((absY / absX) < edge)
            {
                delPos.y = 0;
            }
        }
        else
        {
            // Here absX/absY is below 1, so with the default edge of 1 x is never cleared; (3, 8)
            // gives 0.375 and stays (3, 8).
            if ((absX / absY) > edge)
            {
                delPos.x = 0;
            }
        }
        return delPos;
    }

    void On_PinchIn(Gesture gesture)
    {
		if (ShouldBlockInput()) {
			return;
		}

        CameraZoom(gesture, true);
    }

    void On_PinchOut(Gesture gesture)
    {
		if (ShouldBlockInput()) {
			return;
		}

        CameraZoom(gesture, false);
    }

    void On_PinchEnd(Gesture gesture)
    {
		if (ShouldBlockInput()) {
			return;
		}

        // Pinch end is treated as zoom-in, the same direction as On_PinchIn.
        CameraZoom(gesture, true);
    }

    void CameraZoom(Gesture gesture, bool isZoomIn)
    {
		if (ShouldBlockInput()) {
			return;
		}

        // Only a two-finger pinch that is not over UI zooms.
        if (gesture.isHoverOnNGUI || gesture.touchCount != 2)
        {
            return;
        }
        // Scales by frame time and flips the sign for zoom-out: deltaPinch 20 at 0.016 s gives
        // 0.32, posted as -0.32 in fixed point for a pinch out.
        float vecAxis = gesture.deltaPinch * Time.deltaTime;
        vecAxis *= (isZoomIn ? 1 : -1);
        UEGameRun gameRun = UEGlobal.GetGameRun();
        if (gameRun != null)
        {
            gameRun.PostMessage((int)MSG_DEF.MSG_CAMZOOM, 0, UEMathUtil.FloatToFix16(vecAxis));
        }
    }

    void On_SwipStart2Fingers(Gesture gesture)
    {
		if (ShouldBlockInput()) {
			return;
		}
    }

    void On_Swip2Fingers(Gesture gesture)
    {
		if (ShouldBlockInput()) {
			return;
		}
    }

    void On_SwipEnd2Fingers(Gesture gesture)
    {
		if (ShouldBlockInput()) {
			return;
		}
    }

    /// <summary>
    /// Receives the UI manager's gesture events. It needs the XML config manager and a
    /// UEUIEventConf that allows this gesture type before anything is sent.
    /// </summary>
    void UIGestureInput(UIManager.UIGestureType type, GameObject go)
    {
        if (UEGlobal.GetXmlConfigMan() == null)
        {
            return;
        }
		UEUIEventConf conf = UEGlobal.GetXmlConfigMan().GetConfig<UEUIEventConf>(UEXmlConfigMan.ConfigType.UEUIEventConf);
        if (conf == null)
        {
            return;
        }
        if (!conf.CanSendEvent(type))
        {
            return;
        }
        bool sendFlag = false;
        int uiID = -1;
        if (go != null)
        {
			// An object is mapped through its hierarchy path to a configured ID, and only IDs
			// above 0 are sent; unknown paths are dropped.
			string path = UEUITools.GetHierarchy(go);
            uiID = conf.GetIDByPath(path);
            if (uiID > 0)
            {
                sendFlag = true;
            }
        }
        else
        {
            sendFlag = true;
        }
        if (sendFlag)
        {
            // The last UI camera touch position goes along with the type and ID.
            UEC2SCmd.UIOpenEventNotify(type, uiID, UICamera.lastTouchPosition);
        }
    }
}

public class UEKeybordInput
{
    private Vector2 moveVec = new Vector2();
    /// <summary>
    /// Tab toggles the screen style in every client state, before the free-camera and CanMove
    /// checks.
    /// </summary>
    public void Tick(uint deltime)
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            UEGameRun gameRun = UEGlobal.GetGameRun();
            if (null != gameRun)
            {
                gameRun.PostMessage((int)MSG_DEF.MSG_CHANGESCREENSTYLE);
            }
        }

		// in free camera control state the keys move the camera instead of the player
		if (UEGlobal.GetCamCtrlMan() != null && UEGlobal.GetCamCtrlMan().GetCurCtrlAsFree() != null)
		{
			// Within each pair the first key wins when both are held: W over S, A over D, E over
			// C. The mask is posted every tick, even when it is 0.
			uint keyMask = 0;
			if (Input.GetKey(KeyCode.W))
			{
				keyMask |= (uint)UICamCtrl_KeyPress.MOVEMAP_KEY.UP_STRAIGHT;
			}
			else if (Input.GetKey(KeyCode.S))
			{
				keyMask |= (uint)UICamCtrl_KeyPress.MOVEMAP_KEY.DOWN_STRAIGHT;
			}

			if (Input.GetKey(KeyCode.A))
			{
				keyMask |= (uint)UICamCtrl_KeyPress.MOVEMAP_KEY.LEFT_STRAIGHT;
			}
			else if (Input.GetKey(KeyCode.D))
			{
				keyMask |= (uint)UICamCtrl_KeyPress.MOVEMAP_KEY.RIGHT_STRAIGHT;
			}

			if (Input.GetKey(KeyCode.E))
			{
				keyMask |= (uint)UICamCtrl_KeyPress.MOVEMAP_KEY.CLOSE_STRAIGHT;
			}
			else if (Input.GetKey(KeyCode.C))
			{
				keyMask |= (uint)UICamCtrl_KeyPress.MOVEMAP_KEY.AWAY_STRAIGHT;
			}

			UEGameRun gameRun = UEGlobal.GetGameRun();
			if (gameRun != null)
			{
				gameRun.PostMessage((int)MSG_DEF.MSG_ACTCAMCTRL, 0, (int)keyMask);
			}
			// Returning here keeps WASD from also moving the player while the free camera is
			// active.
			return;
		}

        if (!CanMove())
        {
            return;
        }

        // Each axis holds the first key pressed and ignores the opposite key until that value
        // clears. Holding W then pressing S keeps y at 1; releasing W clears y, and the S check
        // below sets -1 in the same tick. The reverse order takes one extra tick, because the W
        // check runs before S clears y.
        if (Input.GetKey(KeyCode.W))
        {
            if (moveVec.y == 0)
            {
                moveVec.y = 1;
            }
        }
        else
        {
            if (moveVec.y == 1)
            {
                moveVec.y = 0;
            }
        }
        if (Input.GetKey(KeyCode.S))
        {
            if (moveVec.y == 0)
            {
                moveVec.y = -1;
            }
        }
        else
        {
            if (moveVec.y == -1)
            {
                moveVec.y = 0;
            }
        }
        if (Input.GetKey(KeyCode.A))
        {
            if (moveVec.x == 0)
            {
                moveVec.x = -1;
            }
        }
        else
        {
            if (moveVec.x == -1)
            {
                moveVec.x = 0;
            }
        }
        if (Input.GetKey(KeyCode.D))
        {
            if (moveVec.x == 0)
            {
                moveVec.x = 1;
            }
        }
        else
        {
            if (moveVec.x == 1)
            {
                moveVec.x = 0;
            }
        }
        // A zero vector is not posted, so releasing every key sends no move message from here.
        if (moveVec != Vector2.zero)
        {
            // This goes through the public float overload, so the animation-camera block in
            // UEInputHandlers does not apply to keyboard movement.
            UEGlobal.GetGameRun().InputHandler.PushMove(moveVec.x, moveVec.y);
        }
        
    }

    /// <summary>
    /// Keyboard movement needs all of these: a main frame in the GAMEGAME state, a host player, app
    /// focus, a visible joystick dialog, and no console text field holding focus.
    /// </summary>
    bool CanMove()
    {
        if (UEMainFrame.Get() == null)
        {
            return false;
        }

        if (UEMainFrame.Get().ClientState != UEMainFrame.CLIENT_STATE.GAMEGAME)
        {
            return false;
        }

        if (UEGlobal.GetHostPlayer() == null)
        {
            return false;
        }
        if (!UEMainFrame.Get().AppFocused)
        {
            return false;
        }
        DlgJoystick joystick = UEGlobal.GetUIMan().GetDialog<DlgJoystick>();
        if (joystick == null || !joystick.IsShow())
        {
            return false;
        }
        DlgConsole dlgConsole = UEGlobal.GetUIMan().GetDialog<DlgConsole>();
        if (dlgConsole != null && dlgConsole.IsShow() && dlgConsole.input.isSelected)
        {
            return false;
        }
        return true;
    }
}
