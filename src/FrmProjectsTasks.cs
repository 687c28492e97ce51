/*
 * An MDI child window that lists projects on the left and shows the chosen project's tasks in a
 * tree on the right, with menus to create and change projects, tasks and activities. Create keeps
 * at most one such window open through the static gSingleton, and Dispose clears that field again.
 * The constructor hands the list and the tree to ProjectListManager and TaskTreeManager, which
 * hold the per-item logic; the form's handlers only pass selection changes and menu clicks on to
 * them. LoadData fills the project list from the database, and each menu's Popup handler sets its
 * items' enabled and checked states from the managers' current selection.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace Maple
{
public class FrmProjectsTasks : System.Windows.Forms.Form
{
    /// <summary>
    /// The window that Create last built and showed, or null when none is open; Create brings it to
    /// the front instead of building another.
    /// </summary>
    static FrmProjectsTasks gSingleton = null;

    private System.Windows.Forms.Splitter vertSplitter;
    private System.Windows.Forms.ListView lvProjects;
    private System.Windows.Forms.TreeView tvTasks;
    private System.Windows.Forms.ColumnHeader colProjectName;
    private System.Windows.Forms.MenuItem menuTopProjects;
    private System.Windows.Forms.MainMenu windowMenu;
    private System.Windows.Forms.ContextMenu ctxProjects;
    private System.Windows.Forms.ContextMenu ctxTasks;
    /// <summary>
    /// The two managers own what the list and tree contain, and Dispose disposes them together with
    /// the form.
    /// </summary>
    private ProjectListManager mProjectManager;
    private TaskTreeManager mTaskManager;
    private System.Windows.Forms.MenuItem menuItemSep02;
    private System.Windows.Forms.MenuItem menuItemCreateProject;
    private System.Windows.Forms.MenuItem menuItemChangeProject;
    private System.Windows.Forms.MenuItem menuItemSep01;
    private System.Windows.Forms.MenuItem menuItemArchival;
    private System.Windows.Forms.MenuItem menuItemCreateTask;
    private System.Windows.Forms.MenuItem menuItemChangeTask;
    private System.Windows.Forms.MenuItem menuItemStartTask;
    private System.Windows.Forms.MenuItem menuItemSep03;
    private MenuItem menuItemCreateProjectCtx;
    private MenuItem menuItemChangeProjectCtx;
    private MenuItem menuItemArchivalCtx;
    private MenuItem menuItemCreateTaskCtx;
    private MenuItem menuTopActivities;
    private MenuItem menuItemCreateActivity;
    private MenuItem menuItemChangeActivity;
    private MenuItem menuItemDeleteActivity;
    private MenuItem menuItemChangeTaskCtx;
    private MenuItem menuItemStartTaskCtx;
    private MenuItem menuItemSepActivityCtx;
    private MenuItem menuItemSep02ActivityCtx;
    private MenuItem menuItemCreateActivityCtx;

    private System.ComponentModel.Container components = null;

    public FrmProjectsTasks()
    {
        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();

        // The managers must be built after InitializeComponent, because they take the list and
        // tree controls that it creates.
        mProjectManager = new ProjectListManager(this, lvProjects, ProjectListManagerMode.ProjectTaskView);
        mTaskManager = new TaskTreeManager(this, tvTasks);

        // Add the same menu items to the context menu at the toplevel
        ctxProjects.MenuItems.Add(menuItemCreateProjectCtx = menuItemCreateProject.CloneMenu());
        // Each clone is a separate MenuItem with its own Enabled and Checked state, which is why
        // the context Popup handlers set the Ctx fields rather than the main-menu items; clones
        // carry the Click handlers, so both menus run the same code.
        ctxProjects.MenuItems.Add(menuItemChangeProjectCtx = menuItemChangeProject.CloneMenu());
        ctxProjects.MenuItems.Add(menuItemSep02.CloneMenu());
        ctxProjects.MenuItems.Add(menuItemArchivalCtx = menuItemArchival.CloneMenu());
        ctxTasks.MenuItems.Add(menuItemCreateTaskCtx = menuItemCreateTask.CloneMenu());
        ctxTasks.MenuItems.Add(menuItemChangeTaskCtx = menuItemChangeTask.CloneMenu());
        // The task context menu reuses clones of the main menu's separators, kept in the two
        // ActivityCtx separator fields.
        ctxTasks.MenuItems.Add(menuItemSep02ActivityCtx = menuItemSep03.CloneMenu());
        ctxTasks.MenuItems.Add(menuItemStartTaskCtx = menuItemStartTask.CloneMenu());
        ctxTasks.MenuItems.Add(menuItemSepActivityCtx = menuItemSep02.CloneMenu());
        ctxTasks.MenuItems.Add(menuItemCreateActivityCtx = menuItemCreateActivity.CloneMenu());
    }


    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
        if (disposing)
        {
            // Clearing the singleton here lets Create open a new window after this one closes by
            // any route, not only through CloseWnd.
            gSingleton = null;

            // The managers are disposed before base.Dispose tears down the controls they were
            // given.
            mProjectManager.Dispose();
            mTaskManager.Dispose();
            if( components != null)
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
            // Dispose also sets gSingleton to null, so a later Create builds a fresh window.
            gSingleton.Dispose();
            gSingleton = null;
        }
    }

    #region Private functions for DB Marshalling
    /// <summary>
    /// Rebuilds the project list under the current archival setting, then lets both managers fetch
    /// their own data.
    /// </summary>
    private void LoadData()
    {
        DataBase db = MapleApp.TheApp.DB;

        // clear the project list
        lvProjects.Items.Clear();

        // populate the project list
        foreach ( DataRowView rowview in db.GetViewProjects( mProjectManager.ViewArchivals ))
        {
            // The cast relies on every row of the project view being a T_PROJECTSRow.
            MapleDataSet.T_PROJECTSRow r = (MapleDataSet.T_PROJECTSRow)rowview.Row;
            mProjectManager.AddProject( r );
        }

        // Selecting the first project gives the task tree something to show; with no projects,
        // nothing is selected.
        if (lvProjects.Items.Count > 0)
            lvProjects.Items[0].Selected = true;

        // Tell the project and task view managers to also fetch data
        mProjectManager.LoadData();
        mTaskManager.LoadData();

    }
    #endregion

    #region Static Reporting API
    /// <summary>
    /// Creates an instance of this form and displays it
    /// </summary>
    public static void Create( Form mdi )
    {
        // A second call only raises the existing window and ignores the mdi argument.
        if (gSingleton != null)
        {
            gSingleton.BringToFront();
            return;
        }

        // If building or loading fails, the half-built form is disposed, which clears gSingleton,
        // and the exception is rethrown, so no broken window stays registered.
        try
        {
            gSingleton = new FrmProjectsTasks();
            gSingleton.LoadData();
        }
        catch (Exception)
        {
            if(gSingleton != null )
                gSingleton.Dispose();
            throw;
        }

        // The form is parented and shown only after LoadData has succeeded.
        gSingleton.MdiParent = mdi;
        gSingleton.Show();
    }
    #endregion

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.vertSplitter = new System.Windows.Forms.Splitter();
        this.lvProjects = new System.Windows.Forms.ListView();
        this.colProjectName = new System.Windows.Forms.ColumnHeader();
        this.ctxProjects = new System.Windows.Forms.ContextMenu();
        this.tvTasks = new System.Windows.Forms.TreeView();
        this.ctxTasks = new System.Windows.Forms.ContextMenu();
        this.windowMenu = new System.Windows.Forms.MainMenu();
        this.menuTopProjects = new System.Windows.Forms.MenuItem();
        this.menuItemCreateProject = new System.Windows.Forms.MenuItem();
        this.menuItemChangeProject = new System.Windows.Forms.MenuItem();
        this.menuItemSep01 = new System.Windows.Forms.MenuItem();
        this.menuItemCreateTask = new System.Windows.Forms.MenuItem();
        this.menuItemChangeTask = new System.Windows.Forms.MenuItem();
        this.menuItemSep03 = new System.Windows.Forms.MenuItem();
        this.menuItemStartTask = new System.Windows.Forms.MenuItem();
        this.menuItemSep02 = new System.Windows.Forms.MenuItem();
        this.menuItemArchival = new System.Windows.Forms.MenuItem();
        this.menuTopActivities = new System.Windows.Forms.MenuItem();
        this.menuItemCreateActivity = new System.Windows.Forms.MenuItem();
        this.menuItemChangeActivity = new System.Windows.Forms.MenuItem();
        this.menuItemDeleteActivity = new System.Windows.Forms.MenuItem();
        this.SuspendLayout();
        // 
        // vertSplitter
        // 
        this.vertSplitter.BackColor = System.Drawing.SystemColors.Control;
        this.vertSplitter.Location = new System.Drawing.Point(121, 0);
        this.vertSplitter.Name = "vertSplitter";
        this.vertSplitter.Size = new System.Drawing.Size(4, 390);
        this.vertSplitter.TabIndex = 2;
        this.vertSplitter.TabStop = false;
        // 
        // lvProjects
        // 
        this.lvProjects.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colProjectName});
        this.lvProjects.ContextMenu = this.ctxProjects;
        this.lvProjects.Dock = System.Windows.Forms.DockStyle.Left;
        this.lvProjects.FullRowSelect = true;
        this.lvProjects.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
        this.lvProjects.HideSelection = false;
        this.lvProjects.Location = new System.Drawing.Point(0, 0);
        this.lvProjects.MultiSelect = false;
        this.lvProjects.Name = "lvProjects";
        this.lvProjects.Size = new System.Drawing.Size(121, 390);
        this.lvProjects.TabIndex = 1;
        this.lvProjects.View = System.Windows.Forms.View.Details;
        this.lvProjects.Resize += new System.EventHandler(this.lvProjects_Resize);
        this.lvProjects.DoubleClick += new System.EventHandler(this.lvProjects_DoubleClick);
        this.lvProjects.SelectedIndexChanged += new System.EventHandler(this.lvProjects_SelectedIndexChanged);
        // 
        // colProjectName
        // 
        this.colProjectName.Text = "Project";
        this.colProjectName.Width = 96;
        // 
        // ctxProjects
        // 
        this.ctxProjects.Popup += new System.EventHandler(this.menuCtxProjects_Popup);
        // 
        // tvTasks
        // 
        this.tvTasks.ContextMenu = this.ctxTasks;
        this.tvTasks.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tvTasks.HideSelection = false;
        this.tvTasks.ImageIndex = -1;
        this.tvTasks.Location = new System.Drawing.Point(125, 0);
        this.tvTasks.Name = "tvTasks";
        this.tvTasks.SelectedImageIndex = -1;
        this.tvTasks.Size = new System.Drawing.Size(443, 390);
        this.tvTasks.TabIndex = 3;
        this.tvTasks.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvTasks_MouseDown);
        // 
        // ctxTasks
        // 
        this.ctxTasks.Popup += new System.EventHandler(this.menuCtxTasks_Popup);
        // 
        // windowMenu
        // 
        this.windowMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuTopProjects,
            this.menuTopActivities});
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
            this.menuItemSep03,
            this.menuItemStartTask,
            this.menuItemSep02,
            this.menuItemArchival});
        this.menuTopProjects.MergeOrder = 170;
        this.menuTopProjects.Text = "&Projects";
        this.menuTopProjects.Popup += new System.EventHandler(this.menuTopProjects_Popup);
        // 
        // menuItemCreateProject
        // 
        this.menuItemCreateProject.Index = 0;
        this.menuItemCreateProject.MergeOrder = 100;
        this.menuItemCreateProject.Text = "C&reate project";
        this.menuItemCreateProject.Click += new System.EventHandler(this.menuItemCreateProject_Click);
        // 
        // menuItemChangeProject
        // 
        this.menuItemChangeProject.Index = 1;
        this.menuItemChangeProject.MergeOrder = 200;
        this.menuItemChangeProject.Text = "&Change project";
        this.menuItemChangeProject.Click += new System.EventHandler(this.menuItemChangeProject_Click);
        // 
        // menuItemSep01
        // 
        this.menuItemSep01.Index = 2;
        this.menuItemSep01.MergeOrder = 300;
        this.menuItemSep01.Text = "-";
        // 
        // menuItemCreateTask
        // 
        this.menuItemCreateTask.Index = 3;
        this.menuItemCreateTask.MergeOrder = 400;
        this.menuItemCreateTask.Text = "Create Tas&k";
        this.menuItemCreateTask.Click += new System.EventHandler(this.menuItemCreateTask_Click);
        // 
        // menuItemChangeTask
        // 
        this.menuItemChangeTask.Index = 4;
        this.menuItemChangeTask.MergeOrder = 500;
        this.menuItemChangeTask.Text = "Change &Task";
        this.menuItemChangeTask.Click += new System.EventHandler(this.menuItemChangeTask_Click);
        // 
        // menuItemSep03
        // 
        this.menuItemSep03.Index = 5;
        this.menuItemSep03.MergeOrder = 690;
        this.menuItemSep03.Text = "-";
        // 
        // menuItemStartTask
        // 
        this.menuItemStartTask.Index = 6;
        this.menuItemStartTask.MergeOrder = 700;
        this.menuItemStartTask.Text = "&Start Task";
        this.menuItemStartTask.Click += new System.EventHandler(this.menuItemStartTask_Click);
        // 
        // menuItemSep02
        // 
        this.menuItemSep02.Index = 7;
        this.menuItemSep02.MergeOrder = 810;
        this.menuItemSep02.Text = "-";
        // 
        // menuItemArchival
        // 
        this.menuItemArchival.Index = 8;
        this.menuItemArchival.MergeOrder = 1000;
        this.menuItemArchival.Text = "&Archival projects";
        this.menuItemArchival.Click += new System.EventHandler(this.menuItemArchival_Click);
        // 
        // menuTopActivities
        // 
        this.menuTopActivities.Index = 1;
        this.menuTopActivities.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCreateActivity,
            this.menuItemChangeActivity,
            this.menuItemDeleteActivity});
        this.menuTopActivities.MergeOrder = 180;
        this.menuTopActivities.Text = "Activities";
        this.menuTopActivities.Popup += new System.EventHandler(this.menuTopActivities_Popup);
        // 
        // menuItemCreateActivity
        // 
        this.menuItemCreateActivity.Index = 0;
        this.menuItemCreateActivity.Text = "&Create Activity";
        this.menuItemCreateActivity.Click += new System.EventHandler(this.menuItemCreateActivity_Click);
        // 
        // menuItemChangeActivity
        // 
        this.menuItemChangeActivity.Index = 1;
        this.menuItemChangeActivity.Text = "C&hange Activity";
        // 
        // menuItemDeleteActivity
        // 
        this.menuItemDeleteActivity.Index = 2;
        this.menuItemDeleteActivity.Text = "&Delete Activity";
        // 
        // FrmProjectsTasks
        // 
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.BackColor = System.Drawing.SystemColors.Window;
        this.ClientSize = new System.Drawing.Size(568, 390);
        this.Controls.Add(this.tvTasks);
        this.Controls.Add(this.vertSplitter);
        this.Controls.Add(this.lvProjects);
        this.Menu = this.windowMenu;
        this.MinimizeBox = false;
        this.Name = "FrmProjectsTasks";
        this.ShowInTaskbar = false;
        this.Text = "Projects and Tasks";
        this.ResumeLayout(false);

    }
    #endregion

    #region Event handlers
    private void lvProjects_Resize(object sender, System.EventArgs e)
    {
        /// This is needed to resolve an issue where the column widtch is determined when the control
        /// is created but before the control gets the right location.  Resetting the column size
        /// causes the left column to be right width if we artificially jog the size first.
        colProjectName.Width = lvProjects.ClientSize.Width - 1;
        colProjectName.Width = lvProjects.ClientSize.Width;
    }

    private void menuCtxProjects_Popup(object sender, System.EventArgs e)
    {
        // The context entries are clones, so their check mark and enabled state are set here apart
        // from the main menu.
        menuItemArchivalCtx.Checked = mProjectManager.ViewArchivals;
        menuItemChangeProjectCtx.Enabled = mProjectManager.IsProjectSelected;
    }

    private void menuCtxTasks_Popup(object sender, System.EventArgs e)
    {
        // All four task entries hang on the same condition, a selected node in the tree.
        menuItemChangeTaskCtx.Enabled = menuItemCreateTaskCtx.Enabled = menuItemCreateActivityCtx.Enabled = menuItemStartTaskCtx.Enabled = ( mTaskManager.SelectedTaskItem != null );
    }

    private void menuItemArchival_Click(object sender, System.EventArgs e)
    {
        // FlipArchivals changes which projects GetViewProjects returns, so the list has to be
        // reloaded right after it.
        mProjectManager.FlipArchivals();
        LoadData();
    }

    private void lvProjects_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        // Keeps the task tree in step with the project chosen in the list.
        mTaskManager.PopulateTasks(mProjectManager.SelectedProjectRow,false);
    }

    private void lvProjects_DoubleClick(object sender, System.EventArgs e)
    {
        mProjectManager.EditProject();
    }

    private void menuItemChangeProject_Click(object sender, System.EventArgs e)
    {
        mProjectManager.EditProject();
    }

    private void menuItemCreateProject_Click(object sender, System.EventArgs e)
    {
        mProjectManager.AddProject();
    }

    private void menuItemChangeTask_Click(object sender, System.EventArgs e)
    {
        mTaskManager.EditTask();
    }

    private void menuItemCreateTask_Click(object sender, System.EventArgs e)
    {
        mTaskManager.AddTask();
    }

    private void menuTopProjects_Popup(object sender, System.EventArgs e)
    {
        // Unlike the context menu, the main Projects menu sets its task entries here too, each
        // from the tree selection.
        menuItemArchival.Checked = mProjectManager.ViewArchivals;
        menuItemChangeProject.Enabled = mProjectManager.IsProjectSelected;
        menuItemChangeTask.Enabled = mTaskManager.SelectedTaskItem != null;
        menuItemCreateTask.Enabled = mTaskManager.SelectedTaskItem != null;
        menuItemStartTask.Enabled = mTaskManager.SelectedTaskItem != null;
    }

    private void menuTopActivities_Popup(object sender, System.EventArgs e)
    {
        // These two entries are always shown disabled; only Create Activity follows the task
        // selection.
        menuItemChangeActivity.Enabled = false;
        menuItemDeleteActivity.Enabled = false;
        menuItemCreateActivity.Enabled = mTaskManager.SelectedTaskItem != null;
    }

    private void menuItemCreateActivity_Click(object sender, System.EventArgs e)
    {
        this.CreateActivity();
    }
    #endregion

    #region Private members
    private void CreateActivity()
    {
        // Opens the activity dialog for the selected task's row, with this form passed as its
        // owner.
        FrmCreateChangeActivity.Create(this,mTaskManager.SelectedTaskRow);
    }
    #endregion

    private void tvTasks_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Right)
        {
            // A right click goes to the manager with its coordinates before ctxTasks opens, so the
            // manager can act on the node under the pointer before the Popup handler reads
            // SelectedTaskItem.
            mTaskManager.OnMouseDown( e.X, e.Y );
        }
    }

    private void menuItemStartTask_Click(object sender, System.EventArgs e)
    {
        // The context menu enables the entry only when a task is selected; the merged menu under
        // Mono does not, so nothing is started without one.
        if (mTaskManager.SelectedTaskRow != null)
            MapleApp.TheApp.DB.StartNewTaskQuick( mTaskManager.SelectedTaskRow.TSK_ID );
    }

}
}
