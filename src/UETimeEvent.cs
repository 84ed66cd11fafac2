/// <summary>
/// Host sub-manager for events bound to the game clock. It follows the Init/Tick pattern of the
/// other host sub-managers; no timed event is registered with it yet, so Tick has nothing to fire.
/// </summary>
public class UETimeEvent
{
    public UETimeEvent()
    {
    }

    public bool Init()
    {
        return true;
    }

    public void Tick(uint delTime)
    {
    }
}
