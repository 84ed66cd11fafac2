/*
 * Packs a weekly point in time into one uint, one byte each with weekday on top, and tests whether
 * a given DateTime has reached it.
 */
using System;
using System.IO;

public struct WEEKDAY_TIME
{
	public sbyte weekday;
	public byte second;
	public byte minute;
	public byte hour;

	public bool IsValid()
	{
		return !(this.weekday == 0);
	}

	/// <summary>
	/// Example: weekday 3, hour 14, minute 30, second 5 packs to 0x030E1E05; FromInt unpacks the
	/// same layout.
	/// </summary>
	public uint GetInt()
	{
		return (uint)this.weekday << 24 | (uint)this.hour << 16 | (uint)this.minute << 8 | this.second;
	}

	public void FromInt(uint value)
	{
		this.weekday = (sbyte)((value & 4278190080u) >> 24);
		this.hour = (byte)((value & 16711680u) >> 16);
		this.minute = (byte)((value & 65280u) >> 8);
		this.second = (byte)(value & 255u);
	}

	public void load_data(BinaryReader br)
	{
		this.FromInt(br.ReadUInt32());
	}

	/// <summary>
	/// Compares weekday, hour, minute and second in turn and returns at the first that differs;
	/// Sunday counts as 7, so Thursday (4) against weekday 3 returns true. A weekday outside 1..7
	/// skips the day check, and an exact match returns true.
	/// </summary>
	public bool TimeIsOver(DateTime date)
	{
		if (this.weekday > 0 && this.weekday <= 7)
		{
			int dayOfWeek = (int)date.DayOfWeek;
			if (dayOfWeek == 0)
			{
				dayOfWeek = 7;
			}
			if (dayOfWeek < this.weekday)
			{
				return false;
			}
			if (dayOfWeek > this.weekday)
			{
				return true;
			}
		}
		if (this.hour >= 0 && this.hour <= 23)
		{
			if (date.Hour < this.hour)
			{
				return false;
			}
			if (date.Hour > this.hour)
			{
				return true;
			}
		}
		if (this.minute >= 0 && this.minute <= 59)
		{
			if (date.Minute < this.minute)
			{
				return false;
			}
			if (date.Minute > this.minute)
			{
				return true;
			}
		}
		if (this.second >= 0 && this.second <= 59)
		{
			if (date.Second < this.second)
			{
				return false;
			}
			if (date.Second > this.second)
			{
				return true;
			}
		}
		return true;
	}
}
