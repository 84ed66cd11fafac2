/// <summary>
/// Control bits of an object's state word: an object held by a seal while idling or attacking
/// enters the controlled state, and leaves it when neither bit is set (the two bits the
/// controlled states of host and NPC test, 1 &lt;&lt; 31 being UEHostPlayer.IsIdle's).
/// </summary>
public enum OBJECT_STATE : uint
{
    STATE_ATTACKING = 1u << 28,
    STATE_IDLING = 1u << 31,
}
