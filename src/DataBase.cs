using System;
using System.Data;
using System.Xml;

namespace Maple
{
	/// <summary>
	/// Raised when a database is opened or closed.
	/// </summary>
	public delegate void DatabaseStatusChanged();

	/// <summary>
	/// Raised when an activity is added, started or ended.
	/// </summary>
	public delegate void ActivitiesChangedEventHandler();

	/// <summary>
	/// Raised when a project or a task is created or changed.
	/// </summary>
	public delegate void ProjectsTasksChangedEventHandler();

	/// <summary>
	/// The sessions of one task in a period and the ids of its direct child tasks.
	/// </summary>
	public class TaskReportSummaryDb2
	{
		public int mnSessions = 0;
		public TimeSpan taskDuration = TimeSpan.Zero;
		/// <summary>
		/// Null when the task has no child tasks.
		/// </summary>
		public int[] directChildren = null;
	}

	/// <summary>
	/// The open Maple database. Microsoft Jet cannot run here, so a database file is the XML that
	/// DataSet.WriteXml writes for MapleDataSet, schema included; each change is written to the
	/// file at once.
	/// </summary>
	public class DataBase : IDisposable
	{
		private MapleDataSet mData = null;
		private string mFileName = null;

		public event DatabaseStatusChanged StatusChanged;
		public event ActivitiesChangedEventHandler ActivitiesChanged;
		public event ProjectsTasksChangedEventHandler ProjectsTasksChanged;

		public void Initialize()
		{
			mData = new MapleDataSet();
		}

		public void Quit()
		{
			CloseDb();
		}

		public void Dispose()
		{
			if (mData != null)
			{
				mData.Dispose();
				mData = null;
			}
		}

		public bool IsDatabaseOpen
		{
			get { return mFileName != null; }
		}

		public string FileName
		{
			get { return mFileName; }
		}

		#region Open and close
		/// <summary>
		/// Reads a database file; a file that is not a Maple database throws and nothing opens.
		/// </summary>
		public void OpenDb(string path)
		{
			mData.Clear();
			try
			{
				using (XmlTextReader reader = new XmlTextReader(path))
				{
					reader.MoveToContent();
					if (reader.LocalName != mData.DataSetName)
					{
						throw new ApplicationException(path + " is not a Maple database.");
					}
					mData.ReadXml(reader, XmlReadMode.IgnoreSchema);
				}
				mData.AcceptChanges();
			}
			catch
			{
				mData.Clear();
				throw;
			}
			mFileName = path;
			if (StatusChanged != null) StatusChanged();
		}

		public void CloseDb()
		{
			if (!IsDatabaseOpen) return;
			mData.Clear();
			mFileName = null;
			if (StatusChanged != null) StatusChanged();
		}

		/// <summary>
		/// Writes the whole data set to the file, so a crash loses nothing.
		/// </summary>
		private void Save()
		{
			mData.AcceptChanges();
			mData.WriteXml(mFileName, XmlWriteMode.WriteSchema);
		}

		private void SaveProjectsTasks()
		{
			Save();
			if (ProjectsTasksChanged != null) ProjectsTasksChanged();
		}

		private void SaveActivities()
		{
			Save();
			if (ActivitiesChanged != null) ActivitiesChanged();
		}
		#endregion

		#region Projects and tasks
		/// <summary>
		/// The projects sorted by name; archived ones only when asked.
		/// </summary>
		public DataView GetViewProjects(bool archivals)
		{
			return new DataView(mData.T_PROJECTS, archivals ? string.Empty : "PRJ_ARCHIVAL = false",
				"PRJ_NAME", DataViewRowState.CurrentRows);
		}

		public MapleDataSet.T_PROJECTSRow GetOneProject(int prjId)
		{
			return mData.T_PROJECTS.FindByPRJ_ID(prjId);
		}

		public MapleDataSet.T_TASKSRow GetOneTask(int taskId)
		{
			return mData.T_TASKS.FindByTSK_ID(taskId);
		}

		/// <summary>
		/// The task without a parent that stands for the project in task trees.
		/// </summary>
		public MapleDataSet.T_TASKSRow GetRootTask(int prjId)
		{
			return (MapleDataSet.T_TASKSRow)mData.T_TASKS.Select(
				"TSK_PARENT_ID IS NULL AND TSK_PRJ_ID = " + prjId)[0];
		}

		/// <summary>
		/// The virtual task "[All Projects]" with the id -1, whose children are the projects' root
		/// tasks. It belongs to no table.
		/// </summary>
		public MapleDataSet.T_TASKSRow GetAllProjectsTask()
		{
			MapleDataSet.T_TASKSRow row = mData.T_TASKS.NewT_TASKSRow();
			row.TSK_ID = -1;
			return row;
		}

		/// <summary>
		/// The direct child tasks by name; for -1 the projects' root tasks by project name,
		/// archived projects only when archivals is set.
		/// </summary>
		public MapleDataSet.T_TASKSRow[] GetChildTasks(int taskId, bool archivals)
		{
			if (taskId != -1)
			{
				DataRow[] rows = mData.T_TASKS.Select("TSK_PARENT_ID = " + taskId, "TSK_NAME");
				MapleDataSet.T_TASKSRow[] tasks = new MapleDataSet.T_TASKSRow[rows.Length];
				Array.Copy(rows, tasks, rows.Length);
				return tasks;
			}
			DataView projects = GetViewProjects(archivals);
			MapleDataSet.T_TASKSRow[] roots = new MapleDataSet.T_TASKSRow[projects.Count];
			for (int i = 0; i < roots.Length; i++)
			{
				roots[i] = GetRootTask((int)projects[i]["PRJ_ID"]);
			}
			return roots;
		}

