/*
 * Keeps one flag byte per numeric ban type, so the client can record which restrictions apply and
 * then check the login, talk, trade and stall-selling bans.
 */
namespace LANRAREL
{
    public class Forbid
    {

        public enum FORBID_TYPE
        {  // 禁封类型
            FBD_FORBID_LOGIN		    =		100,	// 禁止登录
            FBD_FORBID_TALK		        =		101,	// 禁止说话
            FBD_FORBID_TRADE		    =		102,	// 禁止交易
            FBD_FORBID_SELL		        =		103,	// 禁止摆摊
            FBD_FORBID_SELLPTS		    =		104,	// 禁封寄售交易
            FBD_FORBID_CHEATER_LOGIN	=		105,	// 外挂嫌疑账号登录修仙大厅限制
            FBD_FORBID_SPECIAL_CHEATER_LOGIN = 115,    // 特殊账号登录修仙大厅限制
            FBD_FORBID_PUNISHMENT_LOGIN = 106,      // punished player kept from logging in again (UEPrtclMisc); no file gives its number
        };

        /// <summary>
        /// FORBID_NUM sets both the array size and the range SetForbid accepts, so every ban type
        /// value, up to 115 today, must stay below 256.
        /// </summary>
        public const int FORBID_NUM = 0x100;  
        /// <summary>
        /// Each slot is 0 for not banned or 1 for banned, indexed directly by the ban type number.
        /// </summary>
        byte[] forbids = new byte[FORBID_NUM];

        #region 操作函数

        public Forbid()
        {
            Reset();
        }

        /// <summary>
        /// Flags only ever change from 0 to 1 through SetForbid, so this is the only way to clear
        /// bans before applying a fresh set.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < forbids.Length; i++)
            {
                forbids[i] = 0;
            }
        }

        /// <summary>
        /// 设置某种禁封限制
        /// </summary>
        /// <param name="fbd_type"></param>
        public void SetForbid(int fbd_type)
        {
            // Out-of-range types such as -1 or 256 are silently ignored.
            if (fbd_type >= 0 && fbd_type < FORBID_NUM)
            {
                forbids[fbd_type] = 1;
            }
        }

        /// <summary>
        /// The fixed indexes 100 to 103 match FBD_FORBID_LOGIN through FBD_FORBID_SELL, so changing
        /// one of those enum values means changing the index here as well.
        /// </summary>
        public bool Has_Forbid_Login()
        {
            return (forbids[100] == 1);
        }

        public bool Has_Forbid_Talk()
        {
            return (forbids[101] == 1);
        }

        public bool Has_Forbid_Trade()
        {
            return (forbids[102] == 1);
        }

        public bool Has_Forbid_Sell()
        {
            return (forbids[103] == 1);
        }

        #endregion
    }
}
