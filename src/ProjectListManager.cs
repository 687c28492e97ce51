using System;
using System.Data;
using System.Windows.Forms;

namespace Maple
{
	/// <summary>
	/// What a project list shows.
	/// </summary>
	public enum ProjectListManagerMode
	{
		/// <summary>
		/// Only the name column (the Projects and Tasks window).
		/// </summary>
		ProjectTaskView,
		/// <summary>
		/// Name, description, created and archival (the Projects window).
		/// </summary>
		ProjectView
	}

	/// <summary>
	/// Keeps a list view of projects: fills it, creates and changes projects from it, and follows
	/// the projects created or changed anywhere in the program.
	/// </summary>
	public class ProjectListManager : IDisposable
	{
		private Form mForm;
		private ListView mListView;
		private ProjectListManagerMode mMode;
		private bool mViewArchivals = false;

		public ProjectListManager(Form form, ListView listView, ProjectListManagerMode mode)
		{
			mForm = form;
			mListView = listView;
			mMode = mode;
			MapleApp.TheApp.DB.ProjectsTasksChanged += new ProjectsTasksChangedEventHandler(DB_ProjectsTasksChanged);
		}

		public void Dispose()
		{
			MapleApp.TheApp.DB.ProjectsTasksChanged -= new ProjectsTasksChangedEventHandler(DB_ProjectsTasksChanged);
		}

		public bool ViewArchivals
		{
			get { return mViewArchivals; }
		}

		/// <summary>
		/// Shows archived projects when they are hidden and hides them when shown; the caller
		/// reloads the list.
		/// </summary>
		public void FlipArchivals()
		{
			mViewArchivals = !mViewArchivals;
		}

		public bool IsProjectSelected
		{
			get { return mListView.SelectedItems.Count > 0; }
		}

		public MapleDataSet.T_PROJECTSRow SelectedProjectRow
		{
			get { return IsProjectSelected ? (MapleDataSet.T_PROJECTSRow)mListView.SelectedItems[0].Tag : null; }
		}

		/// <summary>
		/// Adds an item for the project at the end of the list.
		/// </summary>
		public void AddProject(MapleDataSet.T_PROJECTSRow project)
		{
			ListViewItem item = mListView.Items.Add(string.Empty);
			item.Tag = project;
			if (mMode == ProjectListManagerMode.ProjectView)
			{
				item.SubItems.AddRange(new string[] { string.Empty, string.Empty, string.Empty });
			}
			ShowProject(item);
		}

		/// <summary>
		/// Asks for a new project; the new project is then in the list and selected.
		/// </summary>
		public void AddProject()
		{
			MapleDataSet.T_PROJECTSRow project = FrmCreateProject.CreateOneProject(mForm);
			if (project != null)
			{
				SelectProject(project);
			}
		}

		/// <summary>
		/// Changes the selected project; its item follows through the change event.
		/// </summary>
		public void EditProject()
		{
			if (!IsProjectSelected) return;
			FrmProjectInfo.EditOneProject(mForm, MapleApp.TheApp.DB.GetRootTask(SelectedProjectRow.PRJ_ID));
		}

		/// <summary>
		/// Brings the list in line with the database. When it still holds the same projects in the
		/// same order, only the texts are renewed, so the selection and whatever follows it stay;
		/// otherwise the list is filled anew and the selected project, or else the first, is selected.
		/// </summary>
		public void LoadData()
		{
			DataView projects = MapleApp.TheApp.DB.GetViewProjects(mViewArchivals);
			bool same = projects.Count == mListView.Items.Count;
			for (int i = 0; same && i < projects.Count; i++)
			{
				same = mListView.Items[i].Tag == projects[i].Row;
			}
			if (same)
			{
				foreach (ListViewItem item in mListView.Items)
				{
					ShowProject(item);
				}
				return;
			}

			MapleDataSet.T_PROJECTSRow selected = SelectedProjectRow;
			mListView.Items.Clear();
			foreach (DataRowView rowView in projects)
			{
				AddProject((MapleDataSet.T_PROJECTSRow)rowView.Row);
			}
			if (!SelectProject(selected) && mListView.Items.Count > 0)
			{
				mListView.Items[0].Selected = true;
			}
		}

		/// <summary>
		/// Selects the project's item; false when the project is not in the list.
		/// </summary>
		private bool SelectProject(MapleDataSet.T_PROJECTSRow project)
		{
			foreach (ListViewItem item in mListView.Items)
			{
				if (item.Tag == project)
				{
					item.Selected = true;
					item.EnsureVisible();
					return true;
				}
			}
			return false;
		}

		private void ShowProject(ListViewItem item)
		{
			MapleDataSet.T_PROJECTSRow project = (MapleDataSet.T_PROJECTSRow)item.Tag;
			item.Text = project.PRJ_NAME;
			if (mMode == ProjectListManagerMode.ProjectView)
			{
				item.SubItems[1].Text = project.PRJ_DESCRIPTION;
				item.SubItems[2].Text = project.PRJ_CREATED.ToString();
				item.SubItems[3].Text = project.PRJ_ARCHIVAL ? "Yes" : "No";
			}
		}

		private void DB_ProjectsTasksChanged()
		{
			LoadData();
		}
	}
}
