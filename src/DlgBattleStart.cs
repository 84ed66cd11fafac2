/*
 * Counts down from a time given to SetCutDownTime and closes the panel once the time reaches zero
 * or below.
 */
using UnityEngine;

public class DlgBattleStart : DlgPanel
{
    public UILabel TimeLabel;
    float mCutDownTime;
    bool beginTick;

    public void SetCutDownTime(int time)
    {
        mCutDownTime = time;
        beginTick = true;
    }
    protected override void Tick()
    {
        base.Tick();
        if (beginTick)
        {
            // Nothing counts until SetCutDownTime starts it. The label shows the whole seconds
            // with the fraction dropped, so 2.7 shows as 2.
            mCutDownTime -= Time.deltaTime;
            if (mCutDownTime <= 0)
                this.Close();
            if (TimeLabel != null)
                TimeLabel.text = ((int)mCutDownTime).ToString();
        }
    }
}
