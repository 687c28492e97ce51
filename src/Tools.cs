using System;
using System.Windows.Forms;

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

		/// <summary>
		/// True when task is a task of a project; with none or "[All Projects]" (id -1) the text
		/// asks the user to choose one first.
		/// </summary>
		public static bool IsTaskChosen(Form owner, MapleDataSet.T_TASKSRow task, string text, string caption)
		{
			if (task != null && task.TSK_ID != -1) return true;
			MessageBox.Show(owner, text, caption);
			return false;
		}
	}
}