		/// <summary>
		/// Creates a project with its root task.
		/// </summary>
		public MapleDataSet.T_PROJECTSRow CreateProject(string name, string description)
		{
			MapleDataSet.T_PROJECTSRow project = mData.T_PROJECTS.NewT_PROJECTSRow();
			project.PRJ_NAME = name;
			project.PRJ_DESCRIPTION = description;
			project.PRJ_CREATED = DateTime.Now;
			mData.T_PROJECTS.Rows.Add(project);
			MapleDataSet.T_TASKSRow root = mData.T_TASKS.NewT_TASKSRow();
			root.TSK_PRJ_ID = project.PRJ_ID;
			root.TSK_CREATED = project.PRJ_CREATED;
			mData.T_TASKS.Rows.Add(root);
			SaveProjectsTasks();
			return project;
		}

		public void UpdateProject(MapleDataSet.T_PROJECTSRow project, string name, string description, bool archival)
		{
			project.PRJ_NAME = name;
			project.PRJ_DESCRIPTION = description;
			project.PRJ_ARCHIVAL = archival;
			SaveProjectsTasks();
		}

		/// <summary>
		/// Creates a subtask of parent in the parent's project.
		/// </summary>
		public MapleDataSet.T_TASKSRow CreateTask(MapleDataSet.T_TASKSRow parent, string name, string description)
		{
			MapleDataSet.T_TASKSRow task = mData.T_TASKS.NewT_TASKSRow();
			task.TSK_PRJ_ID = parent.TSK_PRJ_ID;
			task.TSK_PARENT_ID = parent.TSK_ID;
			task.TSK_NAME = name;
			task.TSK_DESCRIPTION = description;
			task.TSK_CREATED = DateTime.Now;
			mData.T_TASKS.Rows.Add(task);
			SaveProjectsTasks();
			return task;
		}

		public void UpdateTask(MapleDataSet.T_TASKSRow task, string name, string description)
		{
			task.TSK_NAME = name;
			task.TSK_DESCRIPTION = description;
			SaveProjectsTasks();
		}
		#endregion

		#region Activities
		/// <summary>
		/// All activities, the newest first.
		/// </summary>
		public DataView GetViewActivities()
		{
			return new DataView(mData.T_ACTIVITIES, string.Empty, "ACT_START DESC", DataViewRowState.CurrentRows);
		}

		/// <summary>
		/// The activity without an end, or null when none runs.
		/// </summary>
		public DataRow GetRunningActivity()
		{
			DataRow[] running = mData.T_ACTIVITIES.Select("ACT_END IS NULL");
			return running.Length > 0 ? running[0] : null;
		}

		/// <summary>
		/// Records a finished activity of a task.
		/// </summary>
		public void AddActivity(int taskId, DateTime start, DateTime end)
		{
			mData.T_ACTIVITIES.Rows.Add(new object[] { null, taskId, start, end });
			SaveActivities();
		}

		/// <summary>
		/// Ends the running activity now and starts a new one for the task now.
		/// </summary>
		public void StartNewTaskQuick(int taskId)
		{
			DateTime now = DateTime.Now;
			EndRunningActivity(now);
			mData.T_ACTIVITIES.Rows.Add(new object[] { null, taskId, now, DBNull.Value });
			SaveActivities();
		}

		/// <summary>
		/// Ends the running activity now.
		/// </summary>
		public void StopActivity()
		{
			EndRunningActivity(DateTime.Now);
			SaveActivities();
		}

		private void EndRunningActivity(DateTime end)
		{
			DataRow running = GetRunningActivity();
			if (running != null)
			{
				running["ACT_END"] = end;
			}
		}

		/// <summary>
		/// The task's own sessions that start in [from, to) with their summed time, a running one
		/// counted up to now, and the ids of its direct child tasks (see GetChildTasks).
		/// </summary>
		public TaskReportSummaryDb2 GetTaskSummaryDb2(int taskId, bool archivals, DateTime from, DateTime to)
		{
			TaskReportSummaryDb2 summary = new TaskReportSummaryDb2();
			foreach (DataRow activity in mData.T_ACTIVITIES.Select("ACT_TSK_ID = " + taskId))
			{
				DateTime start = (DateTime)activity["ACT_START"];
				if (start < from || start >= to) continue;
				DateTime end = activity.IsNull("ACT_END") ? DateTime.Now : (DateTime)activity["ACT_END"];
				summary.mnSessions++;
				summary.taskDuration += end - start;
			}
			MapleDataSet.T_TASKSRow[] children = GetChildTasks(taskId, archivals);
			if (children.Length > 0)
			{
				summary.directChildren = new int[children.Length];
				for (int i = 0; i < children.Length; i++)
				{
					summary.directChildren[i] = children[i].TSK_ID;
				}
			}
			return summary;
		}
		#endregion
	}
}
