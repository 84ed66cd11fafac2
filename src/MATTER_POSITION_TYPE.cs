/// <summary>
/// How the position of a matter is given (InfoMatter.positionType): 0 lets the client place it,
/// SERVER_POSITION is the server's position, kept at least at ground height.
/// </summary>
public enum MATTER_POSITION_TYPE
{
    SERVER_POSITION = 1,
}
