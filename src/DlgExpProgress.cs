/*
 * Keeps an experience slider and one of two text labels in step with the player's experience,
 * refreshing on a half-second counter fed with frame time rather than every frame. ShowLabelInMain
 * picks which label group is visible. Tick reads progress, holds the slider while the common exp
 * dialog's large-exp effect plays, and hides the panel on an update when Once is set.
 */
using System.Text;
using UnityEngine;
class DlgExpProgress : DlgPanel
{
    public UISlider ExpProgress = null;
    public GameObject _InMain;
    public GameObject _InOther;
    public UILabel Explabel_Main;
    public UILabel Explabel_Other;
    public bool Once = false;
    /// <summary>
    /// Starts at -1 so the first comparison with a slider value differs and the main label gets
    /// written.
    /// </summary>
    float mProgressValue = -1;
    StringBuilder builder = new StringBuilder();
    private readonly UECounter tickCounter = new UECounter();
    public override void OnInit()
    {
        base.OnInit();
        // Tick feeds the counter milliseconds, so this period is half a second.
        tickCounter.period = 500;
    }

    public void ShowLabelInMain(bool main)
    {
        if(main)
        {
            // Does nothing unless both groups exist.
            if(_InMain!=null&&_InOther!=null)
            {
                _InMain.active = true;
                _InOther.active = false;
            }
        }
        else
        {
            if (_InMain != null && _InOther != null)
            { 
                _InMain.active = false;
                _InOther.active = true;
            }
        }
    }

    protected override void Tick()
    {
        base.Tick();

        if (!tickCounter.IncCounter((uint)(Time.deltaTime * 1000)))
            return;

        tickCounter.Reset(false);
        if (ExpProgress != null)
        {
            long maxExp = 0;
            long currrentExp = 0;
            float cur = UEPlayerUtil.GetExp(out currrentExp, out maxExp);
            DlgCommonExp dlg = UEGlobal.GetUIMan().GetDialog<DlgCommonExp>();
            // While that dialog is active, the slider waits until its _largeExp is not playing;
            // with _largeExp null the slider is not updated at all.
            if(dlg!=null && dlg.active)
            {
                if (dlg._largeExp != null && !dlg._largeExp.IsPlaying)
                {
                    if (Once)
                    {
                        Hide();
                    }
                    ExpProgress.value = cur;
                }
            }
            else
            {
                if (Once)
                {
                    Hide();
                }
                ExpProgress.value = cur;
            }

            if (Explabel_Main != null && Explabel_Main.active)
            {
                if (mProgressValue != ExpProgress.value)
                {
                    mProgressValue = ExpProgress.value;
                    // Truncates to one decimal: 0.12345 becomes 123 tenths, shown as "12.3%".
                    float percent = ((int)(mProgressValue * 1000) / 10f);
                    string percentText = percent.ToString("0.0") + "%";
                    // The label is assigned only when its text changes.
                    if (!Explabel_Main.text.Equals(percentText))
                    {
                        Explabel_Main.text = percentText;
                    }
                }
            }
            else if (Explabel_Other != null && Explabel_Other.active)
            {
                // Two decimals by the same method: 0.12345 gives 1234, shown as "12.34%" in text
                // like "Exp:<current>/<max>(12.34%)"; the builder is reused by resetting its
                // length.
                float percent = ((int)(ExpProgress.value * 10000) / 100f);
                builder.Length = 0;
                builder.Append("Exp:");
                builder.Append(currrentExp.ToString());
                builder.Append("/");
                builder.Append(maxExp.ToString());
                builder.Append("(");
                builder.Append(percent.ToString("0.00"));
                builder.Append("%)");
                string expText = builder.ToString();
                if (!Explabel_Other.text.Equals(expText))
                {
                    Explabel_Other.text = expText;
                }
            }
        }
    }
}
