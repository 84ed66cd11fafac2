/*
 * Shows one progress bar, driven by a fixed table with one descriptor per progress type. Game code
 * fetches a descriptor with GetDescriptor and calls its Show, which sets the current and maximum
 * values and opens this panel. Each Tick then advances every showing descriptor by frame time and
 * picks one as current to draw. The panel closes once no descriptor is showing.
 * UEProgressDescriptorBase holds each type's values, title mode, direction and optional full
 * callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 进度条
/// </summary>
public class DlgProgressBar : DlgPanel
{
    public enum DlgProgressType
    {
        NUll = -1,
        Default  = 0,   //默认进度条
        Gather   = 1,   //采集
        Operateing=2,   //操作
        UseItem  = 3,   //使用道具
        Skill    = 4,   //技能
        Transport= 5,   //传送
        BackTown = 6,   //回城
        Count    = 7,
    }

    public UIProgressBar _progressBar;  // 进度条
    public UILabel _title;              // 标题
    public UILabel _text;               // 进度文字


    /// <summary>
    /// The descriptor whose values are drawn; it stays current until it stops showing, even if
    /// another type starts in the meantime.
    /// </summary>
    private UEProgressDescriptorBase mCurrentDescriptor;    // 当前描述
    /// <summary>
    /// Static and shared by all panel instances; it is created on the first GetDescriptor call and
    /// only assigned while null.
    /// </summary>
    static Dictionary<DlgProgressType, UEProgressDescriptorBase> mDescriptors;   // UIProgress的描述表

    /// <summary>
    /// 获取一个进度条的描述器
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static UEProgressDescriptorBase GetDescriptor(DlgProgressType type)
    {
        // Builds one descriptor for each type from 0 to 6; NUll and Count get no entry, so asking
        // for either returns null.
        if (mDescriptors == null)
        {
            mDescriptors = new Dictionary<DlgProgressType, UEProgressDescriptorBase>();
            int s = (int)(DlgProgressType.Count);
            for (int i = 0; i < s; i++)
            {
                mDescriptors.Add((DlgProgressType)i, new UEProgressDescriptorBase((DlgProgressType)i));
            }
        }
        if(mDescriptors.ContainsKey(type))
        {
            return mDescriptors[type];
        }
        return null;
    }

    /// <summary>
    /// 获得描述 
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static UEProgressDescriptorBase GetDescriptorByType(DlgProgressType type)
    {
        UEProgressDescriptorBase desc = GetDescriptor(type);

        return desc;
    }

    protected override void Tick()
    {
        // Does nothing without a host player, so descriptors neither advance nor close the panel
        // in that case.
        UEHostPlayer mainPlayer = UEGlobal.GetHostPlayer();
        if(mainPlayer == null)
        {
            return;
        }

        // No descriptor has been requested yet, so there is nothing to show.
        if (mDescriptors == null)
        {
            Close();
            return;
        }
        Dictionary<DlgProgressType, UEProgressDescriptorBase>.Enumerator enu = mDescriptors.GetEnumerator();
        bool bHadProgress = false;
        while (enu.MoveNext())
        {
            UEProgressDescriptorBase pro = enu.Current.Value;
            if (pro.CanShow())
            {
                if(!IsShow())
                {
                    Show();
                }
                bHadProgress = true;
                // A showing descriptor takes over as current only when there is none or the
                // current one has stopped showing. When several show at once, the one reached
                // first keeps the bar.
                if(mCurrentDescriptor == null || !mCurrentDescriptor.CanShow())
                {
                    mCurrentDescriptor = pro;
                    if(!pro.AutoTitle())
                    {
                        SetTitle(pro.GetTitle());
                    }else
                    {
                        SetTitleByType(pro.GetProgressType());
                    }
                }
                // Every showing descriptor advances, not only the current one, so descriptors that
                // are not drawn still reach full and fire their callbacks.
                pro.Tick(Time.deltaTime);
                if(pro == mCurrentDescriptor)
                {
                    SetProgress(pro.GetCurProgress(), pro.GetMaxProgress(),pro.IsForward());
                    // The percent text rounds the ratio to two places first, e.g. cur 1.234 of max
                    // 2 gives 0.617, rounded to 0.62 and shown as "62%".
                    string strText = (System.Math.Round(pro.GetCurProgress() / pro.GetMaxProgress(), 2) * 100f).ToString() + "%";
                    SetText(strText);
                }
            }
        }

        // Closes when no descriptor was showing this tick, including right after the last one
        // finished.
        if(!bHadProgress)
        {
            Close();
        }
    }

    /// <summary>
    /// 设置进度
    /// </summary>
    /// <param name="current"></param>
    /// <param name="max"></param>
    private void SetProgress(double current, double max, bool forward)
    {
        // Backward bars show the remaining fraction, e.g. cur 1 of max 4 gives 0.75 instead of
        // 0.25.
        if (forward)
        {
            _progressBar.value = (float)(current / max);
        }
        else
        {
            _progressBar.value = 1.0f - (float)(current / max);
        }
    }

    /// <summary>
    /// 设置进度条上的文字
    /// </summary>
    /// <param name="text"></param>
    private void SetText(string szText)
    {
        _text.text = szText;
    }

    /// <summary>
    /// 设置总标题
    /// </summary>
    /// <param name="title"></param>
    private void SetTitle(string szText)
    {
        _title.text = szText;
    }

    /// <summary>
    /// 根据进度条类型设置位置
    /// </summary>
    /// <param name="type"></param>
    private void SetTitleByType(DlgProgressType type)
    {
        // Default, and any type without its own case, falls back to the PROGRESS_DEFAULT string.
        switch (type)
        {
            case DlgProgressType.Gather:
                SetTitle(UEGlobal.GetString("PROGRESS_GATHER"));
                break;
            case DlgProgressType.Operateing:
                SetTitle(UEGlobal.GetString("PROGRESS_OPERATE"));
                break;
            case DlgProgressType.Skill:
                SetTitle(UEGlobal.GetString("PROGRESS_SKILL"));
                break;
            case DlgProgressType.UseItem:
                SetTitle(UEGlobal.GetString("PROGRESS_USEITEM"));
                break;
            case DlgProgressType.Transport:
                SetTitle(UEGlobal.GetString("PROGRESS_TRANSPORT"));
                break;
            case DlgProgressType.BackTown:
                SetTitle(UEGlobal.GetString("PROGRESS_BACKTOWN"));
                break;
            default:
                SetTitle(UEGlobal.GetString("PROGRESS_DEFAULT"));
                break;
        }
    }

    /// <summary>
    /// 清除进度条上的文字
    /// </summary>
    private void ClearText()
    {
        _text.text = string.Empty;      // 默认为空
    }

    /// <summary>
    /// 清除总标题
    /// </summary>
    private void ClearTitle()
    {
        _title.text = string.Empty;     // 默认为空
    }
}

/// <summary>
/// 默认生成全部进度条的描述器
/// </summary>
public class UEProgressDescriptorBase
{
    public delegate void            FullDelegate();
    /// <summary>
    /// Set by either Show overload and cleared by Hide, or by reaching the maximum when mHideIfFull
    /// is set; the panel only handles descriptors that have this set.
    /// </summary>
    private bool                    mCanShow;
    private bool                    mHideIfFull;
    /// <summary>
    /// When true the panel picks the title from the type; when false it uses mTitle.
    /// </summary>
    private bool                    mAutoTitle;
    /// <summary>
    /// Current and maximum are in seconds, because Tick adds the frame's deltaTime to mCur.
    /// </summary>
    private float                   mCur;
    private float                   mMax;
    private bool                    mIsForward = true; //进度条默认是正，滚动条相反
    private string                  mTitle;
    DlgProgressBar.DlgProgressType  _type;
    FullDelegate mFullCallback;

    /// <summary>
    ///  进度条描述器
    /// </summary>
    /// <param name="type"></param>
    public UEProgressDescriptorBase(DlgProgressBar.DlgProgressType type)
    {
        mCur = 0f;
        mMax = 0f;
        _type = type;
    }

    /// <summary>
    /// 获取进度条类型
    /// </summary>
    /// <returns></returns>
    public DlgProgressBar.DlgProgressType GetProgressType()
    {
        return _type;
    }

    /// <summary>
    /// 获取当前进度
    /// </summary>
    /// <returns></returns>
    public float GetCurProgress()
    {
        return mCur;
    }

    /// <summary>
    /// 获取进度上限
    /// </summary>
    /// <returns></returns>
    public float GetMaxProgress()
    {
        return mMax;
    }

    public void SetCurProgress(float cur)
    {
        mCur = cur;
    }

    public void SetMaxProgress(float max)
    {
        mMax = max;
    }

    public bool CanShow()
    {
        return mCanShow;
    }

    public bool IsForward()
    {
        return mIsForward;
    }

    /// <summary>
    /// 显示默认标题
    /// </summary>
    /// <param name="cur"></param>
    /// <param name="max"></param>
    /// <param name="hideIfFull"></param>
    public void Show(float cur, float max, bool hideIfFull = true, bool froward = true, FullDelegate callback = null)
    {
        mCur = cur;
        mMax = max;
        mHideIfFull = hideIfFull;
        mCanShow = true;
        mAutoTitle = true;
        mIsForward = froward;
        mFullCallback = callback;

        // Both Show overloads set the values before opening the panel, so the panel's next Tick
        // finds this descriptor showing.
        UEGlobal.GetUIMan().OpenDialog<DlgProgressBar>(false);
    }

    /// <summary>
    /// 显示传入的标题
    /// </summary>
    /// <param name="cur"></param>
    /// <param name="max"></param>
    /// <param name="title"></param>
    /// <param name="hideIfFull"></param>
    public void Show(float cur, float max, string title, bool hideIfFull = true, bool froward = true, FullDelegate callback = null)
    {
        mCur = cur;
        mMax = max;
        mHideIfFull = hideIfFull;
        mCanShow = true;
        mAutoTitle = false;
        mTitle = title;
        mIsForward = froward;
        mFullCallback = callback;

        UEGlobal.GetUIMan().OpenDialog<DlgProgressBar>(false);
    }

    public void Hide()
    {
        mCanShow = false;
    }

    public void Tick(float detailTime)
    {
        // Advances by elapsed seconds, e.g. starting from 0 with max 3, the bar reaches full after
        // about 3 seconds of ticks.
        mCur += detailTime;
        if (mCur >= mMax)
        {
            mCur = mMax;
            // With hideIfFull false the descriptor stays showing at the maximum, so it keeps
            // ticking and the callback runs again on every later tick until Hide is called.
            if (mHideIfFull)
            {
                mCanShow = false;
            }
            if(mFullCallback != null)
            {
                mFullCallback();
            }
        }
    }

    public string GetTitle()
    {
        return mTitle;
    }

    public bool AutoTitle()
    {
        return mAutoTitle;
    }
}
