/*
 * Plays a configured background track in the current world and reverts to the instance's default
 * track when that track ends or is stopped. PlayMusic records the start time and length, and Tick
 * checks elapsed real time each frame. StopMusic and the timeout both call PlayDefaultMusic before
 * Clear.
 */
using UnityEngine;

public class UEMusic
{
	// 播放中的音乐
	public UEBackGroundMusicConf PlayingMusic{ get; set; }
	protected float mBeginTime;	// 开始播放的时间
	protected float mLastTime;	// 长度

	// 构造
	public UEMusic()
	{
		
	}
	
	// 清空
	public void Clear()
	{
		mLastTime = 0.0f;
		PlayingMusic = null;
	}
	
	// 播放音乐
	public bool PlayMusic( MUSIC_DEF def )
	{
		// 获取配置
		var cfg = UEXmlConfigMan.GetInstance().GetConfig<UEBackGroundMusic>( UEXmlConfigMan.ConfigType.BackGroundMusic );

		if ( null == cfg )
		{
			return false;
		}

		var info = cfg.GetInstanceInfo( (int)def );

		// Requesting the track that is already playing returns false without restarting it.
		if (info == null || info == PlayingMusic )
		{
			return false;
		}
        UEWorld pWorld = UEGlobal.GetCurWorld();

        if (pWorld == null)
            return false;
        

		PlayingMusic = info;

		mBeginTime = Time.realtimeSinceStartup;
		mLastTime = PlayingMusic.EndTime;

        pWorld.PlayBackMusic( PlayingMusic.Path, PlayingMusic.TransSecond);
		return true;
	}

	//------------------------------------------------------------------------------
	public void StopMusic( MUSIC_DEF def = MUSIC_DEF.NONE )
	{
		// 获取配置
		if ( null == PlayingMusic )
		{
			return;
		}

		// 判断 ID 
		if ( MUSIC_DEF.NONE != def &&
			 (int)def != PlayingMusic.InstID )
		{
			return;
		}

		// Must come before Clear, since PlayDefaultMusic takes its fade time from the playing
		// track's TransSecond and Clear nulls that track.
		PlayDefaultMusic(  );

		// 清空
		Clear();
	}

	//------------------------------------------------------------------------------
	public void PlayDefaultMusic(  )
	{
		UEWorld pWorld = UEGlobal.GetCurWorld();
		
		if (pWorld == null)
			return;
		
		UEInstance mgr = UEGlobal.GetInsanceConf();
		
		InstanceInfo info = mgr.GetInstanceInfo( pWorld.InstanceID );

		if (info != null)
		{
			float transTime = null == PlayingMusic ? 0.0f : PlayingMusic.TransSecond;
			pWorld.PlayBackMusic(info.BackMusic, transTime);
		}
	}

	// 每帧更新
	public void Tick( uint deltime )
	{
		// An EndTime of 0 or less means the track never reverts on its own. For example, EndTime
		// 30 reverts once 30 seconds of real time have passed.
		if ( null == PlayingMusic || mLastTime <= 0.0f)
		{
			return;
		}

		float passTime = Time.realtimeSinceStartup - mBeginTime;

		if ( passTime >= mLastTime )
		{
			PlayDefaultMusic(  );
			// 清空状态
			Clear(  );
		}
	}
}
