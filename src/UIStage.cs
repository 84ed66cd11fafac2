using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A named group of dialogs for one game phase. Stages live in a static table built by InitUIStage.
/// </summary>
public class UIStage {
    /// <summary>
    /// Bit values, so one Register call can target several stages.
    /// </summary>
    public enum UIStageType : uint {
        None = 1 << 0,
        Update = 1 << 1,
        Login = 1 << 2,
        Game = 1 << 3,
        // Shares a bit with each of the stages above, so Register puts its dialogs in all of them.
        Special = Update | Login | Game,
        Count = 9
    }

    static Dictionary<UIStageType, UIStage> msUIStageDic;

    List<string> mDialogs;

    public UIStage(UIStageType stageType, List<string>dialogs) {
        StageType = stageType;
        mDialogs = dialogs;
    }

    public UIStage(UIStageType stageType) {
        StageType = stageType;
        mDialogs = new List<string>();
    }

    public UIStageType StageType { get; private set; }

    /// <summary>
    /// 游戏的时候, 只能这么添加界面, 不能从XML向下读取这种方式更改和初始化数据
    /// </summary>
    /// <param name="dlg"></param>
    public void AddDialog(string dlg) {
        if (mDialogs != null) {
            mDialogs.Add(dlg);
        }
    }

    /// <summary>
    /// Copy built on the first call and cached. Dialogs added after that are not in it.
    /// </summary>
    List<string> mDlgNames;    // 模仿梦的，返回图元名字
    public List<string> GetDialogNames() {
        if (mDlgNames == null) {
            mDlgNames = new List<string>();

            if (mDialogs != null) {
                for (int i = 0; i < mDialogs.Count; ++i) {
                    mDlgNames.Add(mDialogs[i]);
                }
            }
        }

        return mDlgNames;
    }

    // 当uiStage为null时，表示全屏
    public void CloseBut(UIStage uiStage) {
        if (mDialogs != null) {
            for (int i = 0; i < mDialogs.Count; ++i ) {
                String name = mDialogs[i];
                // Closes every loaded dialog when uiStage is null, otherwise those not in uiStage.
                if (UIManager.Instance.GetDialog(name) != null && (uiStage == null || !uiStage.Contains(name))) {
                    UIManager.Instance.CloseDialog(name, true);
                }
            }
        }        
    }

    /// <summary>
    /// 关闭全部界面除了Stage的界面, null表示所有界面
    /// </summary>
    public static void CloseAllBut(UIStage uiStage) {
        if (uiStage == null) {
            UIManager.Instance.CloseAllDialog();
        } else {
            UIManager.Instance.CloseAllDialogBut(uiStage.GetDialogNames());
        }
    }

    /// <summary>
    /// 打开除了Stage的界面, null表示所有界面
    /// </summary>
    public void OpenBut(UIStage uiStage) {
        if (mDialogs != null) {
            for (int i = 0; i < mDialogs.Count; ++i) {
                String name = mDialogs[i];
				// Opens all of them when uiStage is null, otherwise the dialogs GetDialog returns
				// null for that are not in uiStage.
				if((UIManager.Instance.GetDialog(name) == null || uiStage == null) && (uiStage == null || !uiStage.Contains(name))) {
					UIManager.Instance.OpenDialog(name, false);
				}				
            }
        }
    }

    /// <summary>
    /// 是否配置了这个界面, 不管它是不是已经加载了
    /// </summary>
    /// <returns><c>true</c>, if contains was ised, <c>false</c> otherwise.</returns>
    /// <param name="dialog">Dialog.</param>
    public bool Contains(string dialog) {
        if (GetDialogNames() != null) {
            return GetDialogNames().Contains(dialog);
        }

        return false;
    }

    public static void InitUIStage() {
        msUIStageDic = new Dictionary<UIStageType, UIStage>();

        // Walks every integer value below Count, not only the named flags, and creates a stage for
        // each. This must run before Register, which otherwise does nothing.
        for (UIStageType type = UIStageType.None; type < UIStageType.Count; ++type) {
            if (type == UIStageType.None)
                continue;

            UIStage stage = new UIStage(type);
            msUIStageDic.Add(type, stage);
        }
    }

    public static UIStage GetUIStage(UIStageType stage) {
        if (msUIStageDic == null) {
            return null;
        }

        UIStage stageObj;
        msUIStageDic.TryGetValue(stage, out stageObj);

        return stageObj;
    }

    public static void Register(UIStageType stageType, string dlgName) {
        for (UIStageType type = UIStageType.None; type < UIStageType.Count; ++type) {
            if (type == UIStageType.None)
                continue;

            // The dialog goes to every stage whose value shares a bit with stageType.
            if ((stageType & type) != 0) {
                RegisterSingle(type, dlgName);
            }
        }
    }

    static void RegisterSingle(UIStageType stageType, string dlgName) {
        if (msUIStageDic == null) {
            return;
        }

        UIStage stageObj;
        if (msUIStageDic.TryGetValue(stageType, out stageObj)) {
            stageObj.AddDialog(dlgName);
        }
    }
}
