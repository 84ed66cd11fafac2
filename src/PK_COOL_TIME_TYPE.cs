/// <summary>
/// Normal cool-time ids of PK (UEHostCoolTime.GetCoolTime takes them as int).
/// </summary>
public class PK_COOL_TIME_TYPE
{
    /// <summary>
    /// Rest after a kill-mode switch, before the host may go back to peace. The id is the server's
    /// slot for it, free of the other client-known ids (8, 10, 11, 12, 13, 14).
    /// </summary>
    public const int PK_REST = 1;
}
