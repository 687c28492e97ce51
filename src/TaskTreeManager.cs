using System;
using System.Windows.Forms;

namespace Maple
{
	/// <summary>
	/// Keeps a tree view of one project's tasks: its root task and the subtasks below it. It
	/// creates and changes tasks from the tree and follows the projects and tasks created or
	/// changed anywhere in the program.
	/// </summary>
	public class TaskTreeManager : IDisposable
	{
		protected Form mForm;
		protected TreeView mTreeView;
		private MapleDataSet.T_PROJECTSRow mProjectRow = null;

		public TaskTreeManager(Form form, TreeView treeView)
		{
			mForm = form;
			mTreeView = treeView;
			MapleApp.TheApp.DB.ProjectsTasksChanged += new ProjectsTasksChangedEventHandler(DB_ProjectsTasksChanged);
		}

		public void Dispose()
		{
			MapleApp.TheApp.DB.ProjectsTasksChanged -= new ProjectsTasksChangedEventHandler(DB_ProjectsTasksChanged);
		}

		public TreeNode SelectedTaskItem
		{
			get { return mTreeView.SelectedNode; }
		}

		public MapleDataSet.T_TASKSRow SelectedTaskRow
		{
			get { return SelectedTaskItem != null ? (MapleDataSet.T_TASKSRow)SelectedTaskItem.Tag : null; }
		}

		/// <summary>
		/// Shows the project's root task and its subtasks; null clears the tree. keepSelection
		/// keeps the selected task selected when the tree is refilled after a change.
		/// </summary>
		public void PopulateTasks(MapleDataSet.T_PROJECTSRow project, bool keepSelection)
		{
			mProjectRow = project;
			FillTree(project != null ? MapleApp.TheApp.DB.GetRootTask(project.PRJ_ID) : null, null, false, keepSelection);
		}

		/// <summary>
		/// Refills the tree of the shown project, keeping the selected task.
		/// </summary>
		public virtual void LoadData()
		{
			PopulateTasks(mProjectRow, true);
		}

		/// <summary>
		/// Asks for a new subtask of the selected task.
		/// </summary>
		public void AddTask()
		{
			FrmCreateTask.CreateOneTask(mForm, SelectedTaskRow);
		}

		/// <summary>
		/// Changes the selected task.
		/// </summary>
		public void EditTask()
		{
			FrmTaskInfo.EditOneTask(mForm, SelectedTaskRow);
		}

		/// <summary>
		/// Selects the node under the pointer, so a context menu opened by the same click works
		/// on it.
		/// </summary>
		public void OnMouseDown(int x, int y)
		{
			TreeNode node = mTreeView.GetNodeAt(x, y);
			if (node != null)
			{
				mTreeView.SelectedNode = node;
			}
		}

		/// <summary>
		/// Fills the tree with the top task (shown as text, or as its TSK_NAME_VIRT when text is
		/// null) and all tasks below it, expanded; selects the task that was selected when
		/// keepSelection is set and it is still there, else the top node.
		/// </summary>
		protected void FillTree(MapleDataSet.T_TASKSRow top, string text, bool archivals, bool keepSelection)
		{
			MapleDataSet.T_TASKSRow selected = keepSelection ? SelectedTaskRow : null;
			mTreeView.BeginUpdate();
			mTreeView.Nodes.Clear();
			if (top != null)
			{
				TreeNode node = AddTaskNode(mTreeView.Nodes, top, text, archivals, selected);
				mTreeView.ExpandAll();
				mTreeView.SelectedNode = (node != null) ? node : mTreeView.Nodes[0];
			}
			mTreeView.EndUpdate();
		}

		/// <summary>
		/// Adds the task's node and its subtree; returns the node of the task selected, if it is
		/// in that subtree.
		/// </summary>
		private TreeNode AddTaskNode(TreeNodeCollection nodes, MapleDataSet.T_TASKSRow task, string text,
			bool archivals, MapleDataSet.T_TASKSRow selected)
		{
			TreeNode node = nodes.Add(text != null ? text : task.TSK_NAME_VIRT);
			node.Tag = task;
			TreeNode found = (task == selected) ? node : null;
			foreach (MapleDataSet.T_TASKSRow child in MapleApp.TheApp.DB.GetChildTasks(task.TSK_ID, archivals))
			{
				TreeNode foundBelow = AddTaskNode(node.Nodes, child, null, archivals, selected);
				if (foundBelow != null) found = foundBelow;
			}
			return found;
		}

		private void DB_ProjectsTasksChanged()
		{
			LoadData();
		}
	}
}
