/*
 * Keeps at most one projects window inside the main MDI window and hands its menus, context menu
 * and double clicks to a ProjectListManager that fills and edits the list view. The static Create
 * builds the form and loads the data, and only after that attaches the window to the MDI parent
 * and shows it; a second call just raises the window already open. Dispose clears the static
 * reference so the next Create builds a fresh window, and CloseWnd reaches the open instance
 * through that same reference.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Maple
{
	/// <summary>
	/// MDI child that lists the projects with description, created and archival, and creates and
	/// changes them.
	/// </summary>
	public class FrmProjects : System.Windows.Forms.Form
	{
		/// <summary>
		/// The open instance or null; set by Create and cleared again in Dispose.
		/// </summary>
		static FrmProjects gSingleton = null;

		private System.Windows.Forms.ListView lvProjects;
		private System.Windows.Forms.ColumnHeader colProjectName;
		private System.Windows.Forms.ColumnHeader colDescription;
		private System.Windows.Forms.ColumnHeader colCreated;
		private System.Windows.Forms.ColumnHeader colArchival;
		private System.Windows.Forms.MainMenu windowMenu;
		private System.Windows.Forms.MenuItem menuTopProjects;
		private System.Windows.Forms.MenuItem menuItemCreateProject;
		private System.Windows.Forms.MenuItem menuItemChangeProject;
		private System.Windows.Forms.MenuItem menuItemSep01;
		private System.Windows.Forms.MenuItem menuItemArchival;
		private System.Windows.Forms.ContextMenu ctxProjects;
		private System.Windows.Forms.MenuItem menuItemChangeProjectCtx;
		private System.Windows.Forms.MenuItem menuItemArchivalCtx;
		private ProjectListManager mProjectManager;

		private System.ComponentModel.Container components = null;

		public FrmProjects()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Built after InitializeComponent because it needs the list view created there; every
			// handler below relies on it being set.
			mProjectManager = new ProjectListManager(this, lvProjects, ProjectListManagerMode.ProjectView);

			// Add the same menu items to the context menu
			ctxProjects.MenuItems.Add(menuItemCreateProject.CloneMenu());
			// CloneMenu copies the item with its Click handler, but each clone keeps its own
			// Checked and Enabled state, so these two clones are kept for the context popup
			// handler to refresh.
			ctxProjects.MenuItems.Add(menuItemChangeProjectCtx = menuItemChangeProject.CloneMenu());
			ctxProjects.MenuItems.Add(menuItemSep01.CloneMenu());
			ctxProjects.MenuItems.Add(menuItemArchivalCtx = menuItemArchival.CloneMenu());
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				// Cleared first, so a disposed window is never handed back by a later Create or
				// CloseWnd.
				gSingleton = null;
				mProjectManager.Dispose();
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
				gSingleton = new FrmProjects();
				gSingleton.mProjectManager.LoadData();
			}
			catch (Exception)
			{
				// Dispose also resets gSingleton, so a failed load leaves no stale instance, and
				// the exception still reaches the caller.
				if (gSingleton != null)
					gSingleton.Dispose();
				throw;
			}

			// Reached only after a successful load, so a window is never shown half filled.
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
			this.lvProjects = new System.Windows.Forms.ListView();
			this.colProjectName = new System.Windows.Forms.ColumnHeader();
			this.colDescription = new System.Windows.Forms.ColumnHeader();
			this.colCreated = new System.Windows.Forms.ColumnHeader();
			this.colArchival = new System.Windows.Forms.ColumnHeader();
			this.ctxProjects = new System.Windows.Forms.ContextMenu();
			this.windowMenu = new System.Windows.Forms.MainMenu();
			this.menuTopProjects = new System.Windows.Forms.MenuItem();
			this.menuItemCreateProject = new System.Windows.Forms.MenuItem();
			this.menuItemChangeProject = new System.Windows.Forms.MenuItem();
			this.menuItemSep01 = new System.Windows.Forms.MenuItem();
			this.menuItemArchival = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// lvProjects
			// 
			this.lvProjects.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						 this.colProjectName,
																						 this.colDescription,
																						 this.colCreated,
																						 this.colArchival});
			this.lvProjects.ContextMenu = this.ctxProjects;
			this.lvProjects.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvProjects.FullRowSelect = true;
			this.lvProjects.HideSelection = false;
			this.lvProjects.MultiSelect = false;
			this.lvProjects.Name = "lvProjects";
			this.lvProjects.TabIndex = 0;
			this.lvProjects.View = System.Windows.Forms.View.Details;
			this.lvProjects.DoubleClick += new System.EventHandler(this.lvProjects_DoubleClick);
			// 
			// colProjectName
			// 
			this.colProjectName.Text = "Project";
			this.colProjectName.Width = 160;
			// 
			// colDescription
			// 
			this.colDescription.Text = "Description";
			this.colDescription.Width = 240;
			// 
			// colCreated
			// 
			this.colCreated.Text = "Created";
			this.colCreated.Width = 130;
			// 
			// colArchival
			// 
			this.colArchival.Text = "Archival";
			this.colArchival.Width = 60;
			// 
			// ctxProjects
			// 
			this.ctxProjects.Popup += new System.EventHandler(this.menuCtxProjects_Popup);
			// 
			// windowMenu
			// 
			this.windowMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuTopProjects});
			// 
			// menuTopProjects
			// 
			this.menuTopProjects.Index = 0;
			this.menuTopProjects.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.menuItemCreateProject,
																							this.menuItemChangeProject,
																							this.menuItemSep01,
																							this.menuItemArchival});
			this.menuTopProjects.MergeOrder = 170;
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
			// menuItemArchival
			// 
			this.menuItemArchival.Index = 3;
			this.menuItemArchival.Text = "&Archival projects";
			this.menuItemArchival.Click += new System.EventHandler(this.menuItemArchival_Click);
			// 
			// FrmProjects
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 320);
			this.Controls.Add(this.lvProjects);
			this.Menu = this.windowMenu;
			this.Name = "FrmProjects";
			this.ShowInTaskbar = false;
			this.Text = "Projects";
			this.ResumeLayout(false);

		}
		#endregion

		#region Event handlers
		private void menuTopProjects_Popup(object sender, System.EventArgs e)
		{
			// Refreshed on each opening, as the selection and the archival flag change between
			// openings.
			menuItemArchival.Checked = mProjectManager.ViewArchivals;
			menuItemChangeProject.Enabled = mProjectManager.IsProjectSelected;
		}

		private void menuCtxProjects_Popup(object sender, System.EventArgs e)
		{
			menuItemArchivalCtx.Checked = mProjectManager.ViewArchivals;
			menuItemChangeProjectCtx.Enabled = mProjectManager.IsProjectSelected;
		}

		private void menuItemCreateProject_Click(object sender, System.EventArgs e)
		{
			mProjectManager.AddProject();
		}

		private void menuItemChangeProject_Click(object sender, System.EventArgs e)
		{
			mProjectManager.EditProject();
		}

		private void lvProjects_DoubleClick(object sender, System.EventArgs e)
		{
			mProjectManager.EditProject();
		}

		private void menuItemArchival_Click(object sender, System.EventArgs e)
		{
			// Flips the filter first and reloads after, so archived projects appear or disappear
			// at once.
			mProjectManager.FlipArchivals();
			mProjectManager.LoadData();
		}
		#endregion
	}
}
