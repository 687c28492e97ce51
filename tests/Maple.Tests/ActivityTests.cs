/*
 * Drives the activity features through the real windows and menus of the running main window, on a
 * fresh database per test that holds project Alpha, its root task and a child task Design. Tests
 * that open dialogs pass one delegate per window they expect to appear, then check the outcome in
 * the database through the summary and query calls. Times fall on fixed March days so that
 * durations can be compared exactly. The last tests call the task summary and the time formatter
 * directly, without any window.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace Maple.Tests
{
	/// <summary>
	/// Activities, the Job Pad, the Activity Records and the Statistics.
	/// </summary>
	public class ActivityTests : WindowTest
	{
		private MapleDataSet.T_PROJECTSRow mProject;
		private MapleDataSet.T_TASKSRow mRoot;
		private MapleDataSet.T_TASKSRow mDesign;

		public ActivityTests()
		{
			Helpers.NewDatabase(true);
			mProject = DB.CreateProject("Alpha", "first");
			// The root task is read from the project rather than created here; Design hangs under
			// it.
			mRoot = DB.GetRootTask(mProject.PRJ_ID);
			mDesign = DB.CreateTask(mRoot, "Design", "");
		}

		private static DateTime March(int day, int hour, int minute)
		{
			return new DateTime(2026, 3, day, hour, minute, 0);
		}

		private static string Text(Form form, string textBox)
		{
			return Helpers.Get<TextBox>(form, textBox).Text;
		}

		[Fact]
		public void CreateActivityRecordsAFinishedActivityAndRefusesAnEmptyRange()
		{
			Helpers.Menu(mMdi, "menuItemProjectsTasks");
			FrmProjectsTasks window = Helpers.Open<FrmProjectsTasks>();
			TreeView tree = Helpers.Get<TreeView>(window, "tvTasks");
			// Picks Design under Alpha's root, which the dialog must label Alpha / Design.
			tree.SelectedNode = tree.Nodes[0].Nodes[0];
			bool refused = false;
			Helpers.Modal(() => Helpers.Menu(window, "menuItemCreateActivity"),
				delegate
				{
					FrmCreateChangeActivity form = Helpers.Open<FrmCreateChangeActivity>();
					Assert.Equal("Alpha / Design", Helpers.Get<Label>(form, "lblTask").Text);
					// Equal From and To make an empty range, which must be refused with a message
					// box; the third delegate then works on the dialog that remains open.
					Helpers.Get<DateTimePicker>(form, "dtFrom").Value = March(3, 10, 0);
					Helpers.Get<DateTimePicker>(form, "dtTo").Value = March(3, 10, 0);
					Helpers.Click(form, "btnOK");
				},
				delegate { refused = Helpers.MessageBox() != null; Helpers.MessageBox().Close(); },
				delegate
				{
					FrmCreateChangeActivity form = Helpers.Open<FrmCreateChangeActivity>();
					// Only To changes, so the saved range runs 10:00 to 11:30, giving the single
					// 90-minute session checked below.
					Helpers.Get<DateTimePicker>(form, "dtTo").Value = March(3, 11, 30);
					Helpers.Click(form, "btnOK");
				});
			Assert.True(refused);
			TaskReportSummaryDb2 summary = DB.GetTaskSummaryDb2(mDesign.TSK_ID, false, DateTime.MinValue, DateTime.MaxValue);
			Assert.Equal(1, summary.mnSessions);
			Assert.Equal(TimeSpan.FromMinutes(90), summary.taskDuration);
			// The activity was entered with an end, so none is left running.
			Assert.Null(DB.GetRunningActivity());
		}

		[Fact]
		public void OnAllProjectsOrWithNoTaskTheTaskAndActivityDialogsAskForATaskInstead()
		{
			Helpers.Menu(mMdi, "menuItemReports");
			// With [All Projects] selected no task is chosen, so each of these items must show
			// only a message box.
			AskForATask(Helpers.Open<FrmStatistics>(), "menuItemCreateActivity", "menuItemCreateTask", "menuItemChangeTask", "menuItemChangeProject");
			// Still one root task plus Design, so none of the items created a task.
			Assert.Equal(2, DB.GetChildTasks(-1, true).Length + DB.GetChildTasks(mRoot.TSK_ID, true).Length);

			Helpers.NewDatabase(true);
			Helpers.Menu(mMdi, "menuItemProjectsTasks");
			FrmProjectsTasks window = Helpers.Open<FrmProjectsTasks>();
			AskForATask(window, "menuItemCreateActivity", "menuItemCreateTask", "menuItemChangeTask");
			// A database without projects offers no task, so starting does nothing and the same
			// window stays open.
			Helpers.Menu(window, "menuItemStartTask");
			Assert.Null(DB.GetRunningActivity());
			Assert.Same(window, Helpers.Open<FrmProjectsTasks>());
		}

		private static void AskForATask(Form window, params string[] items)
		{
			foreach (string item in items)
			{
				bool told = false;
				Helpers.Modal(() => Helpers.Menu(window, item), delegate
				{
					// Counts only if the message box appeared and neither the activity nor the
					// project dialog opened in its place.
					told = Helpers.MessageBox() != null && Helpers.Open<FrmCreateChangeActivity>() == null && Helpers.Open<FrmCreateProject>() == null;
					Helpers.MessageBox().Close();
				});
				Assert.True(told, item);
			}
		}

		[Fact]
		public void JobPadShowsTheRunningTaskAndStopEndsIt()
		{
			ToolBarButton button = Helpers.Get<ToolBarButton>(mMdi, "tbbTaskPad");
			Helpers.Menu(mMdi, "menuItemJobPad");
			JobPad pad = Helpers.Open<JobPad>();
			Assert.True(JobPad.IsVisible);
			// The toolbar button's pushed state follows the pad, while the menu check is refreshed
			// only when the menu pops up, hence the explicit OnPopup calls.
			Assert.True(button.Pushed);
			Assert.Equal("< no running task >", Helpers.Get<Label>(pad, "lblProject").Text);
			MenuItem menu = Helpers.Get<MenuItem>(mMdi, "menuTopMaple");
			Helpers.Call(menu, "OnPopup", EventArgs.Empty);
			Assert.True(Helpers.Get<MenuItem>(mMdi, "menuItemJobPad").Checked);

			DB.StartNewTaskQuick(mDesign.TSK_ID);
			Assert.Equal("Alpha", Helpers.Get<Label>(pad, "lblProject").Text);
			Assert.Equal("Design", Helpers.Get<Label>(pad, "lblTask").Text);
			// Read right after the start, before a full second can show.
			Assert.Equal("00:00:00", Helpers.Get<Label>(pad, "lblElapsed").Text);

			Helpers.Click(pad, "btnStop");
			Assert.Null(DB.GetRunningActivity());
			Assert.Equal("< no running task >", Helpers.Get<Label>(pad, "lblProject").Text);

			pad.Close();
			Assert.False(JobPad.IsVisible);
			Assert.False(button.Pushed);
			Helpers.Call(menu, "OnPopup", EventArgs.Empty);
			Assert.False(Helpers.Get<MenuItem>(mMdi, "menuItemJobPad").Checked);

			// The toolbar button toggles the pad: the first click opens it, the second closes it.
			Helpers.Call(mMdi, "appToolbar_ButtonClick", null, new ToolBarButtonClickEventArgs(button));
			Assert.True(JobPad.IsVisible && button.Pushed);
			Helpers.Call(mMdi, "appToolbar_ButtonClick", null, new ToolBarButtonClickEventArgs(button));
			Assert.False(JobPad.IsVisible || button.Pushed);
		}

		[Fact]
		public void ActivityRecordsListsEveryActivityNewestFirstAndFollowsChanges()
		{
			DB.AddActivity(mDesign.TSK_ID, March(3, 9, 0), March(3, 10, 30));
			DB.AddActivity(mRoot.TSK_ID, March(5, 9, 0), March(6, 12, 5));
			Helpers.Menu(mMdi, "menuItemActivityRecord");
			ListView list = Helpers.Get<ListView>(Helpers.Open<FrmActivityRec>(), "lvActivities");
			Assert.Equal(2, list.Items.Count);
			// Newest first: the root task's activity leads, its task column shows the project name
			// just as TSK_NAME_VIRT gives for a root task, and 09:00 on 5 March to 12:05 on 6
			// March prints as 27:05:00, with hours not folded into days.
			Assert.Equal(new string[] { "Alpha", "Alpha", March(5, 9, 0).ToString(), March(6, 12, 5).ToString(), "27:05:00" },
				new string[] { list.Items[0].Text, list.Items[0].SubItems[1].Text, list.Items[0].SubItems[2].Text,
					list.Items[0].SubItems[3].Text, list.Items[0].SubItems[4].Text });
			Assert.Equal("Design", list.Items[1].SubItems[1].Text);

			DB.StartNewTaskQuick(mDesign.TSK_ID);
			// Starting a task adds a row at once with an empty end column, filled in when the
			// activity stops.
			Assert.Equal(3, list.Items.Count);
			Assert.Equal("", list.Items[0].SubItems[3].Text);
			DB.StopActivity();
			Assert.NotEqual("", list.Items[0].SubItems[3].Text);

			DB.UpdateTask(mDesign, "Design v2", "");
			DB.UpdateProject(mProject, "Beta", "first", false);
			// Renames show in the open list without reopening it.
			Assert.Equal("Beta", list.Items[0].Text);
			Assert.Equal("Design v2", list.Items[0].SubItems[1].Text);
		}

		[Fact]
		public void StatisticsShowsTheSelectedTaskWithItsSubtasksForThePeriod()
		{
			// Sessions: the root task 60 minutes on 3 March, Design 30 minutes on 5 March and
			// Sketch 120 minutes on 10 March, three sessions in all.
			MapleDataSet.T_TASKSRow sketch = DB.CreateTask(mDesign, "Sketch", "");
			DB.AddActivity(mRoot.TSK_ID, March(3, 9, 0), March(3, 10, 0));
			DB.AddActivity(mDesign.TSK_ID, March(5, 9, 0), March(5, 9, 30));
			DB.AddActivity(sketch.TSK_ID, March(10, 9, 0), March(10, 11, 0));
			Helpers.Menu(mMdi, "menuItemReports");
			FrmStatistics window = Helpers.Open<FrmStatistics>();
			TreeView tree = Helpers.Get<TreeView>(window, "tvTasks");
			Assert.Equal("[All Projects]", tree.SelectedNode.Text);
			Assert.Equal("3", Text(window, "tbSessionsGlobal"));
			Assert.Equal("< no work >", Text(window, "tbSessionsThis"));

			tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[0];
			Assert.Equal("Alpha", Text(window, "tbProjectName"));
			Assert.Equal("Design", Text(window, "tbTaskName"));
			// The figure for this task is Design alone, 30 minutes; the global one adds its
			// subtask Sketch, 30 + 120 = 150 minutes, and leaves out the root task's hour.
			Assert.Equal("00:30:00", Text(window, "tbTotalTimeThis"));
			Assert.Equal("02:30:00", Text(window, "tbTotalTimeGlobal"));

			DateTimePicker from = Helpers.Get<DateTimePicker>(window, "dtRangeFrom");
			DateTimePicker to = Helpers.Get<DateTimePicker>(window, "dtRangeTo");
			from.Checked = true;
			from.Value = March(4, 0, 0);
			to.Checked = true;
			to.Value = March(5, 0, 0);
			// The one session expected is Design's at 09:00 on 5 March, although the To picker is
			// set to midnight of that day.
			Assert.Equal("1", Text(window, "tbSessionsThis"));
			Assert.Equal("1", Text(window, "tbSessionsGlobal"));
			Assert.Equal("00:30:00", Text(window, "tbTotalTimeGlobal"));

			DB.UpdateProject(mProject, "Alpha", "first", true);
			// Archiving hides the project from the tree until the Archival item is switched on.
			Assert.Empty(tree.Nodes[0].Nodes);
			Helpers.Menu(window, "menuItemArchival");
			Assert.Equal("Alpha", tree.Nodes[0].Nodes[0].Text);
		}

		[Fact]
		public void CloseDatabaseClosesTheseWindowsAndThePad()
		{
			Helpers.Menu(mMdi, "menuItemJobPad");
			Helpers.Menu(mMdi, "menuItemActivityRecord");
			Helpers.Menu(mMdi, "menuItemReports");
			Helpers.Menu(mMdi, "mnFileCloseDb");
			Assert.False(JobPad.IsVisible);
			Assert.False(Helpers.Get<ToolBarButton>(mMdi, "tbbTaskPad").Pushed);
			Assert.Null(Helpers.Open<FrmActivityRec>());
			Assert.Null(Helpers.Open<FrmStatistics>());
		}

		[Fact]
		public void TaskSummaryCountsSessionsStartingInThePeriodAndARunningOneUpToNow()
		{
			// The period runs from 00:00 on 3 March to 00:00 on 4 March: the first session starts
			// inside it and counts its hour, while the one starting exactly at the end and the one
			// starting on 2 March but reaching into the period are both left out.
			DB.AddActivity(mDesign.TSK_ID, March(3, 0, 0), March(3, 1, 0));
			DB.AddActivity(mDesign.TSK_ID, March(4, 0, 0), March(4, 2, 0));
			DB.AddActivity(mDesign.TSK_ID, March(2, 23, 0), March(3, 0, 30));
			TaskReportSummaryDb2 summary = DB.GetTaskSummaryDb2(mDesign.TSK_ID, false, March(3, 0, 0), March(4, 0, 0));
			Assert.Equal(1, summary.mnSessions);
			Assert.Equal(TimeSpan.FromHours(1), summary.taskDuration);
			// Design has no subtasks, and the child list is then null, not an empty array.
			Assert.Null(summary.directChildren);

			DB.StartNewTaskQuick(mRoot.TSK_ID);
			// Moving the running start back 10 minutes makes it count up to now, hence a duration
			// between 10 and 11 minutes.
			DB.GetRunningActivity()["ACT_START"] = DateTime.Now.AddMinutes(-10);
			summary = DB.GetTaskSummaryDb2(mRoot.TSK_ID, false, DateTime.MinValue, DateTime.MaxValue);
			Assert.Equal(1, summary.mnSessions);
			Assert.InRange(summary.taskDuration, TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(11));
			Assert.Equal(new int[] { mDesign.TSK_ID }, summary.directChildren);
		}

		[Fact]
		public void AllProjectsHasTheRootTasksAsChildrenArchivedOnesOnlyWhenAsked()
		{
			MapleDataSet.T_PROJECTSRow old = DB.CreateProject("Old", "");
			DB.UpdateProject(old, "Old", "", true);
			// Task id -1 stands for all projects; its children are the root tasks, and the
			// archived project's root is included only when the flag is true.
			Assert.Equal(new int[] { mRoot.TSK_ID }, DB.GetTaskSummaryDb2(-1, false, DateTime.MinValue, DateTime.MaxValue).directChildren);
			Assert.Equal(new int[] { mRoot.TSK_ID, DB.GetRootTask(old.PRJ_ID).TSK_ID },
				DB.GetTaskSummaryDb2(-1, true, DateTime.MinValue, DateTime.MaxValue).directChildren);
		}

		[Fact]
		public void TimeSpanToStringShowsAllTheHours()
		{
			// One day, 3 hours, 5 minutes and 9 seconds prints as 27:05:09, and 59.9 seconds
			// prints as 00:00:59, so fractions of a second are dropped, not rounded.
			Assert.Equal("27:05:09", Tools.TimeSpanToString(new TimeSpan(1, 3, 5, 9), Tools.eTimeFormatStyle.ExactTime));
			Assert.Equal("00:00:59", Tools.TimeSpanToString(TimeSpan.FromSeconds(59.9), Tools.eTimeFormatStyle.ExactTime));
		}
	}
}
