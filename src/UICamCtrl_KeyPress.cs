/// <summary>
/// Keys that move the free camera (UEInputHandlers), as the bits UEFreeCamCtrl.OnCameraPush reads.
/// </summary>
public class UICamCtrl_KeyPress
{
    public enum MOVEMAP_KEY : uint
    {
        UP_STRAIGHT = UEFreeCamCtrl.PUSH_FORWARD,       // W
        DOWN_STRAIGHT = UEFreeCamCtrl.PUSH_BACK,        // S
        LEFT_STRAIGHT = UEFreeCamCtrl.PUSH_LEFT,        // A
        RIGHT_STRAIGHT = UEFreeCamCtrl.PUSH_RIGHT,      // D
        CLOSE_STRAIGHT = UEFreeCamCtrl.PUSH_UP,         // E
        AWAY_STRAIGHT = UEFreeCamCtrl.PUSH_DOWN,        // C
    }
}
