/// <summary>
/// Protocol handler settings of the UEPrtcl* registrations.
/// </summary>
public class UEPrtclDef
{
    /// <summary>
    /// LogicState of a handler that runs on the logic (main) thread while in the game.
    /// </summary>
    public const int LOGIC_THREAD = LANRAREL.PrtclState.GAME;
}
