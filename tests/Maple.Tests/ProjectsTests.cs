/*
 * Drives the project and task windows of the main window as a user would, through menu items,
 * dialogs answered by Helpers.Modal and calls to private handlers, then checks the lists, the
 * trees and the database. The constructor gives every test a new open database, so each test
 * starts with no projects. Answer builds the step that fills a name dialog, and Node searches a
 * tree by node text. Several tests keep many windows open at once to check that a change made in
 * one shows in all of them. The last tests call the DataBase methods directly.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace Maple.Tests
{
	/// <summary>
	/// The Projects window, the Projects and Tasks window and their dialogs.
	/// </summary>
	public class ProjectsTests : WindowTest
	{
		public ProjectsTests()
		{
			Helpers.NewDatabase(true);
		}

		/// <summary>
		/// The steps that fill the open name dialog and click OK.
		/// </summary>
		private static Action Answer<T>(string name, string description) where T : FrmCreateProject
		{
			return delegate
			{
				T form = Helpers.Open<T>();
				Helpers.Get<TextBox>(form, "tbName").Text = name;
				Helpers.Get<TextBox>(form, "tbDescription").Text = description;
				Helpers.Click(form, "btnOK");
			};
		}

		private static TreeNode Node(TreeView tree, string text)
		{
			TreeNode found = null;
			// Searches each top-level node depth first. The ?? stops calling Find once a match is
			// found, so the first match in tree order wins, and null means no node has that text.
			foreach (TreeNode node in tree.Nodes) found = found ?? Find(node, text);
			return found;
		}

		/// <summary>
		/// Pre-order search: the node itself is checked before its children, in their order.
		/// </summary>
		private static TreeNode Find(TreeNode node, string text)
		{
			if (node.Text == text) return node;
			foreach (TreeNode child in node.Nodes)
			{
				TreeNode found = Find(child, text);
				if (found != null) return found;
			}
			return null;
		}

		[Fact]
		public void ProjectsWindowCreatesChangesAndFiltersProjects()
		{
			// The archived project exists before the window opens, so the list starting empty
			// shows that archived projects are hidden by default.
			DB.UpdateProject(DB.CreateProject("Old", "done"), "Old", "done", true);
			Helpers.Menu(mMdi, "menuItemProjects");
			FrmProjects window = Helpers.Open<FrmProjects>();
			ListView list = Helpers.Get<ListView>(window, "lvProjects");
			Assert.Empty(list.Items);

			bool refused = false;
			// The answers run in order. OK on the empty dialog must be refused with a message box,
			// which is closed, and then the dialog is filled with Alpha.
			Helpers.Modal(() => Helpers.Menu(window, "menuItemCreateProject"),
				() => Helpers.Click(Helpers.Open<FrmCreateProject>(), "btnOK"),
				delegate { refused = Helpers.MessageBox() != null; Helpers.MessageBox().Close(); },
				Answer<FrmCreateProject>("Alpha", "first"));
			Assert.True(refused);
			Assert.Single(list.Items);
			Assert.True(list.Items[0].Selected);
			Assert.Equal("Alpha", list.Items[0].Text);
			Assert.Equal("first", list.Items[0].SubItems[1].Text);
			// SubItems[3] is the archival column, which shows No or Yes.
			Assert.Equal("No", list.Items[0].SubItems[3].Text);

			Helpers.Modal(() => Helpers.Call(window, "lvProjects_DoubleClick", null, EventArgs.Empty), delegate
			{
				FrmProjectInfo info = Helpers.Open<FrmProjectInfo>();
				Assert.Equal("Alpha", Helpers.Get<TextBox>(info, "tbName").Text);
				Helpers.Get<CheckBox>(info, "chkArchival").Checked = true;
				Helpers.Get<TextBox>(info, "tbName").Text = "Alpha 2";
				Helpers.Click(info, "btnOK");
			});
			// Archiving the only listed project removes it from the default list.
			Assert.Empty(list.Items);

			Helpers.Menu(window, "menuItemArchival");
			// Once archived projects are shown, the list is sorted by name, so Alpha 2 comes
			// before Old.
			Assert.Equal(new string[] { "Alpha 2", "Old" }, new string[] { list.Items[0].Text, list.Items[1].Text });
			Assert.Equal("Yes", list.Items[0].SubItems[3].Text);

			Helpers.Menu(mMdi, "menuItemProjects");
			// Choosing the menu item again must bring back the same window, not open a second one.
			Assert.Same(window, Helpers.Open<FrmProjects>());
		}

		[Fact]
		public void ProjectsTasksWindowCreatesAndChangesTasksInTheTree()
		{
			DB.CreateProject("Alpha", "");
			Helpers.Menu(mMdi, "menuItemProjectsTasks");
			FrmProjectsTasks window = Helpers.Open<FrmProjectsTasks>();
			TreeView tree = Helpers.Get<TreeView>(window, "tvTasks");
			// On opening, the tree selects the project's node.
			Assert.Equal("Alpha", tree.SelectedNode.Text);

			Helpers.Modal(() => Helpers.Menu(window, "menuItemCreateTask"), Answer<FrmCreateTask>("Design", "draw"));
			// The new task is a child of the project's node, and the selection stays on the
			// project.
			Assert.Equal("Design", tree.Nodes[0].Nodes[0].Text);
			Assert.Equal("Alpha", tree.SelectedNode.Text);

			TreeNode design = tree.Nodes[0].Nodes[0];
			// A right button press two pixels inside the node's bounds must select that node, so
			// that the change command acts on it.
			Helpers.Call(window, "tvTasks_MouseDown", null,
				new MouseEventArgs(MouseButtons.Right, 1, design.Bounds.X + 2, design.Bounds.Y + 2, 0));
			Assert.Same(design, tree.SelectedNode);

			Helpers.Modal(() => Helpers.Menu(window, "menuItemChangeTask"), Answer<FrmTaskInfo>("Drawing", "draw"));
			Assert.Equal("Drawing", tree.SelectedNode.Text);

			// Renaming the project must update both the project list and the tree's top node.
			Helpers.Modal(() => Helpers.Menu(window, "menuItemChangeProject"), Answer<FrmProjectInfo>("Beta", ""));
			Assert.Equal("Beta", Helpers.Get<ListView>(window, "lvProjects").Items[0].Text);
			Assert.Equal("Beta", tree.Nodes[0].Text);
		}

		[Fact]
		public void StartTaskEndsTheRunningActivityAndShowsInEveryWindow()
		{
			MapleDataSet.T_TASKSRow root = DB.GetRootTask(DB.CreateProject("Alpha", "").PRJ_ID);
			DB.CreateTask(root, "Design", "");
			DB.CreateTask(root, "Build", "");
			Helpers.Menu(mMdi, "menuItemProjectsTasks");
			Helpers.Menu(mMdi, "menuItemJobPad");
			Helpers.Menu(mMdi, "menuItemActivityRecord");
			Helpers.Menu(mMdi, "menuItemReports");
			FrmProjectsTasks window = Helpers.Open<FrmProjectsTasks>();
			TreeView tree = Helpers.Get<TreeView>(window, "tvTasks");

			// Starting Build while Design runs ends Design, so exactly one activity is left
			// running.
			tree.SelectedNode = Node(tree, "Design");
			Helpers.Menu(window, "menuItemStartTask");
			tree.SelectedNode = Node(tree, "Build");
			Helpers.Menu(window, "menuItemStartTask");

			Assert.Equal("Build", DB.GetOneTask((int)DB.GetRunningActivity()["ACT_TSK_ID"]).TSK_NAME);
			Assert.Equal("Build", Helpers.Get<Label>(Helpers.Open<JobPad>(), "lblTask").Text);
			ListView records = Helpers.Get<ListView>(Helpers.Open<FrmActivityRec>(), "lvActivities");
			Assert.Equal(2, records.Items.Count);
			// The running activity is listed first, with an empty end column (SubItems[3]). The
			// ended Design activity has an end time.
			Assert.Equal("", records.Items[0].SubItems[3].Text);
			Assert.NotEqual("", records.Items[1].SubItems[3].Text);
			Assert.Equal("2", Helpers.Get<TextBox>(Helpers.Open<FrmStatistics>(), "tbSessionsGlobal").Text);
		}

		[Fact]
		public void ProjectsAndTasksChangedInOneWindowShowInEveryOpenWindow()
		{
			Helpers.Menu(mMdi, "menuItemProjects");
			Helpers.Menu(mMdi, "menuItemProjectsTasks");
			Helpers.Menu(mMdi, "menuItemReports");
			// The project is made in the Projects window, then checked in the other open windows.
			Helpers.Modal(() => Helpers.Menu(Helpers.Open<FrmProjects>(), "menuItemCreateProject"), Answer<FrmCreateProject>("Alpha", ""));

			FrmProjectsTasks window = Helpers.Open<FrmProjectsTasks>();
			Assert.Equal("Alpha", Helpers.Get<ListView>(window, "lvProjects").Items[0].Text);
			FrmStatistics statistics = Helpers.Open<FrmStatistics>();
			TreeView statisticsTree = Helpers.Get<TreeView>(statistics, "tvTasks");
			// The statistics tree has one more level above the projects, so the project is at
			// Nodes[0].Nodes[0].
			Assert.Equal("Alpha", statisticsTree.Nodes[0].Nodes[0].Text);

			statisticsTree.SelectedNode = statisticsTree.Nodes[0].Nodes[0];
			// A task made from the statistics window must show in the Projects and Tasks window as
			// well.
			Helpers.Modal(() => Helpers.Menu(statistics, "menuItemCreateTask"), Answer<FrmCreateTask>("Design", ""));
			Assert.Equal("Design", Helpers.Get<TreeView>(window, "tvTasks").Nodes[0].Nodes[0].Text);
			Assert.Equal("Design", statisticsTree.Nodes[0].Nodes[0].Nodes[0].Text);
		}

		[Fact]
		public void DataMadeInTheWindowsIsInTheFile()
		{
			string path = DB.FileName;
			Helpers.Menu(mMdi, "menuItemProjectsTasks");
			FrmProjectsTasks window = Helpers.Open<FrmProjectsTasks>();
			Helpers.Modal(() => Helpers.Menu(window, "menuItemCreateProject"), Answer<FrmCreateProject>("Alpha", "first"));
			Helpers.Modal(() => Helpers.Menu(window, "menuItemCreateTask"), Answer<FrmCreateTask>("Design", ""));

			// Closing and reopening through the main window proves the data came from the file and
			// not from memory.
			Helpers.Menu(mMdi, "mnFileCloseDb");
			Helpers.Call(mMdi, "OpenDatabase", path);
			Helpers.Menu(mMdi, "menuItemProjectsTasks");
			window = Helpers.Open<FrmProjectsTasks>();
			Assert.Equal("Alpha", Helpers.Get<ListView>(window, "lvProjects").Items[0].Text);
			Assert.Equal("Design", Helpers.Get<TreeView>(window, "tvTasks").Nodes[0].Nodes[0].Text);
		}

		[Fact]
		public void ArchivedProjectsAreListedOnlyWhenAskedAndByName()
		{
			DB.CreateProject("Gamma", "");
			DB.UpdateProject(DB.CreateProject("Beta", ""), "Beta", "", true);
			DB.CreateProject("Alpha", "");
			// Without archived projects, the list is Alpha and Gamma sorted by name, so index 1 is
			// Gamma. With them, it is Alpha, Beta and Gamma, so index 1 is Beta.
			Assert.Equal(2, DB.GetViewProjects(false).Count);
			Assert.Equal("Gamma", DB.GetViewProjects(false)[1]["PRJ_NAME"]);
			Assert.Equal("Beta", DB.GetViewProjects(true)[1]["PRJ_NAME"]);
		}

		[Fact]
		public void EachProjectHasOneRootTaskAndSubtasksStayInIt()
		{
			MapleDataSet.T_PROJECTSRow project = DB.CreateProject("Alpha", "");
			MapleDataSet.T_TASKSRow root = DB.GetRootTask(project.PRJ_ID);
			// The root task has no parent, and its virtual name is the project name.
			Assert.True(root.IsTSK_PARENT_IDNull());
			Assert.Equal("Alpha", root.TSK_NAME_VIRT);
			MapleDataSet.T_TASKSRow design = DB.CreateTask(root, "Design", "");
			MapleDataSet.T_TASKSRow sketch = DB.CreateTask(design, "Sketch", "");
			DB.CreateTask(root, "Build", "");
			// A grandchild still carries the project's ID and name.
			Assert.Equal(project.PRJ_ID, sketch.TSK_PRJ_ID);
			Assert.Equal("Alpha", sketch.PRJ_NAME);
			MapleDataSet.T_TASKSRow[] children = DB.GetChildTasks(root.TSK_ID, false);
			// GetChildTasks returns only direct children, sorted by name, so Sketch is not
			// included and Build comes first.
			Assert.Equal(new string[] { "Build", "Design" }, new string[] { children[0].TSK_NAME, children[1].TSK_NAME });
			// The same row object that CreateTask returned is returned, not a copy.
			Assert.Same(sketch, DB.GetChildTasks(design.TSK_ID, false)[0]);
		}

		[Fact]
		public void StartNewTaskQuickEndsTheRunningActivityWhenTheNextStarts()
		{
			MapleDataSet.T_TASKSRow root = DB.GetRootTask(DB.CreateProject("Alpha", "").PRJ_ID);
			int changes = 0;
			DB.ActivitiesChanged += delegate { changes++; };
			// The second start ends the first activity at the start time of the new one.
			// StopActivity then leaves none running. Each of the three calls raises
			// ActivitiesChanged once.
			DB.StartNewTaskQuick(root.TSK_ID);
			System.Data.DataRow first = DB.GetRunningActivity();
			DB.StartNewTaskQuick(root.TSK_ID);
			System.Data.DataRow second = DB.GetRunningActivity();
			Assert.NotSame(first, second);
			Assert.Equal(second["ACT_START"], first["ACT_END"]);
			DB.StopActivity();
			Assert.Null(DB.GetRunningActivity());
			Assert.Equal(3, changes);
		}
	}
}
