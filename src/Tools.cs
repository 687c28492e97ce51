using System;

namespace Maple
{
	/// <summary>
	/// Helpers shared by the windows.
	/// </summary>
	public class Tools
	{
		public enum eTimeFormatStyle
		{
			/// <summary>
			/// All the hours (days folded in), minutes and seconds, e.g. 27:05:09.
			/// </summary>
			ExactTime
		}

		public static string TimeSpanToString(TimeSpan time, eTimeFormatStyle style)
		{
			// ExactTime is the only style.
			return string.Format("{0:00}:{1:00}:{2:00}", (long)time.TotalHours, time.Minutes, time.Seconds);
		}
	}
}
