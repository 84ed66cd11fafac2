/// <summary>
/// Engine constants used by the dialogs.
/// </summary>
public class EngineDefine
{
    /// <summary>
    /// Unity layers; WINDOW is the UI layer (16) that UI effects are put on.
    /// </summary>
    public enum UELayer
    {
        WINDOW = 16,
    }
}
