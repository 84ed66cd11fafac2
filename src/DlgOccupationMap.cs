/*
 * Shows, for each configured map, which league occupies it, and refreshes about every 0.8 seconds.
 * OnInit creates a counter with a 1000 ms period. Tick feeds that counter the frame time in
 * milliseconds, calls Refresh once it passes 80% of the period, and then resets it. Refresh looks
 * up each map's league name and turns on the occupied or the unoccupied object depending on
 * whether that name is non-empty.
 */
using UnityEngine;
using System;

class DlgOccupationMap : DlgChild
{
    public const uint FRESH_DELTA_TIME = 1000; //1秒
    [Serializable]
    public class OccupationInfoObject
    {
        public GameObject haveOccupation;
        public GameObject notOccupation;
        public UILabel leagueNameLabel;
        public int mapid;
    }

    public OccupationInfoObject[] Occupations;
    private UECounter mCntFreshInfo;
    public override void OnInit()
    {
        base.OnInit();

        mCntFreshInfo = new UECounter();
        mCntFreshInfo.period = FRESH_DELTA_TIME;
        mCntFreshInfo.Reset(true);
    }

    protected override void Tick()
    {
        base.Tick();
        if (mCntFreshInfo != null)
        {
            // Frame time is cut down to whole milliseconds before it is added, so at 60 fps each
            // frame adds 16 rather than 16.67.
            int delta = (int)(Time.deltaTime * 1000.0f);
            mCntFreshInfo.IncCounter((uint)delta);
            // The 0.8 factor gives an 800 ms threshold, so Refresh runs somewhat before a full
            // period has passed.
            if (mCntFreshInfo.counter > FRESH_DELTA_TIME * 0.8f)
            {
                Refresh();
                mCntFreshInfo.Reset(false);
            }
        }
    }
    public void Refresh()
    {
        for (int i = 0; i < Occupations.Length; i++)
        {
            if (Occupations[i] != null)
            {
                if (Occupations[i].leagueNameLabel != null)
                {
                    string leagueName = UEGlobal.GetOccupationLeagueName(Occupations[i].mapid);
                    // A null or empty league name means the map counts as unoccupied, and this one
                    // flag drives both indicator objects.
                    bool bSucc = !string.IsNullOrEmpty(leagueName);

                    Occupations[i].leagueNameLabel.text = UEGlobal.GetOccupationLeagueName(Occupations[i].mapid);

                    if(Occupations[i].haveOccupation != null)
                    {
                        Occupations[i].haveOccupation.active = bSucc;
                    }
                    if(Occupations[i].notOccupation)
                    {
                        Occupations[i].notOccupation.active = !bSucc;
                    }
                }
            }
        }
    }
}
