using BelraVex;
using UnityEngine;
/// <summary>
/// Holds editor-side selection state only; Start does nothing.
/// </summary>
public class UEEditorScript : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
    }

    #region 数据
    //画地刷
    public int mScenePaintSelect = 0;
    public int mOldSelect = 0;
    #endregion
}
