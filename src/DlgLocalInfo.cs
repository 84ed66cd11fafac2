/*
 * Status strip showing local time, ping, battery and wifi text from the game's local info object.
 */
using UnityEngine;

public class DlgLocalInfo : DlgChild
{
    public UILabel Time;
    public UISlider PowerStrenth;
    public UISlider PingStrenth;
    public UILabel Wifi;

    public override void OnInit()
    {
        base.OnInit();
        Setinfo(UEGlobal.GetGame().LocalInfo);
    }

    public void UpdateInfo()
    {
        if (UEGlobal.GetGame() == null) return;
        UELocalInfo info = UEGlobal.GetGame().LocalInfo;
        // Redraws only when the info is marked dirty; Setinfo clears the flag, so later updates
        // skip until it is set again.
        if (info == null || !info.Dirty) return;
        Setinfo(info);
    }

    private void Setinfo(UELocalInfo info)
    {
        if (info == null) return;
        info.Dirty = false;
        if (null != Time)
        {
            Time.text = info.GetLocalTimeStr();
        }

        if (null != PingStrenth)
        {
            // Start values are passed by ref and used as read back, so 0 ping and full power show
            // if the getter leaves them.
            float ping = 0f;
            info.GetPingPercent(ref ping);
            PingStrenth.value = ping;
        }
        if (null != PowerStrenth)
        {
            float power = 1f;
            info.GetPowerPercent(ref power);
            PowerStrenth.value = power;
        }

        if (null != Wifi)
        {
            Wifi.text = info.GetWIFIText();
        }
    }

}
