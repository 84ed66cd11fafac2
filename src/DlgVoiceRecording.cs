/*
 * Fills a slider with elapsed recording time by adding each frame's milliseconds to a counter with
 * a 60000 ms period. For example, 15000 ms gives a slider value of 0.25.
 */
using UnityEngine;

public class DlgVoiceRecording : DlgPanel
{
    public UISlider _voiceSlider;

    UECounter _cnt = new UECounter();

    public override void OnInit()
    {
        base.OnInit();
        
        _cnt.period = 60000u;
        _cnt.Reset(false);
    }

    protected override void Tick()
    {
        base.Tick();

        _cnt.IncCounter((uint)(Time.deltaTime * 1000));

		if (_voiceSlider != null)
			_voiceSlider.value = (float)_cnt.counter / _cnt.period;
    }
}
