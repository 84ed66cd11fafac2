/// <summary>
/// Bits of a sub-object's move message flags (UESubObj.MoveFlags).
/// </summary>
public enum SUBOBJ_MOVE_FLAG
{
    F_STOPTOHOST = 0x01,        // 停止于宿主
    F_MOVECOMMTIME = 0x02,      // 服务器指定速度
}
