/*
 * Plain holder for a league's id, status, line id, level and active value; only the id and status
 * have setters, so the other three fields keep their default of zero.
 */
using UnityEngine;
using LANRAREL;
 
public class UELeagueBase
{
    public enum STATUS
    {
        STATUS_PEACE = 0,
        STATUS_WAR = 1
    }

    private long m_leagueId;
    /// <summary>
    /// Zero matches STATUS_PEACE.
    /// </summary>
    private byte m_status = 0;
    private int m_lineid;
    private short m_level;
    private int m_iActive;

	public UELeagueBase()
	{

 	}

    public long GetLeagueId()
    {
        return m_leagueId;
    }

    public byte GetStatus()
    {
        return m_status;
    }

    public void SetStatus(byte status)
    {
        m_status = status;
    }

    public void SetLeagueId(long league_id)
    {
        m_leagueId = league_id;
    }

    public int GetLineId()
    {
        return m_lineid;
    }

    public short GetLevel()
    {
        return m_level;
    }

    public int GetActive()
    {
        return m_iActive;
    }
}
