/*
 * Delegates for typed payload callbacks and for command-channel callbacks carrying three uint
 * values.
 */
namespace YunvaIM
{
    public delegate void Callback<T>(T payload);
    public delegate void YvCallBack(CmdChannel type, uint cmdid, uint parser, uint context);
}
