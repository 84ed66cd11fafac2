/// <summary>
/// Messages the input handlers post to UEGameRun.PostMessage; the values are UEMsgType's.
/// </summary>
public enum MSG_DEF
{
	MSG_MOVE = UEMsgType.MSG_HST_PUSHMOVE,
	MSG_KEYJUMP = UEMsgType.MSG_HST_JUMP,
	MSG_SIMPLETAP = UEMsgType.MSG_HST_TAP,
	MSG_CAMROTATE = UEMsgType.MSG_CAM_ROTATE,
	MSG_CAMZOOM = UEMsgType.MSG_CAM_ZOOMING,
	MSG_ACTCAMCTRL = UEMsgType.MSG_CAM_PUSH,
	/// <summary>
	/// The Tab key's request to change the screen style. UEMsgType has no id for it, so it takes
	/// the next free one of the system range; no message handler acts on it.
	/// </summary>
	MSG_CHANGESCREENSTYLE = 103,
}
