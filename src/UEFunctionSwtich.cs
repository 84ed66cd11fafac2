using UnityEngine;
using LANRAREL;
/// <summary>
/// Holds the server-sent bitmask of feature switches; bit n set means FUNC_TYPE n is on.
/// </summary>
public class UEFunctionSwtich
{
    private static UEFunctionSwtich mInstance = null;
    ulong mFuncMask;

    public UEFunctionSwtich()
    {
    }

    public ulong FuncMask
    {
        get {return mFuncMask; }
        // Setting the mask can change toolbar visibility, so the channel SDK is asked to recheck
        // it on every assignment.
        set{
            mFuncMask = value;
            if(UEGlobal.IsUseChannelSDK())
            {
                SDKMan.GetInstance().CheckIfShowToolBar();
            }
        }
    }

    public static UEFunctionSwtich Get()
    {
        if (mInstance == null)
            mInstance = new UEFunctionSwtich();
        return mInstance;
    }

    public bool CheckFuncSwitch(FUNC_TYPE func)
    {
        // Values outside 0..FUN_NUM-1 report off, which also keeps the shift below 64 for the
        // ulong mask.
        if (func <= FUNC_TYPE.FUNC_INVALID || func >= FUNC_TYPE.FUN_NUM)
            return false;
        const ulong one = 1;
        // For example FUNC_TIME_CHECK (8) tests bit 0x100 of the mask.
        return (((one << (int)func) & FuncMask) != 0);
    }

    public enum FUNC_TYPE
    {
        FUNC_INVALID = -1,
        FUNC_CASHPAY_DOUBLECHECK = 0,   // true: cashpay should check input(payzoneid... etc)
        FUNC_GIFT_CARD = 1,             // true: gift card entrance visible
        FUNC_BATTLE = 2,                // true: battle system entrance visible
        FUNC_OPEN_VIP = 3,              // true: vip entrance visible
        FUNC_DISP_COMMING_PROF = 4,     // true: display profession not yet implement
        FUNC_GRAB_RANKLIST = 5,         // true: allow ranklist from other server

        FUNC_SIMPLIFY_SKEME_1 = 6,          // true: open function

        FUNC_SIMPLIFY_SKEME_2 = 7,          // true: open function
        FUNC_TIME_CHECK = 8,      // true: activate client time_check protocol

        FUNC_GSCMD_NO_STATE_CHECK = 9,              // true: 可用/gslv，忽略3级限制
        FUNC_OPEN_CHARGE = 10,              //true: 开启充值
        FUNC_OPEN_SDK_WINDOW = 11, //true:显示SDK浮窗
        FUNC_OPEN_3DTOUCH = 12,		//true:显示3DTouch
        FUNC_SHOW_6YUAN_WELFARE = 13, //true: 六元礼包
        FUNC_CHAOS_WAR = 14,        //true: 一夫当关
        FUNC_CLIENT_SERVICE = 15,        //客服
        FUNC_OPEN_SPREAD = 16, // true：SERVER推广落地页
        FUNC_COLORFUAL_CHAT = 17, // 添加表情/拖玩家/高级表情
        FUNC_ACCOUNT_FRIEND = 18, // true : 个人推广, 返利

        /// <summary>
        /// Must stay last; CheckFuncSwitch uses it as the upper bound, and values must stay below
        /// 64 to fit the mask.
        /// </summary>
        FUN_NUM,
    }
}
