/*
 * Pages through the seven-days welfare activity one day's award at a time. It adds previous and
 * next buttons, a day number, a title for each day, a background texture for each day and a locked
 * state for days that can't be reached yet. OnInit binds the buttons, loads the activity and sets
 * the page length. Each button press changes mCurSelectIndex and calls UpdateCurAward, which
 * refreshes the base award cell and then the visuals for that day. LoadTexture and OnClose share
 * mCurTexPath: a held texture is released only if the loading screen isn't using the same path.
 */
using UnityEngine;

public class DlgWelfareSevenDays : DlgWelfareSingleOper
{
    /// <summary>
    /// State index handed to BatchAwardCell.ShowAwardStates for a day whose award can't be taken
    /// yet.
    /// </summary>
    public const int BTN_NOT_ALLOWED_STATE_INDEX = 3;

    public UILabel DayLabel;
    public DlgButton PreBtn;
    public DlgButton NextBtn;
    public GameObject[] Titles;
    public int TitleTweenID;
    public UITexture BgTexture;
    public string[] BgTextPaths;

    /// <summary>
    /// Path of the background texture last requested; null or empty means none is held.
    /// </summary>
    private string mCurTexPath;

    private int mBatchAwardCount = 7;    //7天

    private static string LOADING_TEXTURE_PATH = "Interface&Atlas&Textures&Texture_Loading&Theme";

    public override void OnInit()
    {
        base.OnInit();
        if (PreBtn != null)
        {
            PreBtn.SetOnClickCallback(PreBtnOnClick);
        }

        if (NextBtn != null)
        {
            NextBtn.SetOnClickCallback(NextBtnOnClick);
        }
        if (UEGlobal.GetWelfareMan() != null)
        {
            InitActivity(UEGlobal.GetWelfareMan().GetActivityByID(UEWelfare.UEWelfareDef.ACTIVITY_ID_SEVEN_DAYS));
        }
        // Replaces the default of 7 with the activity's real award count, so paging wraps at the
        // configured length; the default stays when no activity is set.
        if (mActivity != null)
        {
            mBatchAwardCount = mActivity.GetAwardCount();
        }
    }

    void PreBtnOnClick()
    {
        // Adding mBatchAwardCount before the modulo keeps the result non-negative: with 7 awards,
        // index 0 goes to (0 - 1 + 7) % 7 = 6.
        mCurSelectIndex = (mCurSelectIndex - 1 + mBatchAwardCount) % mBatchAwardCount;

        UpdateCurAward();
    }

    void NextBtnOnClick()
    {
        // Wraps forward: with 7 awards, index 6 goes to (6 + 1) % 7 = 0.
        mCurSelectIndex = (mCurSelectIndex + 1) % mBatchAwardCount;

        UpdateCurAward();
    }

    protected override void UpdateCurAward()
    {
        base.UpdateCurAward();


        if (mActivity == null)
        {
            return;
        }

        if (mActivity.GetState() == UEWelfareActivity.ActivityState.OutofDate)
        {
            Hide();
        }

        if (PreBtn != null)
        {
            PreBtn.Show(mCurSelectIndex > 0);
        }

        if (NextBtn != null)
        {
            NextBtn.Show(mCurSelectIndex < mActivity.GetAwardCount() - 1);
        }

        if (Titles != null)
        {
            for (int i = 0; i < Titles.Length; i++)
            {
                if (Titles[i] != null && i != mCurSelectIndex)
                {
                    Titles[i].SetActive(false);
                }
            }
            if (mCurSelectIndex >= 0 && mCurSelectIndex < Titles.Length && Titles[mCurSelectIndex] != null)
            {
                Titles[mCurSelectIndex].SetActive(true);
                UEUITools.PlayTween(Titles[mCurSelectIndex], TitleTweenID);
            }
        }

        if (DayLabel != null)
        {
            DayLabel.text = (mCurSelectIndex + 1).ToString();
        }

        // With D the seconds in a day and T the seconds passed today, this is (index - award
        // index) * D - T; for index 3 and award index 1 it is 2D - T, which exceeds D for any T
        // under D, so that day shows as locked.
        int leftTime = GetLeftSecond(mCurSelectIndex);
        if (leftTime > UETimeUtil.GetOneDayTotalSeconds())
        {
            BatchAwardCell.ShowAwardStates(BTN_NOT_ALLOWED_STATE_INDEX);
        }
        else if (mCurSelectIndex == 1
            && mActivity.GetDelayLeftSeconds() > UETimeUtil.GetOneDayTotalSeconds() - UETimeUtil.GetTodayPassSeconds())
        {
            // Day index 1 is also locked while the activity's remaining delay outlasts the rest of
            // today, D - T.
            BatchAwardCell.ShowAwardStates(BTN_NOT_ALLOWED_STATE_INDEX);
        }

        // The background changes only when the array has an entry for this day; otherwise the
        // previous texture stays.
        if (BgTextPaths != null && mCurSelectIndex >= 0 && mCurSelectIndex < BgTextPaths.Length)
        {
            LoadTexture(BgTextPaths[mCurSelectIndex]);
        }
    }

    private int GetLeftSecond(int index)
    {
        if (mActivity != null)
        {
            return (index - mActivity.GetAwardIndex()) * UETimeUtil.GetOneDayTotalSeconds() - UETimeUtil.GetTodayPassSeconds();
        }

        return int.MaxValue;
    }

    private void LoadTexture(string path)
    {
        // A new request is made only when the path differs, so selecting the same day again keeps
        // the loaded texture.
        if (string.IsNullOrEmpty(mCurTexPath) || mCurTexPath != path)
        {
            // The old texture is released only if the loading screen isn't using the same path, so
            // a texture it shares is kept.
            if (DlgLoading.GetCurTexturePath() != mCurTexPath)
            {
                BgTexture.mainTexture = null;
                UEUITools.ReleaseAsset(mCurTexPath, OnTextureLoaded);
            }

            mCurTexPath = path;
            UEGlobal.GetUIAsset(mCurTexPath, OnTextureLoaded);
        }
    }

    private void OnTextureLoaded(string str, object obj)
    {
        // A null result is ignored, leaving the current texture in place.
        if (obj == null)
        {
            return;
        }

        if (BgTexture != null)
        {
            BgTexture.mainTexture = obj as Texture;
        }

    }

    public override void OnClose()
    {
        base.OnClose();

        // On close the held texture is released under the same loading-screen check as
        // LoadTexture, and the path is then cleared so the next open loads afresh.
        if (!string.IsNullOrEmpty(mCurTexPath) && DlgLoading.GetCurTexturePath() != mCurTexPath)
        {
            BgTexture.mainTexture = null;
            UEUITools.ReleaseAsset(mCurTexPath, OnTextureLoaded);
        }

        if (BgTexture != null)
        {
            BgTexture.mainTexture = null;
            mCurTexPath = null;
        }
    }
}
