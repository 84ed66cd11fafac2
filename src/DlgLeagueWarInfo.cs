/*
 * Shows the world map and two league war countdowns, one normal and one purgatory, each with a
 * waiting object and a started object. The map texture is requested asynchronously on init only if
 * none is set, and it is released on close. Each tick reads both remaining times from the league
 * activity manager and swaps the objects. More than zero seconds left shows waiting; zero or less
 * shows started.
 */
using UnityEngine;

public class DlgLeagueWarInfo : DlgPanel
{
    public UITexture WorldMap;
    public UILabel NormalLeftTime;
    public GameObject NormalWarWaitingObj;//战斗倒计时对象
    public GameObject NormalWarStartObj;//战斗开始对象
    public UILabel PurgatoryLeftTime;
    public GameObject PurgatoryWarWaitingObj;//战斗倒计时对象
    public GameObject PurgatoryWarStartObj;//战斗开始对象

    private int mLastSendLeftTimeNormal = -1;///缓存最后播放的时间,防止每秒多次刷新秒速设置
    /// <summary>
    /// Both caches start at -1 so the first tick always writes each label, whatever time is
    /// returned.
    /// </summary>
    private int mLastSendLeftTimePurgatory = -1;

    public override void OnInit()
    {
        base.OnInit();
        if (null != WorldMap && null == WorldMap.mainTexture)
        {
            UEGlobal.GetUIAsset("Interface&Atlas&Textures&Texture_Map&world", OnTextureLoaded);
        }
    }

    private void OnTextureLoaded(string str, object obj)
    {
        // A failed or empty load leaves the map as it was.
        if (null == obj)
            return;
        if (null != WorldMap)
        {
            WorldMap.mainTexture = obj as Texture;
        }
    }

    protected override void Tick()
    {
        base.Tick();
        if (UEGlobal.GetLeagueActivityMan() != null)
        {
            int time = UEGlobal.GetLeagueActivityMan().GetLeagueWarLeftSeconds(false);
            if (NormalLeftTime != null && mLastSendLeftTimeNormal != time)//如果变化时间变化则刷新时间
            {
                mLastSendLeftTimeNormal = time;
                NormalLeftTime.text =UIUtility.TimeToString2(time,true);
            }
            ShowNormalWarWaiting(time > 0);
            // The argument true selects the purgatory war; false above gives the normal war.
            time = UEGlobal.GetLeagueActivityMan().GetLeagueWarLeftSeconds(true);
            if (PurgatoryLeftTime != null && mLastSendLeftTimePurgatory != time)//如果变化时间变化则刷新时间
            {
                mLastSendLeftTimePurgatory = time;
                PurgatoryLeftTime.text = UIUtility.TimeToString2(time,true);
            }
            
            ShowPurgatoryWarWaiting(time > 0);
        }
    }

    void ShowNormalWarWaiting(bool isShow)
    {
        if (NormalWarWaitingObj != null)
        {
            NormalWarWaitingObj.SetActive(isShow);
        }
        if (NormalWarStartObj != null)
        {
            NormalWarStartObj.SetActive(!isShow);
        }
    }

    void ShowPurgatoryWarWaiting(bool isShow)
    {
        if (PurgatoryWarWaitingObj != null)
        {
            PurgatoryWarWaitingObj.SetActive(isShow);
        }
        if (PurgatoryWarStartObj != null)
        {
            PurgatoryWarStartObj.SetActive(!isShow);
        }
    }

    public override void OnClose()
    {
        base.OnClose();
        if (null != WorldMap)
        {
            WorldMap.mainTexture = null;
            // The reference is cleared before release so the widget no longer points at the
            // released texture.
            UEUITools.ReleaseAsset("Interface&Atlas&Textures&Texture_Map&world", OnTextureLoaded);
        }
    }
}
