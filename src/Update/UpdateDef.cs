/*
 * Enumerations for the client update and login flow: message kinds, error codes, loading and
 * download progress, update stages and connection sessions.
 */
namespace Update
{
    public enum UPDATE_MESSAGE_TYPE
    {
        UPDATE_NONE,
        UPDATE_HINT,
        UPDATE_ERROR
    };

    /// <summary>
    /// 登陆异常类型定义
    /// </summary>
    enum UPDATE_ERR
    {
        /// <summary>
        /// ERR_OK is 0 and each following code counts up by one, so the last code is 12; the enum
        /// has no access modifier and is therefore internal to its assembly.
        /// </summary>
        ERR_OK = 0,                     // 没有错误
        ERR_CANNOT_ACCESS,              // 无法访问策划配置的Url(连接超时,地址解析失败等)
        ERR_URL_PARSE,                  // 策划配置的Url解析失败或没有得到正确回应
        ERR_GET_ADDR,                   // 无法从服务器获取账户系统地址
        ERR_PACKAGE,                    // 服务器数据包错误
        ERR_MAINTAIN,                   // 服务器云更新中
        ERR_VERSION,                    // 客户端版本不正确
        ERR_SERVER_INVALID,
        ERR_SERVER_IP,                  // 需要客户端选择服务器的IP
        ERR_CANNOT_AUTOUPDATE,          // 需要客户端跳转资源选择最近服务器.
        ERR_DOWNLOAD_FAILED,            // 客户端资源下载失败
        ERR_VERIFY_VERSION,             // 验证服务器版本时不能进行下载
        ERR_VIETNAM_CBT_FORBID,         // 越南CBT时期无法连接服务器
    };

    /// <summary>
    /// Repeats the four values of DOWN_LOAD_STATE in the same order and adds JUMP_TO_LOGIN as 4, so
    /// the first four values match numerically.
    /// </summary>
    public enum UPDATE_LOADING_STATE
    {
        NONE,
        LOADING,
        ERROR,
        SUCCED,
        JUMP_TO_LOGIN
    };

    /// <summary>
    /// Stage values rise in the order the comments give the update steps, from STATE_NONE at 0 to
    /// STATE_FINISHED at 6.
    /// </summary>
    public enum UPDATE_STATE
    {
        STATE_NONE,                         //未开始更新流程
        STATE_SELECT_LANGUAGE,              //选择语言
        STATE_CHECK_SKIP_GRAB,              //检查是否跳过爬虫(测试用)
        STATE_CHECK_VERSION,                //爬虫检查服务器地址是否有效,以及最新版本(资源版本和app版本)                                      
        STATE_NON_WIFI_ASK,                 //弹出非wifi网络环境下询问框
        STATE_DOWNLOAD_BUNDLE,              //下载Bundle资源
        STATE_FINISHED,                     //完成更新流程
    };

    public enum UpdateSession
    {
        None,                               // 未设置
        Connecting,                         // 在向服务器发起连接                           
        Updating,                           // 服务器验证客户端信息,设置需要更新的Bundle
        Login,                              // 向账户服请求密钥等信息并发起连接
        Init,                               // 账户系统密码验证以及省略, 客户端初始化游戏数据      
    }

    public enum DOWN_LOAD_STATE
    {
        NONE,
        LOADING,
        ERROR,
        SUCCED,
    }
}
