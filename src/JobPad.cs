using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Maple
{
	/// <summary>
	/// Small tool window owned by the main window that shows the running activity: its project
	/// and task, its start and the time elapsed, kept current while shown; Stop ends it. The
	/// toolbar button handed to ShowHide stays pushed exactly while the pad is shown.
	/// </summary>
	public class JobPad : System.Windows.Forms.Form
	{
		static JobPad gSingleton = null;
		static ToolBarButton gButton = null;

		private System.Windows.Forms.Label lblProjectCaption;
		private System.Windows.Forms.Label lblProject;
		private System.Windows.Forms.Label lblTaskCaption;
		private System.Windows.Forms.Label lblTask;
		private System.Windows.Forms.Label lblStartCaption;
		private System.Windows.Forms.Label lblStart;
		private System.Windows.Forms.Label lblElapsedCaption;
		private System.Windows.Forms.Label lblElapsed;
		private System.Windows.Forms.Button btnStop;
		private System.Windows.Forms.Timer timerElapsed;
		private System.ComponentModel.IContainer components;

		public JobPad()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			MapleApp.TheApp.DB.ActivitiesChanged += new ActivitiesChangedEventHandler(DB_ActivitiesChanged);
			ShowActivity();
		}

		/// <summary>
		/// Clean up any resources being used. However the pad is closed, the toolbar button is
		/// released.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				gSingleton = null;
				gButton.Pushed = false;
				MapleApp.TheApp.DB.ActivitiesChanged -= new ActivitiesChangedEventHandler(DB_ActivitiesChanged);
				if (components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		public static bool IsVisible
		{
			get { return gSingleton != null; }
		}

		/// <summary>
		/// Shows the pad when it is hidden and hides it when it is shown.
		/// </summary>
		public static void ShowHide(Form mdi, ToolBarButton button)
		{
			gButton = button;
			if (gSingleton != null)
			{
				CloseWnd();
				return;
			}
			gSingleton = new JobPad();
			gSingleton.Owner = mdi;
			gSingleton.Show();
			button.Pushed = true;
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblProjectCaption = new System.Windows.Forms.Label();
			this.lblProject = new System.Windows.Forms.Label();
			this.lblTaskCaption = new System.Windows.Forms.Label();
			this.lblTask = new System.Windows.Forms.Label();
			this.lblStartCaption = new System.Windows.Forms.Label();
			this.lblStart = new System.Windows.Forms.Label();
			this.lblElapsedCaption = new System.Windows.Forms.Label();
			this.lblElapsed = new System.Windows.Forms.Label();
			this.btnStop = new System.Windows.Forms.Button();
			this.timerElapsed = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// lblProjectCaption
			// 
			this.lblProjectCaption.Location = new System.Drawing.Point(8, 8);
			this.lblProjectCaption.Name = "lblProjectCaption";
			this.lblProjectCaption.Size = new System.Drawing.Size(56, 16);
			this.lblProjectCaption.Text = "Project :";
			// 
			// lblProject
			// 
			this.lblProject.Location = new System.Drawing.Point(64, 8);
			this.lblProject.Name = "lblProject";
			this.lblProject.Size = new System.Drawing.Size(184, 16);
			// 
			// lblTaskCaption
			// 
			this.lblTaskCaption.Location = new System.Drawing.Point(8, 28);
			this.lblTaskCaption.Name = "lblTaskCaption";
			this.lblTaskCaption.Size = new System.Drawing.Size(56, 16);
			this.lblTaskCaption.Text = "Task :";
			// 
			// lblTask
			// 
			this.lblTask.Location = new System.Drawing.Point(64, 28);
			this.lblTask.Name = "lblTask";
			this.lblTask.Size = new System.Drawing.Size(184, 16);
			// 
			// lblStartCaption
			// 
			this.lblStartCaption.Location = new System.Drawing.Point(8, 48);
			this.lblStartCaption.Name = "lblStartCaption";
			this.lblStartCaption.Size = new System.Drawing.Size(56, 16);
			this.lblStartCaption.Text = "Start :";
			// 
			// lblStart
			// 
			this.lblStart.Location = new System.Drawing.Point(64, 48);
			this.lblStart.Name = "lblStart";
			this.lblStart.Size = new System.Drawing.Size(184, 16);
			// 
			// lblElapsedCaption
			// 
			this.lblElapsedCaption.Location = new System.Drawing.Point(8, 68);
			this.lblElapsedCaption.Name = "lblElapsedCaption";
			this.lblElapsedCaption.Size = new System.Drawing.Size(56, 16);
			this.lblElapsedCaption.Text = "Elapsed :";
			// 
			// lblElapsed
			// 
			this.lblElapsed.Location = new System.Drawing.Point(64, 68);
			this.lblElapsed.Name = "lblElapsed";
			this.lblElapsed.Size = new System.Drawing.Size(184, 16);
			// 
			// btnStop
			// 
			this.btnStop.Location = new System.Drawing.Point(88, 92);
			this.btnStop.Name = "btnStop";
			this.btnStop.TabIndex = 0;
			this.btnStop.Text = "Stop";
			this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
			// 
			// timerElapsed
			// 
			this.timerElapsed.Enabled = true;
			this.timerElapsed.Interval = 1000;
			this.timerElapsed.Tick += new System.EventHandler(this.timerElapsed_Tick);
			// 
			// JobPad
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(256, 124);
			this.Controls.Add(this.lblProjectCaption);
			this.Controls.Add(this.lblProject);
			this.Controls.Add(this.lblTaskCaption);
			this.Controls.Add(this.lblTask);
			this.Controls.Add(this.lblStartCaption);
			this.Controls.Add(this.lblStart);
			this.Controls.Add(this.lblElapsedCaption);
			this.Controls.Add(this.lblElapsed);
			this.Controls.Add(this.btnStop);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "JobPad";
			this.ShowInTaskbar = false;
			this.Text = "Job Pad";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the running activity, or "&lt; no running task &gt;" when none runs.
		/// </summary>
		private void ShowActivity()
		{
			DataBase db = MapleApp.TheApp.DB;
			DataRow running = db.GetRunningActivity();
			btnStop.Enabled = (running != null);
			if (running == null)
			{
				lblProject.Text = "< no running task >";
				lblTask.Text = lblStart.Text = lblElapsed.Text = string.Empty;
				return;
			}
			MapleDataSet.T_TASKSRow task = db.GetOneTask((int)running["ACT_TSK_ID"]);
			DateTime start = (DateTime)running["ACT_START"];
			lblProject.Text = task.PRJ_NAME;
			lblTask.Text = task.TSK_NAME_VIRT;
			lblStart.Text = start.ToString();
			lblElapsed.Text = Tools.TimeSpanToString(DateTime.Now - start, Tools.eTimeFormatStyle.ExactTime);
		}

		private void timerElapsed_Tick(object sender, System.EventArgs e)
		{
			ShowActivity();
		}

		private void btnStop_Click(object sender, System.EventArgs e)
		{
			MapleApp.TheApp.DB.StopActivity();
		}

		private void DB_ActivitiesChanged()
		{
			ShowActivity();
		}
	}
}
