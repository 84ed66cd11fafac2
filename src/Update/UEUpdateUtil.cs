using UnityEngine;

namespace Update
{
    /// <summary>
    /// 版本工具类，辅助版本更新
    /// </summary>
    public class UEUpdateUtil
    {
    }
}
