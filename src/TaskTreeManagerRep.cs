using System;
using System.Windows.Forms;

namespace Maple
{
	/// <summary>
	/// Keeps the task tree of the statistics window: "[All Projects]" at the top, each project's
	/// root task below it and their subtasks below those; archived projects only while
	/// ShowArchivals is set.
	/// </summary>
	public class TaskTreeManagerRep : TaskTreeManager
	{
		private bool mShowArchivals = false;
		private MapleDataSet.T_TASKSRow mAllProjectsRow;

		public TaskTreeManagerRep(Form form, TreeView treeView) : base(form, treeView)
		{
			mAllProjectsRow = MapleApp.TheApp.DB.GetAllProjectsTask();
		}

		public bool ShowArchivals
		{
			get { return mShowArchivals; }
		}

		/// <summary>
		/// A project's root task is selected.
		/// </summary>
		public bool IsProjectSelected
		{
			get { return TaskSelected != null && TaskSelected.TSK_ID != -1 && TaskSelected.IsTSK_PARENT_IDNull(); }
		}

		public bool IsSelectedNode
		{
			get { return SelectedTaskItem != null; }
		}

		/// <summary>
		/// The selected task row ("[All Projects]" is the row with the id -1), or null.
		/// </summary>
		public MapleDataSet.T_TASKSRow TaskSelected
		{
			get { return SelectedTaskRow; }
		}

		/// <summary>
		/// Shows archived projects when they are hidden and hides them when shown.
		/// </summary>
		public void ChangeArchivals()
		{
			mShowArchivals = !mShowArchivals;
			LoadData();
		}

		/// <summary>
		/// Fills the tree; the selected task stays selected, else the top node is selected.
		/// </summary>
		public override void LoadData()
		{
			FillTree(mAllProjectsRow, "[All Projects]", mShowArchivals, true);
		}
	}
}
