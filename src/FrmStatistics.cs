/*
 * An MDI child window that shows the project, the task and the work statistics for the node
 * selected in a task tree, limited by an optional date range. At most one instance exists at a
 * time: static Create and CloseWnd keep it in gSingleton, and Dispose clears it. Loading the tree,
 * tracking the selection and switching archivals are handed to TaskTreeManagerRep. A tree
 * selection, a change to either date picker and the database's ActivitiesChanged notification all
 * lead to DisplayTaskInformation. That method calls GetSummaryForm recursively to add up sessions
 * and time over all subtasks.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Maple {
	/// <summary>
	/// Summary description for FrmStatistics.
	/// </summary>
	public class FrmStatistics : System.Windows.Forms.Form {
        #region Designer Area
        private System.Windows.Forms.Panel infoPanel;
        private System.Windows.Forms.Panel panelTree;
        private System.Windows.Forms.Label lblPanelInfo;
        private System.Windows.Forms.TreeView tvTasks;
        private System.Windows.Forms.Splitter wndSplitter;
        private System.Windows.Forms.MainMenu menuTop;
        private System.Windows.Forms.MenuItem menuTopProjects;
        private System.Windows.Forms.MenuItem menuItemCreateProject;
        private System.Windows.Forms.MenuItem menuItemChangeProject;
        private System.Windows.Forms.MenuItem menuItemSep01;
        private System.Windows.Forms.MenuItem menuItemArchival;
        private System.Windows.Forms.ContextMenu taskCtxMenu;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuItemCtxCreateProject;
        private System.Windows.Forms.MenuItem menuItemCtxChangeProject;
        private System.Windows.Forms.MenuItem menuItemArchivalProjects;
        private System.Windows.Forms.MenuItem menuItemCreateTask;
        private System.Windows.Forms.MenuItem menuItemChangeTask;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem menuItemCreateActivity;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItemCtxCreateTask;
        private System.Windows.Forms.MenuItem menuItemCtxChangeTask;
        private System.Windows.Forms.MenuItem menuItem6;
        private System.Windows.Forms.MenuItem menuItemCtxCreateActivity;
        private System.Windows.Forms.MenuItem menuItem8;
        private System.Windows.Forms.GroupBox groupBoxProject;
        private System.Windows.Forms.GroupBox groupBoxTask;
        private System.Windows.Forms.GroupBox groupBoxStat;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox tbProjectName;
        private System.Windows.Forms.TextBox tbProjectDescription;
        private System.Windows.Forms.TextBox tbProjectCreated;
        private System.Windows.Forms.TextBox tbTaskCreated;
        private System.Windows.Forms.TextBox tbTaskDescription;
        private System.Windows.Forms.TextBox tbTaskName;
        private System.Windows.Forms.TextBox tbSessionsGlobal;
        private System.Windows.Forms.TextBox tbSessionsThis;
        private System.Windows.Forms.TextBox tbTotalTimeThis;
        private System.Windows.Forms.TextBox tbTotalTimeGlobal;
        private System.Windows.Forms.DateTimePicker dtRangeFrom;
        private System.Windows.Forms.DateTimePicker dtRangeTo;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.GroupBox gbPeriod;
        #endregion
        #region Members
        /// <summary>
        /// The one open window, or null; Create reuses it while it is set, and Dispose nulls it so
        /// the next Create builds a new window.
        /// </summary>
        static private FrmStatistics gSingleton = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Owns the tree view's content and selection; every handler reads TaskSelected,
		/// ShowArchivals or the selection flags from it, and Dispose releases it.
		/// </summary>
		private TaskTreeManagerRep mTreeManagerRep = null;
        #endregion
        #region Constructor & Destructor & InitializeComponent
        public FrmStatistics () {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            //
            // Caution : You have to prevent the datetimepickers from sending
            // change events before the TreeView is initialized, because the
            // TreeView event must be activated before hand
            //
            dtRangeFrom.Checked = false;
            // With both pickers unchecked, GetSummaryForm passes DateTime.MinValue and
            // DateTime.MaxValue, so the statistics cover all dates until the user ticks a picker.
            dtRangeTo.Checked = false;
            // create tree manager representative
            this.mTreeManagerRep = new TaskTreeManagerRep ( this, this.tvTasks );
            // register for db update notifications
            MapleApp.TheApp.DB.ActivitiesChanged += new ActivitiesChangedEventHandler(this.DB_ActivitiesChanged);
        }
        /// <summary>
        /// Unsubscribing from ActivitiesChanged stops the database from calling
        /// DisplayTaskInformation on a disposed form; a new delegate over the same target and
        /// method removes the one added in the constructor.
        /// </summary>
        protected override void Dispose( bool disposing ) {
			if (disposing) {
                // Clearing the singleton here covers every path into Dispose, including the user
                // closing the window, so Create never brings a disposed form to the front.
                gSingleton = null;
                this.mTreeManagerRep.Dispose();
                MapleApp.TheApp.DB.ActivitiesChanged -= new ActivitiesChangedEventHandler(this.DB_ActivitiesChanged);
                if (components != null) {
				    components.Dispose();
                }
            }
			base.Dispose( disposing );
		}
		/// <summary>
		/// Lays out a tree panel docked left at 200 pixels, a splitter, and an info panel that
		/// fills the rest with the project, task and statistics group boxes; both pickers, the tree
		/// and both menus are wired to the handlers below.
		/// </summary>
		private void InitializeComponent() {
            this.infoPanel = new System.Windows.Forms.Panel();
            this.groupBoxStat = new System.Windows.Forms.GroupBox();
            this.gbPeriod = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.dtRangeFrom = new System.Windows.Forms.DateTimePicker();
            this.dtRangeTo = new System.Windows.Forms.DateTimePicker();
            this.label8 = new System.Windows.Forms.Label();
            this.tbTotalTimeThis = new System.Windows.Forms.TextBox();
            this.tbTotalTimeGlobal = new System.Windows.Forms.TextBox();
            this.tbSessionsThis = new System.Windows.Forms.TextBox();
            this.tbSessionsGlobal = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBoxTask = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tbTaskCreated = new System.Windows.Forms.TextBox();
            this.tbTaskDescription = new System.Windows.Forms.TextBox();
            this.tbTaskName = new System.Windows.Forms.TextBox();
            this.groupBoxProject = new System.Windows.Forms.GroupBox();
            this.tbProjectCreated = new System.Windows.Forms.TextBox();
            this.tbProjectDescription = new System.Windows.Forms.TextBox();
            this.tbProjectName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panelTree = new System.Windows.Forms.Panel();
            this.tvTasks = new System.Windows.Forms.TreeView();
            this.taskCtxMenu = new System.Windows.Forms.ContextMenu();
            this.menuItemCtxCreateProject = new System.Windows.Forms.MenuItem();
            this.menuItemCtxChangeProject = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItemCtxCreateTask = new System.Windows.Forms.MenuItem();
            this.menuItemCtxChangeTask = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItemCtxCreateActivity = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.menuItemArchivalProjects = new System.Windows.Forms.MenuItem();
            this.lblPanelInfo = new System.Windows.Forms.Label();
            this.wndSplitter = new System.Windows.Forms.Splitter();
            this.menuTop = new System.Windows.Forms.MainMenu();
            this.menuTopProjects = new System.Windows.Forms.MenuItem();
            this.menuItemCreateProject = new System.Windows.Forms.MenuItem();
            this.menuItemChangeProject = new System.Windows.Forms.MenuItem();
            this.menuItemSep01 = new System.Windows.Forms.MenuItem();
            this.menuItemCreateTask = new System.Windows.Forms.MenuItem();
            this.menuItemChangeTask = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItemCreateActivity = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemArchival = new System.Windows.Forms.MenuItem();
            this.infoPanel.SuspendLayout();
            this.groupBoxStat.SuspendLayout();
            this.gbPeriod.SuspendLayout();
            this.groupBoxTask.SuspendLayout();
            this.groupBoxProject.SuspendLayout();
            this.panelTree.SuspendLayout();
            this.SuspendLayout();
            // 
            // infoPanel
            // 
            this.infoPanel.BackColor = System.Drawing.SystemColors.Control;
            this.infoPanel.Controls.Add(this.groupBoxStat);
            this.infoPanel.Controls.Add(this.groupBoxTask);
            this.infoPanel.Controls.Add(this.groupBoxProject);
            this.infoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.infoPanel.Location = new System.Drawing.Point(200, 0);
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Size = new System.Drawing.Size(504, 425);
            this.infoPanel.TabIndex = 2;
            // 
            // groupBoxStat
            // 
            this.groupBoxStat.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxStat.Controls.Add(this.gbPeriod);
            this.groupBoxStat.Controls.Add(this.tbTotalTimeThis);
            this.groupBoxStat.Controls.Add(this.tbTotalTimeGlobal);
            this.groupBoxStat.Controls.Add(this.tbSessionsThis);
            this.groupBoxStat.Controls.Add(this.tbSessionsGlobal);
            this.groupBoxStat.Controls.Add(this.label12);
            this.groupBoxStat.Controls.Add(this.label11);
            this.groupBoxStat.Controls.Add(this.label10);
            this.groupBoxStat.Controls.Add(this.label7);
            this.groupBoxStat.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxStat.Location = new System.Drawing.Point(12, 200);
            this.groupBoxStat.Name = "groupBoxStat";
            this.groupBoxStat.Size = new System.Drawing.Size(484, 216);
            this.groupBoxStat.TabIndex = 2;
            this.groupBoxStat.TabStop = false;
            this.groupBoxStat.Text = "Statistics";
            // 
            // gbPeriod
            // 
            this.gbPeriod.Controls.Add(this.label9);
            this.gbPeriod.Controls.Add(this.dtRangeFrom);
            this.gbPeriod.Controls.Add(this.dtRangeTo);
            this.gbPeriod.Controls.Add(this.label8);
            this.gbPeriod.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbPeriod.Location = new System.Drawing.Point(32, 24);
            this.gbPeriod.Name = "gbPeriod";
            this.gbPeriod.Size = new System.Drawing.Size(424, 56);
            this.gbPeriod.TabIndex = 10;
            this.gbPeriod.TabStop = false;
            this.gbPeriod.Text = "Period restriction";
            // 
            // label9
            // 
            this.label9.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label9.Location = new System.Drawing.Point(216, 26);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(24, 16);
            this.label9.TabIndex = 12;
            this.label9.Text = "To :";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dtRangeFrom
            // 
            this.dtRangeFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtRangeFrom.Location = new System.Drawing.Point(64, 24);
            this.dtRangeFrom.Name = "dtRangeFrom";
            this.dtRangeFrom.ShowCheckBox = true;
            this.dtRangeFrom.Size = new System.Drawing.Size(144, 20);
            this.dtRangeFrom.TabIndex = 8;
            this.dtRangeFrom.ValueChanged += new System.EventHandler(this.dtRangeFrom_ValueChanged);
            // 
            // dtRangeTo
            // 
            this.dtRangeTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtRangeTo.Location = new System.Drawing.Point(248, 24);
            this.dtRangeTo.Name = "dtRangeTo";
            this.dtRangeTo.ShowCheckBox = true;
            this.dtRangeTo.Size = new System.Drawing.Size(160, 20);
            this.dtRangeTo.TabIndex = 9;
            this.dtRangeTo.ValueChanged += new System.EventHandler(this.dtRangeTo_ValueChanged);
            // 
            // label8
            // 
            this.label8.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label8.Location = new System.Drawing.Point(16, 26);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(40, 16);
            this.label8.TabIndex = 11;
            this.label8.Text = "From :";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbTotalTimeThis
            // 
            this.tbTotalTimeThis.Location = new System.Drawing.Point(128, 144);
            this.tbTotalTimeThis.Name = "tbTotalTimeThis";
            this.tbTotalTimeThis.ReadOnly = true;
            this.tbTotalTimeThis.Size = new System.Drawing.Size(152, 20);
            this.tbTotalTimeThis.TabIndex = 6;
            this.tbTotalTimeThis.TabStop = false;
            this.tbTotalTimeThis.Text = "";
            this.tbTotalTimeThis.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tbTotalTimeGlobal
            // 
            this.tbTotalTimeGlobal.Location = new System.Drawing.Point(288, 144);
            this.tbTotalTimeGlobal.Name = "tbTotalTimeGlobal";
            this.tbTotalTimeGlobal.ReadOnly = true;
            this.tbTotalTimeGlobal.Size = new System.Drawing.Size(152, 20);
            this.tbTotalTimeGlobal.TabIndex = 7;
            this.tbTotalTimeGlobal.TabStop = false;
            this.tbTotalTimeGlobal.Text = "";
            this.tbTotalTimeGlobal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tbSessionsThis
            // 
            this.tbSessionsThis.Location = new System.Drawing.Point(128, 120);
            this.tbSessionsThis.Name = "tbSessionsThis";
            this.tbSessionsThis.ReadOnly = true;
            this.tbSessionsThis.Size = new System.Drawing.Size(152, 20);
            this.tbSessionsThis.TabIndex = 3;
            this.tbSessionsThis.TabStop = false;
            this.tbSessionsThis.Text = "";
            this.tbSessionsThis.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tbSessionsGlobal
            // 
            this.tbSessionsGlobal.Location = new System.Drawing.Point(288, 120);
            this.tbSessionsGlobal.Name = "tbSessionsGlobal";
            this.tbSessionsGlobal.ReadOnly = true;
            this.tbSessionsGlobal.Size = new System.Drawing.Size(152, 20);
            this.tbSessionsGlobal.TabIndex = 4;
            this.tbSessionsGlobal.TabStop = false;
            this.tbSessionsGlobal.Text = "";
            this.tbSessionsGlobal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label12
            // 
            this.label12.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label12.Location = new System.Drawing.Point(320, 96);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(88, 16);
            this.label12.TabIndex = 1;
            this.label12.Text = "With subtasks";
            // 
            // label11
            // 
            this.label11.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label11.Location = new System.Drawing.Point(184, 96);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(88, 16);
            this.label11.TabIndex = 0;
            this.label11.Text = "This task";
            // 
            // label10
            // 
            this.label10.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label10.Location = new System.Drawing.Point(24, 144);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(88, 16);
            this.label10.TabIndex = 5;
            this.label10.Text = "Total Time :";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label7.Location = new System.Drawing.Point(24, 120);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(88, 16);
            this.label7.TabIndex = 2;
            this.label7.Text = "Sessions :";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBoxTask
            // 
            this.groupBoxTask.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxTask.Controls.Add(this.label6);
            this.groupBoxTask.Controls.Add(this.label5);
            this.groupBoxTask.Controls.Add(this.label4);
            this.groupBoxTask.Controls.Add(this.tbTaskCreated);
            this.groupBoxTask.Controls.Add(this.tbTaskDescription);
            this.groupBoxTask.Controls.Add(this.tbTaskName);
            this.groupBoxTask.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxTask.Location = new System.Drawing.Point(12, 104);
            this.groupBoxTask.Name = "groupBoxTask";
            this.groupBoxTask.Size = new System.Drawing.Size(484, 88);
            this.groupBoxTask.TabIndex = 1;
            this.groupBoxTask.TabStop = false;
            this.groupBoxTask.Text = "Task";
            // 
            // label6
            // 
            this.label6.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label6.Location = new System.Drawing.Point(256, 26);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(56, 16);
            this.label6.TabIndex = 2;
            this.label6.Text = "Created :";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label5.Location = new System.Drawing.Point(24, 50);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(88, 16);
            this.label5.TabIndex = 4;
            this.label5.Text = "Description :";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label4.Location = new System.Drawing.Point(24, 26);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(88, 16);
            this.label4.TabIndex = 0;
            this.label4.Text = "Name :";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbTaskCreated
            // 
            this.tbTaskCreated.Location = new System.Drawing.Point(320, 24);
            this.tbTaskCreated.Name = "tbTaskCreated";
            this.tbTaskCreated.ReadOnly = true;
            this.tbTaskCreated.Size = new System.Drawing.Size(136, 20);
            this.tbTaskCreated.TabIndex = 3;
            this.tbTaskCreated.TabStop = false;
            this.tbTaskCreated.Text = "";
            // 
            // tbTaskDescription
            // 
            this.tbTaskDescription.Location = new System.Drawing.Point(120, 48);
            this.tbTaskDescription.Name = "tbTaskDescription";
            this.tbTaskDescription.ReadOnly = true;
            this.tbTaskDescription.Size = new System.Drawing.Size(336, 20);
            this.tbTaskDescription.TabIndex = 5;
            this.tbTaskDescription.TabStop = false;
            this.tbTaskDescription.Text = "";
            // 
            // tbTaskName
            // 
            this.tbTaskName.Location = new System.Drawing.Point(120, 24);
            this.tbTaskName.Name = "tbTaskName";
            this.tbTaskName.ReadOnly = true;
            this.tbTaskName.Size = new System.Drawing.Size(120, 20);
            this.tbTaskName.TabIndex = 1;
            this.tbTaskName.TabStop = false;
            this.tbTaskName.Text = "";
            // 
            // groupBoxProject
            // 
            this.groupBoxProject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxProject.Controls.Add(this.tbProjectCreated);
            this.groupBoxProject.Controls.Add(this.tbProjectDescription);
            this.groupBoxProject.Controls.Add(this.tbProjectName);
            this.groupBoxProject.Controls.Add(this.label3);
            this.groupBoxProject.Controls.Add(this.label2);
            this.groupBoxProject.Controls.Add(this.label1);
            this.groupBoxProject.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxProject.Location = new System.Drawing.Point(12, 8);
            this.groupBoxProject.Name = "groupBoxProject";
            this.groupBoxProject.Size = new System.Drawing.Size(484, 88);
            this.groupBoxProject.TabIndex = 0;
            this.groupBoxProject.TabStop = false;
            this.groupBoxProject.Text = "Project";
            // 
            // tbProjectCreated
            // 
            this.tbProjectCreated.Location = new System.Drawing.Point(320, 24);
            this.tbProjectCreated.Name = "tbProjectCreated";
            this.tbProjectCreated.ReadOnly = true;
            this.tbProjectCreated.Size = new System.Drawing.Size(136, 20);
            this.tbProjectCreated.TabIndex = 3;
            this.tbProjectCreated.TabStop = false;
            this.tbProjectCreated.Text = "";
            // 
            // tbProjectDescription
            // 
            this.tbProjectDescription.Location = new System.Drawing.Point(120, 48);
            this.tbProjectDescription.Name = "tbProjectDescription";
            this.tbProjectDescription.ReadOnly = true;
            this.tbProjectDescription.Size = new System.Drawing.Size(336, 20);
            this.tbProjectDescription.TabIndex = 5;
            this.tbProjectDescription.TabStop = false;
            this.tbProjectDescription.Text = "";
            // 
            // tbProjectName
            // 
            this.tbProjectName.Location = new System.Drawing.Point(120, 24);
            this.tbProjectName.Name = "tbProjectName";
            this.tbProjectName.ReadOnly = true;
            this.tbProjectName.Size = new System.Drawing.Size(120, 20);
            this.tbProjectName.TabIndex = 1;
            this.tbProjectName.TabStop = false;
            this.tbProjectName.Text = "";
            // 
            // label3
            // 
            this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label3.Location = new System.Drawing.Point(256, 26);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 16);
            this.label3.TabIndex = 2;
            this.label3.Text = "Created :";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label2.Location = new System.Drawing.Point(24, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(88, 16);
            this.label2.TabIndex = 4;
            this.label2.Text = "Description :";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label1.Location = new System.Drawing.Point(24, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name :";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panelTree
            // 
            this.panelTree.Controls.Add(this.tvTasks);
            this.panelTree.Controls.Add(this.lblPanelInfo);
            this.panelTree.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelTree.Location = new System.Drawing.Point(0, 0);
            this.panelTree.Name = "panelTree";
            this.panelTree.Size = new System.Drawing.Size(200, 425);
            this.panelTree.TabIndex = 0;
            // 
            // tvTasks
            // 
            this.tvTasks.ContextMenu = this.taskCtxMenu;
            this.tvTasks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvTasks.ImageIndex = -1;
            this.tvTasks.Location = new System.Drawing.Point(0, 20);
            this.tvTasks.Name = "tvTasks";
            this.tvTasks.SelectedImageIndex = -1;
            this.tvTasks.Size = new System.Drawing.Size(200, 405);
            this.tvTasks.TabIndex = 1;
            this.tvTasks.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvTasks_MouseDown);
            this.tvTasks.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvTasks_AfterSelect);
            // 
            // taskCtxMenu
            // 
            this.taskCtxMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                         this.menuItemCtxCreateProject,
                                                                                         this.menuItemCtxChangeProject,
                                                                                         this.menuItem3,
                                                                                         this.menuItemCtxCreateTask,
                                                                                         this.menuItemCtxChangeTask,
                                                                                         this.menuItem6,
                                                                                         this.menuItemCtxCreateActivity,
                                                                                         this.menuItem8,
                                                                                         this.menuItemArchivalProjects});
            this.taskCtxMenu.Popup += new System.EventHandler(this.taskCtxMenu_Popup);
            // 
            // menuItemCtxCreateProject
            // 
            this.menuItemCtxCreateProject.Index = 0;
            this.menuItemCtxCreateProject.Text = "C&reate project";
            this.menuItemCtxCreateProject.Click += new System.EventHandler(this.menuItemCtxCreateProject_Click);
            // 
            // menuItemCtxChangeProject
            // 
            this.menuItemCtxChangeProject.Index = 1;
            this.menuItemCtxChangeProject.Text = "&Change project";
            this.menuItemCtxChangeProject.Click += new System.EventHandler(this.menuItemCtxChangeProject_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 2;
            this.menuItem3.Text = "-";
            // 
            // menuItemCtxCreateTask
            // 
            this.menuItemCtxCreateTask.Index = 3;
            this.menuItemCtxCreateTask.Text = "Create Tas&k";
            this.menuItemCtxCreateTask.Click += new System.EventHandler(this.menuItemCtxCreateTask_Click);
            // 
            // menuItemCtxChangeTask
            // 
            this.menuItemCtxChangeTask.Index = 4;
            this.menuItemCtxChangeTask.Text = "Change &Task";
            this.menuItemCtxChangeTask.Click += new System.EventHandler(this.menuItemCtxChangeTask_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 5;
            this.menuItem6.Text = "-";
            // 
            // menuItemCtxCreateActivity
            // 
            this.menuItemCtxCreateActivity.Index = 6;
            this.menuItemCtxCreateActivity.Text = "&Create Activity";
            this.menuItemCtxCreateActivity.Click += new System.EventHandler(this.menuItemCtxCreateActivity_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 7;
            this.menuItem8.Text = "-";
            // 
            // menuItemArchivalProjects
            // 
            this.menuItemArchivalProjects.Index = 8;
            this.menuItemArchivalProjects.Text = "&Archival projects";
            this.menuItemArchivalProjects.Click += new System.EventHandler(this.menuItemArchivalProjects_Click);
            // 
            // lblPanelInfo
            // 
            this.lblPanelInfo.BackColor = System.Drawing.SystemColors.Control;
            this.lblPanelInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblPanelInfo.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblPanelInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblPanelInfo.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
            this.lblPanelInfo.Location = new System.Drawing.Point(0, 0);
            this.lblPanelInfo.Name = "lblPanelInfo";
            this.lblPanelInfo.Size = new System.Drawing.Size(200, 20);
            this.lblPanelInfo.TabIndex = 0;
            this.lblPanelInfo.Text = "Tasks";
            this.lblPanelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // wndSplitter
            // 
            this.wndSplitter.BackColor = System.Drawing.SystemColors.ControlDark;
            this.wndSplitter.Location = new System.Drawing.Point(200, 0);
            this.wndSplitter.Name = "wndSplitter";
            this.wndSplitter.Size = new System.Drawing.Size(4, 425);
            this.wndSplitter.TabIndex = 3;
            this.wndSplitter.TabStop = false;
            // 
            // menuTop
            // 
            this.menuTop.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                    this.menuTopProjects});
            // 
            // menuTopProjects
            // 
            this.menuTopProjects.Index = 0;
            this.menuTopProjects.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                             this.menuItemCreateProject,
                                                                                             this.menuItemChangeProject,
                                                                                             this.menuItemSep01,
                                                                                             this.menuItemCreateTask,
                                                                                             this.menuItemChangeTask,
                                                                                             this.menuItem4,
                                                                                             this.menuItemCreateActivity,
                                                                                             this.menuItem2,
                                                                                             this.menuItemArchival});
            this.menuTopProjects.MergeOrder = 170;
            this.menuTopProjects.MergeType = System.Windows.Forms.MenuMerge.MergeItems;
            this.menuTopProjects.Text = "&Projects";
            this.menuTopProjects.Popup += new System.EventHandler(this.menuTopProjects_Popup);
            // 
            // menuItemCreateProject
            // 
            this.menuItemCreateProject.Index = 0;
            this.menuItemCreateProject.Text = "C&reate project";
            this.menuItemCreateProject.Click += new System.EventHandler(this.menuItemCreateProject_Click);
            // 
            // menuItemChangeProject
            // 
            this.menuItemChangeProject.Index = 1;
            this.menuItemChangeProject.Text = "&Change project";
            this.menuItemChangeProject.Click += new System.EventHandler(this.menuItemChangeProject_Click);
            // 
            // menuItemSep01
            // 
            this.menuItemSep01.Index = 2;
            this.menuItemSep01.Text = "-";
            // 
            // menuItemCreateTask
            // 
            this.menuItemCreateTask.Index = 3;
            this.menuItemCreateTask.Text = "Create Tas&k";
            this.menuItemCreateTask.Click += new System.EventHandler(this.menuItemCreateTask_Click);
            // 
            // menuItemChangeTask
            // 
            this.menuItemChangeTask.Index = 4;
            this.menuItemChangeTask.Text = "Change &Task";
            this.menuItemChangeTask.Click += new System.EventHandler(this.menuItemChangeTask_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 5;
            this.menuItem4.Text = "-";
            // 
            // menuItemCreateActivity
            // 
            this.menuItemCreateActivity.Index = 6;
            this.menuItemCreateActivity.Text = "&Create Activity";
            this.menuItemCreateActivity.Click += new System.EventHandler(this.menuItemCreateActivity_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 7;
            this.menuItem2.Text = "-";
            // 
            // menuItemArchival
            // 
            this.menuItemArchival.Index = 8;
            this.menuItemArchival.Text = "&Archival projects";
            this.menuItemArchival.Click += new System.EventHandler(this.menuItemArchival_Click);
            // 
            // FrmStatistics
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(704, 425);
            this.Controls.Add(this.wndSplitter);
            this.Controls.Add(this.infoPanel);
            this.Controls.Add(this.panelTree);
            this.Menu = this.menuTop;
            this.Name = "FrmStatistics";
            this.ShowInTaskbar = false;
            this.Text = "Statistics";
            this.infoPanel.ResumeLayout(false);
            this.groupBoxStat.ResumeLayout(false);
            this.gbPeriod.ResumeLayout(false);
            this.groupBoxTask.ResumeLayout(false);
            this.groupBoxProject.ResumeLayout(false);
            this.panelTree.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Data loading
        /// <summary>
        /// Fills the tree through the tree manager; Create calls it right after construction,
        /// before the window is shown.
        /// </summary>
        private void LoadData()
        {
            this.mTreeManagerRep.LoadData();
        }
        #endregion
        #region Client Interface
        /// <summary>
        /// Disposes the open window if there is one; when no window exists, nothing happens.
        /// </summary>
        static public void CloseWnd ()
        {
            if (gSingleton != null) {
                gSingleton.Dispose();
                gSingleton = null;
            }
        }
        /// <summary>
        /// A second call while a window exists only brings that window to the front. Otherwise it
        /// builds the form and loads the tree, and only then sets the MDI parent and shows it, so a
        /// load failure never leaves a half-filled window on screen.
        /// </summary>
        static public void Create ( Form mdi )
        {
            // only one window
            if (gSingleton != null) {
                gSingleton.BringToFront ();
                return;
            }
            try {
                gSingleton = new FrmStatistics ();
                gSingleton.LoadData();
            }
            catch {
                // Dispose clears gSingleton, so a later Create builds a new window instead of
                // bringing this disposed one to the front.
                if (gSingleton != null) {
                    gSingleton.Dispose();
                }
                throw;
            }
            // set mdi parent
            gSingleton.MdiParent = mdi;
            gSingleton.Show();
        }
        #endregion
        #region Events from Menu

        /// <summary>
        /// Recomputed each time the menu opens, so the items match the current selection: Change
        /// project needs a project node, the task and activity items need any selected node, and
        /// Create project is always available.
        /// </summary>
        private void menuTopProjects_Popup ( object sender, EventArgs e) {
            this.menuItemArchival.Checked = this.mTreeManagerRep.ShowArchivals;
            this.menuItemChangeProject.Enabled = this.mTreeManagerRep.IsProjectSelected;
            this.menuItemCreateProject.Enabled = true;
            this.menuItemCreateTask.Enabled = this.mTreeManagerRep.IsSelectedNode;
            this.menuItemChangeTask.Enabled = this.mTreeManagerRep.IsSelectedNode;
            this.menuItemCreateActivity.Enabled = this.mTreeManagerRep.IsSelectedNode;
        }
        /// <summary>
        /// Mirrors the Projects menu rules for the tree's context menu, so both menus always offer
        /// the same choices.
        /// </summary>
        private void taskCtxMenu_Popup ( object sender, EventArgs e) {
            this.menuItemArchivalProjects.Checked = this.mTreeManagerRep.ShowArchivals;
            this.menuItemCtxChangeProject.Enabled = this.mTreeManagerRep.IsProjectSelected;
            this.menuItemCtxCreateProject.Enabled = true;
            this.menuItemCtxCreateTask.Enabled = this.mTreeManagerRep.IsSelectedNode;
            this.menuItemCtxChangeTask.Enabled = this.mTreeManagerRep.IsSelectedNode;
            this.menuItemCtxCreateActivity.Enabled = this.mTreeManagerRep.IsSelectedNode;
        }
        /* Menu */
        private void menuItemCreateProject_Click(object sender, System.EventArgs e) {
            FrmCreateProject.CreateOneProject(this);
        }
        private void menuItemChangeProject_Click(object sender, System.EventArgs e) {
            FrmProjectInfo.EditOneProject(this, this.mTreeManagerRep.TaskSelected);
        }
        private void menuItemArchival_Click(object sender, System.EventArgs e) {
            this.mTreeManagerRep.ChangeArchivals();
        }
        /* Context Menu */
        private void menuItemCtxCreateProject_Click(object sender, System.EventArgs e) {
            FrmCreateProject.CreateOneProject(this);
        }
        private void menuItemCtxChangeProject_Click(object sender, System.EventArgs e) {
            FrmProjectInfo.EditOneProject(this, this.mTreeManagerRep.TaskSelected);
        }
        private void menuItemArchivalProjects_Click(object sender, System.EventArgs e) {
            this.mTreeManagerRep.ChangeArchivals();
        }
        /* TreeView */
        private void tvTasks_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            // Only right-button presses are forwarded to the tree manager, with the pointer's
            // client coordinates; other buttons rely on the TreeView's own handling.
            if (e.Button == MouseButtons.Right) {
                this.mTreeManagerRep.OnMouseDown(e.X, e.Y);
            }
        }
        /* Menu */
        private void menuItemCreateTask_Click(object sender, System.EventArgs e) {
            FrmCreateTask.CreateOneTask(this, this.mTreeManagerRep.TaskSelected);
        }
        private void menuItemChangeTask_Click(object sender, System.EventArgs e) {
            FrmTaskInfo.EditOneTask(this, this.mTreeManagerRep.TaskSelected);
        }
        private void menuItemCreateActivity_Click(object sender, System.EventArgs e) {
            FrmCreateChangeActivity.Create(this, this.mTreeManagerRep.TaskSelected);
        }
        /* Context Menu */
        private void menuItemCtxCreateTask_Click(object sender, System.EventArgs e) {
            FrmCreateTask.CreateOneTask(this, this.mTreeManagerRep.TaskSelected);
        }
        private void menuItemCtxChangeTask_Click(object sender, System.EventArgs e) {
            FrmTaskInfo.EditOneTask(this, this.mTreeManagerRep.TaskSelected);
        }
        private void menuItemCtxCreateActivity_Click(object sender, System.EventArgs e) {
            FrmCreateChangeActivity.Create(this, this.mTreeManagerRep.TaskSelected);
        }
        #endregion
        #region Events
        /// <summary>
        /// Each new selection refreshes every box for the selected row, or clears them when the
        /// manager reports no selection.
        /// </summary>
        private void tvTasks_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e) {
            this.DisplayTaskInformation ( this.mTreeManagerRep.TaskSelected );
        }
        #endregion
        #region Database
        /// <summary>
        /// Returns sessions and time for one task, both alone and with all descendants. A checked
        /// From picker gives its date at midnight; a checked To picker gives the next day at
        /// midnight, so picking day D to day E queries D 00:00 up to E+1 00:00 and counts all of
        /// day E.
        /// </summary>
        private TaskReportSummaryForm GetSummaryForm ( int taskID ) {
            TaskReportSummaryDb2 summaryDb = MapleApp.TheApp.DB.GetTaskSummaryDb2(taskID, this.mTreeManagerRep.ShowArchivals,
                this.dtRangeFrom.Checked ? this.dtRangeFrom.Value.Date : DateTime.MinValue,
                this.dtRangeTo.Checked ? this.dtRangeTo.Value.Date.AddDays(1) : DateTime.MaxValue);
            // Null means no sessions and no child list; a task with zero sessions of its own but
            // with children still gets a summary so their work can be added.
            if (summaryDb.mnSessions == 0 && summaryDb.directChildren == null) {
                return null;
            }
            TaskReportSummaryForm formTasksLocal = new TaskReportSummaryForm ();
            // Local and total start equal, and each child's total is added. Example: a task with 2
            // sessions and 1 h whose child has 3 sessions and 30 min, plus a grandchild with 1
            // session and 10 min, gives local 2 and 1 h, total 6 and 1 h 40 min.
            formTasksLocal.mnSessionsTotal = formTasksLocal.mnSessionsLocal = summaryDb.mnSessions;
		    formTasksLocal.tsTimeTotal = formTasksLocal.tsTimeLocal = summaryDb.taskDuration;
            if ( summaryDb.directChildren != null ) {
			    foreach ( int id in summaryDb.directChildren ) {
                    TaskReportSummaryForm subSummary = this.GetSummaryForm(id);
				    // Children with no work and no subtasks return null and add nothing.
				    if ( subSummary != null ) {
					    formTasksLocal.mnSessionsTotal += subSummary.mnSessionsTotal;
					    formTasksLocal.tsTimeTotal += subSummary.tsTimeTotal;
				    }
			    }
            }
		    return formTasksLocal;
        }
		/// <summary>
		/// A null row clears every box. The row with TSK_ID -1 is shown as the "[All Projects]"
		/// node with empty project and task details. Any other row fills the project and task
		/// boxes, and both rows get statistics from GetSummaryForm.
		/// </summary>
		private void DisplayTaskInformation ( MapleDataSet.T_TASKSRow dataRow ) {
            if (dataRow != null) {
                if ( dataRow.TSK_ID == -1) {
                    // [All projects]
                    this.tbProjectName.Text = "[All Projects]";
                    this.tbProjectDescription.Text = "This virtual project allows you to sum up all tasks";
                    this.tbProjectCreated.Text = string.Empty;
                    this.tbTaskName.Text = string.Empty;
                    this.tbTaskDescription.Text = string.Empty;
                    this.tbTaskCreated.Text = string.Empty;
                }
                else {
                    // The project name comes from the task row, but the description and creation
                    // time are read from the project row fetched by TSK_PRJ_ID.
                    MapleDataSet.T_PROJECTSRow projectRow = MapleApp.TheApp.DB.GetOneProject(dataRow.TSK_PRJ_ID);
                    // fill in info
                    this.tbProjectName.Text = dataRow.PRJ_NAME;
                    this.tbProjectDescription.Text = projectRow.IsPRJ_DESCRIPTIONNull() ? string.Empty : projectRow.PRJ_DESCRIPTION;
                    this.tbProjectCreated.Text = projectRow.PRJ_CREATED.ToString();
                    this.tbTaskName.Text = dataRow.TSK_NAME_VIRT;
                    this.tbTaskDescription.Text = dataRow.IsTSK_DESCRIPTIONNull() ? string.Empty : dataRow.TSK_DESCRIPTION;
                    this.tbTaskCreated.Text = dataRow.TSK_CREATED.ToString();
                }
                // The summary is also requested for the -1 node, so the "[All Projects]" totals
                // come from the same recursive path.
                TaskReportSummaryForm summary = this.GetSummaryForm(dataRow.TSK_ID);
                // The local and total columns are judged separately: a parent with no sessions of
                // its own shows "< no work >" for itself but can still show totals from its
                // subtasks.
                if ( summary != null && summary.mnSessionsLocal > 0) {
                    this.tbSessionsThis.Text = summary.mnSessionsLocal.ToString();
                    this.tbTotalTimeThis.Text = Tools.TimeSpanToString ( summary.tsTimeLocal, Tools.eTimeFormatStyle.ExactTime );
                }
                else {
                    this.tbSessionsThis.Text = "< no work >";
                    this.tbTotalTimeThis.Text = "< no work >";
                }
                if ( summary != null && summary.mnSessionsTotal > 0) {
                    this.tbSessionsGlobal.Text = summary.mnSessionsTotal.ToString();
                    this.tbTotalTimeGlobal.Text = Tools.TimeSpanToString ( summary.tsTimeTotal, Tools.eTimeFormatStyle.ExactTime );
                }
                else {
                    this.tbSessionsGlobal.Text = "< no work >";
                    this.tbTotalTimeGlobal.Text = "< no work >";
                }
            }
            else {
                // No project and task information
                this.tbProjectName.Text = string.Empty;
                this.tbProjectCreated.Text = string.Empty;
                this.tbProjectDescription.Text = string.Empty;
                this.tbTaskName.Text = string.Empty;
                this.tbTaskCreated.Text = string.Empty;
                this.tbTaskDescription.Text = string.Empty;
                this.tbSessionsThis.Text = string.Empty;
                this.tbSessionsGlobal.Text = string.Empty;
                this.tbTotalTimeThis.Text = string.Empty;
                this.tbTotalTimeGlobal.Text = string.Empty;
            }
		}
        #endregion
        #region DataBase Callbacks
        /// <summary>
        /// Recomputes the statistics for the current selection whenever the database reports
        /// changed activities, so the open window follows edits made elsewhere.
        /// </summary>
        private void DB_ActivitiesChanged(){
            // recompute information
            this.DisplayTaskInformation ( this.mTreeManagerRep.TaskSelected );
        }
        #endregion

        /// <summary>
        /// Any change to either picker recomputes the statistics with the new range bounds from
        /// GetSummaryForm.
        /// </summary>
        private void dtRangeFrom_ValueChanged(object sender, System.EventArgs e) {
            this.DisplayTaskInformation ( this.mTreeManagerRep.TaskSelected );
        }
        private void dtRangeTo_ValueChanged(object sender, System.EventArgs e) {
            this.DisplayTaskInformation ( this.mTreeManagerRep.TaskSelected );
        }
    }
}
