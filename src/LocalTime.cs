/*
 * GetLongTime counts UTC seconds. GetDateNum counts whole days on the local clock, so it ticks
 * over at local midnight.
 */
using System;

/// <summary>
/// 本机时间: 秒数与天数都从1970-01-01算起.
/// </summary>
public static class LocalTime
{
	static readonly DateTime Origin = new DateTime(1970, 1, 1);

	public static long GetLongTime()
	{
		return (long)(DateTime.UtcNow - Origin).TotalSeconds;
	}

	public static int GetDateNum()
	{
		return (DateTime.Now - Origin).Days;
	}
}
