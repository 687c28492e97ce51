using System;

namespace Maple
{
	/// <summary>
	/// The figures of one task that the statistics window shows: its own sessions and time, and
	/// the totals with all its subtasks.
	/// </summary>
	public class TaskReportSummaryForm
	{
		public int mnSessionsLocal = 0;
		public int mnSessionsTotal = 0;
		public TimeSpan tsTimeLocal = TimeSpan.Zero;
		public TimeSpan tsTimeTotal = TimeSpan.Zero;
	}
}
