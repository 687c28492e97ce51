using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Maple
{
	/// <summary>
	/// MDI child that lists every activity, the newest first, with its project, task, start, end
	/// and time; a running activity shows no end. It follows the activities as they change.
	/// </summary>
	public class FrmActivityRec : System.Windows.Forms.Form
	{
		static FrmActivityRec gSingleton = null;

		private System.Windows.Forms.ListView lvActivities;
		private System.Windows.Forms.ColumnHeader colProject;
		private System.Windows.Forms.ColumnHeader colTask;
		private System.Windows.Forms.ColumnHeader colStart;
		private System.Windows.Forms.ColumnHeader colEnd;
		private System.Windows.Forms.ColumnHeader colTime;

		private System.ComponentModel.Container components = null;

		public FrmActivityRec()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			MapleApp.TheApp.DB.ActivitiesChanged += new ActivitiesChangedEventHandler(DB_ActivitiesChanged);
			MapleApp.TheApp.DB.ProjectsTasksChanged += new ProjectsTasksChangedEventHandler(LoadData);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				gSingleton = null;
				MapleApp.TheApp.DB.ActivitiesChanged -= new ActivitiesChangedEventHandler(DB_ActivitiesChanged);
				MapleApp.TheApp.DB.ProjectsTasksChanged -= new ProjectsTasksChangedEventHandler(LoadData);
				if (components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// A static close which knows about our singleton object
		/// </summary>
		public static void CloseWnd()
		{
			if (gSingleton != null)
			{
				gSingleton.Dispose();
			}
		}

		/// <summary>
		/// Creates an instance of this form and displays it; a second call brings it to the front.
		/// </summary>
		public static void Create( Form mdi )
		{
			if (gSingleton != null)
			{
				gSingleton.BringToFront();
				return;
			}

			try
			{
				gSingleton = new FrmActivityRec();
				gSingleton.LoadData();
			}
			catch (Exception)
			{
				if (gSingleton != null)
					gSingleton.Dispose();
				throw;
			}

			gSingleton.MdiParent = mdi;
			gSingleton.Show();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lvActivities = new System.Windows.Forms.ListView();
			this.colProject = new System.Windows.Forms.ColumnHeader();
			this.colTask = new System.Windows.Forms.ColumnHeader();
			this.colStart = new System.Windows.Forms.ColumnHeader();
			this.colEnd = new System.Windows.Forms.ColumnHeader();
			this.colTime = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// lvActivities
			// 
			this.lvActivities.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						   this.colProject,
																						   this.colTask,
																						   this.colStart,
																						   this.colEnd,
																						   this.colTime});
			this.lvActivities.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvActivities.FullRowSelect = true;
			this.lvActivities.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvActivities.Name = "lvActivities";
			this.lvActivities.TabIndex = 0;
			this.lvActivities.View = System.Windows.Forms.View.Details;
			// 
			// colProject
			// 
			this.colProject.Text = "Project";
			this.colProject.Width = 120;
			// 
			// colTask
			// 
			this.colTask.Text = "Task";
			this.colTask.Width = 140;
			// 
			// colStart
			// 
			this.colStart.Text = "Start";
			this.colStart.Width = 130;
			// 
			// colEnd
			// 
			this.colEnd.Text = "End";
			this.colEnd.Width = 130;
			// 
			// colTime
			// 
			this.colTime.Text = "Time";
			this.colTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colTime.Width = 70;
			// 
			// FrmActivityRec
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 320);
			this.Controls.Add(this.lvActivities);
			this.Name = "FrmActivityRec";
			this.ShowInTaskbar = false;
			this.Text = "Activity Records";
			this.ResumeLayout(false);

		}
		#endregion

		private void LoadData()
		{
			DataBase db = MapleApp.TheApp.DB;
			lvActivities.BeginUpdate();
			lvActivities.Items.Clear();
			foreach (DataRowView activity in db.GetViewActivities())
			{
				MapleDataSet.T_TASKSRow task = db.GetOneTask((int)activity["ACT_TSK_ID"]);
				DateTime start = (DateTime)activity["ACT_START"];
				bool running = activity.Row.IsNull("ACT_END");
				DateTime end = running ? DateTime.Now : (DateTime)activity["ACT_END"];
				lvActivities.Items.Add(new ListViewItem(new string[] {
					task.PRJ_NAME,
					task.TSK_NAME_VIRT,
					start.ToString(),
					running ? string.Empty : end.ToString(),
					Tools.TimeSpanToString(end - start, Tools.eTimeFormatStyle.ExactTime)}));
			}
			lvActivities.EndUpdate();
		}

		private void DB_ActivitiesChanged()
		{
			LoadData();
		}
	}
}
