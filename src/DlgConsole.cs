/*
 * A debug console that keeps typed lines as a history list, saves that list in PlayerPrefs and
 * recalls entries with buttons or the arrow keys. OnSubmit records the line, saves the history,
 * and then calls ApplyCommand. ApplyCommand splits the line on spaces, looks up the first word in
 * UEDebugCmd's command table, and passes the remaining words to the registered handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BelraVex;

public class DlgConsole : DlgPanel
{
    public UITextList textList;
    public UIInput input;
    public DlgButton enterBtn;
    public DlgButton previousBtn;
    public DlgButton nextBtn;
    public DlgButton clearBtn;

    private List<string> mTexts;
    /// <summary>
    /// History cursor: -1 after Clear, and mTexts.Count (one past the newest entry) after a submit
    /// or a load.
    /// </summary>
    private int mCurrentTextIndex;

    /// <summary>
    /// 解释执行输入的指令
    /// </summary>
    /// <param name="testMsg"></param>
    public void ApplyCommand(string testMsg)
    {
        // Splits on single spaces, so repeated spaces produce empty arguments: "give  5" passes
        // the handler ["", "5"].
        string[] cmds = testMsg.Split(' ');
        if (cmds.Length <= 0) {
            return;
        }
        string cmd = cmds[0];

        ConsoleCommand consoleCmd = UEDebugCmd.instance.GetConsoleCmdInfo(cmd);
        if (consoleCmd != null && consoleCmd.handler != null) {
            string[] playParams = new string[cmds.Length - 1];
            for (int i = 1; i < cmds.Length; i++) {
                playParams[i - 1] = cmds[i];
            }
            bool ret = false;
            try {
                // A thrown exception is logged and leaves ret false, so the invalid-arguments
                // error is logged as well. A command name that is not found is ignored without any
                // message.
                ret = consoleCmd.handler(playParams);
            } catch (System.Exception ex) {
                UELogMan.LogError(ex.ToString());
            }
            if (ret == false) {
                UELogMan.LogError("Invalid arguments for command: " + cmd);
            }
        }
    }

    public override void OnInit()
    {
        base.OnInit();
        mTexts = new List<string>();
        mCurrentTextIndex = -1;
        enterBtn.SetOnClickCallback(OnSubmit);
        previousBtn.SetOnClickCallback(ChangePrevious);
        nextBtn.SetOnClickCallback(ChangeNext);
        clearBtn.SetOnClickCallback(Clear);
        LoadData();
    }

    public void OnSubmit()
    {
        if (textList != null) {
            string command = NGUIText.StripSymbols(input.value);
            if (!string.IsNullOrEmpty(command)) {
                // Submitting a line that is already in the history moves it to the end instead of
                // adding a duplicate.
                if (mTexts.Contains(command)) {
                    mTexts.Remove(command);
                }
                mTexts.Add(command);
                textList.Clear();
                for (int i = 0; i < mTexts.Count; i++) {
                    textList.Add(mTexts[i]);
                }
                input.value = string.Empty;
                input.isSelected = true;
                // Pointing one past the newest entry makes the next Previous recall the line just
                // entered.
                mCurrentTextIndex = mTexts.Count;
                SaveData();
                ApplyCommand(command);
            }
        }
        input.isSelected = true;
    }

    public void ChangePrevious()
    {
        // With history [a,b,c] and the cursor at 3, Previous gives c and then b; Next from c keeps
        // c, because index 3 is out of range.
        if (mCurrentTextIndex - 1 >= 0) {
            mCurrentTextIndex--;
            input.value = mTexts[mCurrentTextIndex];
        }
        input.isSelected = true;
    }

    public void ChangeNext()
    {
        if (mCurrentTextIndex + 1 < mTexts.Count) {
            mCurrentTextIndex++;
            input.value = mTexts[mCurrentTextIndex];
        }
        input.isSelected = true;
    }

    public void Clear()
    {
        mCurrentTextIndex = -1;
        mTexts.Clear();
        // PlayerPrefs is not rewritten here, so the saved history stays until the next submit or
        // application quit saves it.
        textList.Clear();
        input.isSelected = true;
    }

    public override void Hide()
    {
        base.Hide();
        input.value = string.Empty;
    }


    public override bool Show()
    {
        if (!base.Show()) {
            return false;
        }

        if (this.gameObject.activeInHierarchy) {
            // Unity starts coroutines only on an active object; the input reset and focus wait one
            // frame.
            StartCoroutine(InnerShow());
        }
        return true;
    }

    IEnumerator InnerShow() {
        yield return null;
        input.value = string.Empty;
        input.isSelected = true;
    }

    void OnApplicationQuit()
    {
        SaveData();
    }

    private void SaveData()
    {
        if (this.mTexts != null) {
            string txt = string.Empty;
            for (int i = 0; i < mTexts.Count; i++) {
                // Each line ends with a backtick. LoadData splits on backticks and drops empty
                // pieces, so a line that contains a backtick comes back as separate entries.
                txt += mTexts[i] + "`";
            }
            PlayerPrefs.SetString("UIConsoleTexts", txt);
        }
    }

    private void LoadData()
    {
        string txt = PlayerPrefs.GetString("UIConsoleTexts");
        string[] texts = txt.Split('`');
        mTexts.Clear();
        for (int i = 0; i < texts.Length; i++) {
            if (!string.IsNullOrEmpty(texts[i])) {
                mTexts.Add(texts[i]);
                textList.Add(texts[i]);
            }
        }
        mCurrentTextIndex = mTexts.Count;
    }

    protected override void Tick()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow)) {
            ChangePrevious();
        }
        if (Input.GetKeyDown(KeyCode.DownArrow)) {
            ChangeNext();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mTexts = null;
    }
}
