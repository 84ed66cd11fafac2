using UnityEngine;

public class DlgHintContent : DlgChild {

    /// <summary>
    /// 提示文本
    /// </summary>
    public UILabel _label;

    /// <summary>
    /// 设置提示内容为context
    /// </summary>
    /// <param name="context">待设的提示内容</param>
    public void SetHintContext(string context)
    {
        _label.text = context;
    }
}
