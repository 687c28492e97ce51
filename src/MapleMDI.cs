/*
 * Main MDI window of the MapleXP application: it builds the menu, toolbar and status bar, and
 * sends each command to a child form's Create method, an MDI layout, a dialog or a database
 * action. Database state reaches the UI through the StatusChanged event, which the constructor
 * subscribes to and Dispose unsubscribes from; the handler enables or disables the
 * database-dependent commands and shows the file name. Opening, creating or closing a database
 * first closes every child window and the current database. A new database is made by copying a
 * resource embedded in the assembly to the chosen path.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace Maple
{
	/// <summary>
	/// Summary description for MapleMDI.
	/// </summary>
	public class MapleMDI : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu appMenu;
		private System.Windows.Forms.MenuItem menuTopFile;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.MenuItem menuTopMaple;
		private System.Windows.Forms.MenuItem menuTopHelp;
		private System.Windows.Forms.MenuItem menuTopWindow;
		private System.Windows.Forms.MenuItem menuItemAbout;
		private System.Windows.Forms.MenuItem menuItemCascade;
		private System.Windows.Forms.MenuItem menuItemTileHorz;
		private System.Windows.Forms.MenuItem menuItemTileVert;
		private System.Windows.Forms.MenuItem menuItemArrangeIcons;
		private System.Windows.Forms.MenuItem menuTopView;
		private System.Windows.Forms.MenuItem menuItemToolbar;
		private System.Windows.Forms.MenuItem menuItemStatusbar;
		private System.Windows.Forms.StatusBar appStatusBar;
		private System.Windows.Forms.ToolBar appToolbar;
		private System.Windows.Forms.MenuItem menuItemProjects;
		private System.Windows.Forms.MenuItem menuItemProjectsTasks;
		private System.Windows.Forms.ToolBarButton tbbAbout;
		private System.Windows.Forms.ImageList toolbarImages;
		private System.Windows.Forms.ToolBarButton tbbProjects;
		private System.Windows.Forms.ToolBarButton tbbProjectsTasks;
		private System.Windows.Forms.ToolBarButton tbbSep01;
		private System.Windows.Forms.MenuItem menuItemJobPad;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.ToolBarButton tbbTaskPad;
		private System.Windows.Forms.ToolBarButton tbbSep02;
		private System.Windows.Forms.MenuItem menuItemActivityRecord;
		private System.Windows.Forms.MenuItem menuItemSep04;
		private System.Windows.Forms.ToolBarButton tbbSep03;
		private System.Windows.Forms.ToolBarButton tbbActivityRecords;
		private System.Windows.Forms.MenuItem menuItemReports;
		private System.Windows.Forms.ToolBarButton tbbStatistics;
		private System.Windows.Forms.MenuItem mnFileNewDb;
		private System.Windows.Forms.MenuItem mnFileOpenDb;
		private System.Windows.Forms.MenuItem mnFileCloseDb;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.StatusBarPanel panelDatabase;
		private System.Windows.Forms.StatusBarPanel panelFill;
		private System.Windows.Forms.StatusBarPanel panelTrailer;
		private System.Windows.Forms.MenuItem menuTopEdit;
		private System.Windows.Forms.MenuItem menuItemSettings;
		private System.ComponentModel.IContainer components;
		public MapleMDI()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The handler stays attached for the life of the form. Dispose removes it so the
			// long-lived application object does not keep calling into a disposed form.
			MapleApp.TheApp.DB.StatusChanged += 
				new DatabaseStatusChanged(DB_StatusChanged);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// A new delegate built from the same instance and method compares equal to the one
				// added, so this removes the original subscription.
				MapleApp.TheApp.DB.StatusChanged -= 
					new DatabaseStatusChanged(DB_StatusChanged);
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MapleMDI));
			this.appMenu = new System.Windows.Forms.MainMenu();
			this.menuTopFile = new System.Windows.Forms.MenuItem();
			this.mnFileNewDb = new System.Windows.Forms.MenuItem();
			this.mnFileOpenDb = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mnFileCloseDb = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.menuTopEdit = new System.Windows.Forms.MenuItem();
			this.menuItemSettings = new System.Windows.Forms.MenuItem();
			this.menuTopView = new System.Windows.Forms.MenuItem();
			this.menuItemToolbar = new System.Windows.Forms.MenuItem();
			this.menuItemStatusbar = new System.Windows.Forms.MenuItem();
			this.menuTopMaple = new System.Windows.Forms.MenuItem();
			this.menuItemJobPad = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemProjects = new System.Windows.Forms.MenuItem();
			this.menuItemProjectsTasks = new System.Windows.Forms.MenuItem();
			this.menuItemSep04 = new System.Windows.Forms.MenuItem();
			this.menuItemActivityRecord = new System.Windows.Forms.MenuItem();
			this.menuItemReports = new System.Windows.Forms.MenuItem();
			this.menuTopWindow = new System.Windows.Forms.MenuItem();
			this.menuItemCascade = new System.Windows.Forms.MenuItem();
			this.menuItemTileHorz = new System.Windows.Forms.MenuItem();
			this.menuItemTileVert = new System.Windows.Forms.MenuItem();
			this.menuItemArrangeIcons = new System.Windows.Forms.MenuItem();
			this.menuTopHelp = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.appStatusBar = new System.Windows.Forms.StatusBar();
			this.panelFill = new System.Windows.Forms.StatusBarPanel();
			this.panelDatabase = new System.Windows.Forms.StatusBarPanel();
			this.panelTrailer = new System.Windows.Forms.StatusBarPanel();
			this.appToolbar = new System.Windows.Forms.ToolBar();
			this.tbbTaskPad = new System.Windows.Forms.ToolBarButton();
			this.tbbSep02 = new System.Windows.Forms.ToolBarButton();
			this.tbbProjects = new System.Windows.Forms.ToolBarButton();
			this.tbbProjectsTasks = new System.Windows.Forms.ToolBarButton();
			this.tbbSep01 = new System.Windows.Forms.ToolBarButton();
			this.tbbActivityRecords = new System.Windows.Forms.ToolBarButton();
			this.tbbStatistics = new System.Windows.Forms.ToolBarButton();
			this.tbbSep03 = new System.Windows.Forms.ToolBarButton();
			this.tbbAbout = new System.Windows.Forms.ToolBarButton();
			this.toolbarImages = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.panelFill)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelDatabase)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelTrailer)).BeginInit();
			this.SuspendLayout();
			// 
			// appMenu
			// 
			this.appMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.menuTopFile,
																					this.menuTopEdit,
																					this.menuTopView,
																					this.menuTopMaple,
																					this.menuTopWindow,
																					this.menuTopHelp});
			// 
			// menuTopFile
			// 
			this.menuTopFile.Index = 0;
			this.menuTopFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.mnFileNewDb,
																						this.mnFileOpenDb,
																						this.menuItem2,
																						this.mnFileCloseDb,
																						this.menuItem5,
																						this.menuItemExit});
			this.menuTopFile.MergeOrder = 50;
			this.menuTopFile.Text = "&File";
			// 
			// mnFileNewDb
			// 
			this.mnFileNewDb.Index = 0;
			this.mnFileNewDb.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.mnFileNewDb.Text = "&New database ...";
			this.mnFileNewDb.Click += new System.EventHandler(this.mnFileNewDb_Click);
			// 
			// mnFileOpenDb
			// 
			this.mnFileOpenDb.Index = 1;
			this.mnFileOpenDb.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.mnFileOpenDb.Text = "&Open database ...";
			this.mnFileOpenDb.Click += new System.EventHandler(this.mnFileOpenDb_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 2;
			this.menuItem2.Text = "-";
			// 
			// mnFileCloseDb
			// 
			this.mnFileCloseDb.Index = 3;
			this.mnFileCloseDb.Shortcut = System.Windows.Forms.Shortcut.CtrlW;
			this.mnFileCloseDb.Text = "&Close database";
			this.mnFileCloseDb.Click += new System.EventHandler(this.mnFileCloseDb_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 4;
			this.menuItem5.Text = "-";
			// 
			// menuItemExit
			// 
			this.menuItemExit.Index = 5;
			this.menuItemExit.Shortcut = System.Windows.Forms.Shortcut.CtrlQ;
			this.menuItemExit.Text = "&Exit";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// menuTopEdit
			// 
			this.menuTopEdit.Index = 1;
			this.menuTopEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuItemSettings});
			this.menuTopEdit.MergeOrder = 70;
			this.menuTopEdit.Text = "&Edit";
			// 
			// menuItemSettings
			// 
			this.menuItemSettings.Index = 0;
			this.menuItemSettings.Text = "&Settings ...";
			this.menuItemSettings.Click += new System.EventHandler(this.menuItemSettings_Click);
			// 
			// menuTopView
			// 
			this.menuTopView.Index = 2;
			this.menuTopView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuItemToolbar,
																						this.menuItemStatusbar});
			this.menuTopView.MergeOrder = 100;
			this.menuTopView.Text = "&View";
			this.menuTopView.Popup += new System.EventHandler(this.menuTopView_Popup);
			// 
			// menuItemToolbar
			// 
			this.menuItemToolbar.Index = 0;
			this.menuItemToolbar.MergeOrder = 1000;
			this.menuItemToolbar.Text = "&Toolbar";
			this.menuItemToolbar.Click += new System.EventHandler(this.menuItemToolbar_Click);
			// 
			// menuItemStatusbar
			// 
			this.menuItemStatusbar.Index = 1;
			this.menuItemStatusbar.MergeOrder = 1005;
			this.menuItemStatusbar.Text = "&Statusbar";
			this.menuItemStatusbar.Click += new System.EventHandler(this.menuItemStatusbar_Click);
			// 
			// menuTopMaple
			// 
			this.menuTopMaple.Index = 3;
			this.menuTopMaple.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemJobPad,
																						 this.menuItem1,
																						 this.menuItemProjects,
																						 this.menuItemProjectsTasks,
																						 this.menuItemSep04,
																						 this.menuItemActivityRecord,
																						 this.menuItemReports});
			this.menuTopMaple.MergeOrder = 150;
			this.menuTopMaple.Text = "&MapleXP";
			this.menuTopMaple.Popup += new System.EventHandler(this.menuTopView_Popup);
			// 
			// menuItemJobPad
			// 
			this.menuItemJobPad.Index = 0;
			this.menuItemJobPad.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.menuItemJobPad.Text = "&Job Pad";
			this.menuItemJobPad.Click += new System.EventHandler(this.menuItemJobPad_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			this.menuItem1.Text = "-";
			// 
			// menuItemProjects
			// 
			this.menuItemProjects.Index = 2;
			this.menuItemProjects.MergeOrder = 100;
			this.menuItemProjects.Shortcut = System.Windows.Forms.Shortcut.F3;
			this.menuItemProjects.Text = "&Projects";
			this.menuItemProjects.Click += new System.EventHandler(this.menuItemProjects_Click);
			// 
			// menuItemProjectsTasks
			// 
			this.menuItemProjectsTasks.Index = 3;
			this.menuItemProjectsTasks.MergeOrder = 200;
			this.menuItemProjectsTasks.Shortcut = System.Windows.Forms.Shortcut.F4;
			this.menuItemProjectsTasks.Text = "Projects && &Tasks";
			this.menuItemProjectsTasks.Click += new System.EventHandler(this.menuItemProjectsTasks_Click);
			// 
			// menuItemSep04
			// 
			this.menuItemSep04.Index = 4;
			this.menuItemSep04.MergeOrder = 250;
			this.menuItemSep04.Text = "-";
			// 
			// menuItemActivityRecord
			// 
			this.menuItemActivityRecord.Index = 5;
			this.menuItemActivityRecord.MergeOrder = 300;
			this.menuItemActivityRecord.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.menuItemActivityRecord.Text = "&Activity Records";
			this.menuItemActivityRecord.Click += new System.EventHandler(this.menuItemActivityRecord_Click);
			// 
			// menuItemReports
			// 
			this.menuItemReports.Index = 6;
			this.menuItemReports.MergeOrder = 320;
			this.menuItemReports.Shortcut = System.Windows.Forms.Shortcut.F6;
			this.menuItemReports.Text = "&Statistics";
			this.menuItemReports.Click += new System.EventHandler(this.menuItemReports_Click);
			// 
			// menuTopWindow
			// 
			this.menuTopWindow.Index = 4;
			this.menuTopWindow.MdiList = true;
			this.menuTopWindow.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItemCascade,
																						  this.menuItemTileHorz,
																						  this.menuItemTileVert,
																						  this.menuItemArrangeIcons});
			this.menuTopWindow.MergeOrder = 200;
			this.menuTopWindow.Text = "&Window";
			// 
			// menuItemCascade
			// 
			this.menuItemCascade.Index = 0;
			this.menuItemCascade.MergeOrder = 1;
			this.menuItemCascade.Text = "&Cascade";
			this.menuItemCascade.Click += new System.EventHandler(this.menuItemCascade_Click);
			// 
			// menuItemTileHorz
			// 
			this.menuItemTileHorz.Index = 1;
			this.menuItemTileHorz.MergeOrder = 2;
			this.menuItemTileHorz.Text = "Tile &Horizontally";
			this.menuItemTileHorz.Click += new System.EventHandler(this.menuItemTileHorz_Click);
			// 
			// menuItemTileVert
			// 
			this.menuItemTileVert.Index = 2;
			this.menuItemTileVert.MergeOrder = 3;
			this.menuItemTileVert.Text = "Tile &Vertically";
			this.menuItemTileVert.Click += new System.EventHandler(this.menuItemTileVert_Click);
			// 
			// menuItemArrangeIcons
			// 
			this.menuItemArrangeIcons.Index = 3;
			this.menuItemArrangeIcons.MergeOrder = 4;
			this.menuItemArrangeIcons.Text = "&Arrange Icons";
			this.menuItemArrangeIcons.Click += new System.EventHandler(this.menuItemArrangeIcons_Click);
			// 
			// menuTopHelp
			// 
			this.menuTopHelp.Index = 5;
			this.menuTopHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuItemAbout});
			this.menuTopHelp.MergeOrder = 250;
			this.menuTopHelp.Text = "&Help";
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Index = 0;
			this.menuItemAbout.Text = "&About ...";
			this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// appStatusBar
			// 
			this.appStatusBar.Location = new System.Drawing.Point(0, 603);
			this.appStatusBar.Name = "appStatusBar";
			this.appStatusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																							this.panelFill,
																							this.panelDatabase,
																							this.panelTrailer});
			this.appStatusBar.ShowPanels = true;
			this.appStatusBar.Size = new System.Drawing.Size(896, 22);
			this.appStatusBar.TabIndex = 1;
			// 
			// panelFill
			// 
			this.panelFill.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.panelFill.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
			this.panelFill.Width = 740;
			// 
			// panelDatabase
			// 
			this.panelDatabase.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.panelDatabase.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.panelDatabase.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
			this.panelDatabase.MinWidth = 100;
			this.panelDatabase.Text = "< no database >";
			// 
			// panelTrailer
			// 
			this.panelTrailer.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
			this.panelTrailer.MinWidth = 40;
			this.panelTrailer.Width = 40;
			// 
			// appToolbar
			// 
			this.appToolbar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.appToolbar.AutoSize = false;
			this.appToolbar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						  this.tbbTaskPad,
																						  this.tbbSep02,
																						  this.tbbProjects,
																						  this.tbbProjectsTasks,
																						  this.tbbSep01,
																						  this.tbbActivityRecords,
																						  this.tbbStatistics,
																						  this.tbbSep03,
																						  this.tbbAbout});
			this.appToolbar.ButtonSize = new System.Drawing.Size(18, 18);
			this.appToolbar.DropDownArrows = true;
			this.appToolbar.ImageList = this.toolbarImages;
			this.appToolbar.Location = new System.Drawing.Point(0, 0);
			this.appToolbar.Name = "appToolbar";
			this.appToolbar.ShowToolTips = true;
			this.appToolbar.Size = new System.Drawing.Size(896, 26);
			this.appToolbar.TabIndex = 2;
			this.appToolbar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.appToolbar_ButtonClick);
			// 
			// tbbTaskPad
			// 
			this.tbbTaskPad.ImageIndex = 3;
			this.tbbTaskPad.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbbTaskPad.ToolTipText = "Job Pad (F2)";
			// 
			// tbbSep02
			// 
			this.tbbSep02.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbProjects
			// 
			this.tbbProjects.ImageIndex = 1;
			this.tbbProjects.ToolTipText = "Projects (F3)";
			// 
			// tbbProjectsTasks
			// 
			this.tbbProjectsTasks.ImageIndex = 2;
			this.tbbProjectsTasks.ToolTipText = "Projects & Tasks (F4)";
			// 
			// tbbSep01
			// 
			this.tbbSep01.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbActivityRecords
			// 
			this.tbbActivityRecords.ImageIndex = 4;
			this.tbbActivityRecords.ToolTipText = "Activity Records (F5)";
			// 
			// tbbStatistics
			// 
			this.tbbStatistics.ImageIndex = 5;
			this.tbbStatistics.ToolTipText = "Statistics (F6)";
			// 
			// tbbSep03
			// 
			this.tbbSep03.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbAbout
			// 
			this.tbbAbout.ImageIndex = 0;
			this.tbbAbout.ToolTipText = "About";
			// 
			// toolbarImages
			// 
			this.toolbarImages.ImageSize = new System.Drawing.Size(16, 16);
			this.toolbarImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolbarImages.ImageStream")));
			this.toolbarImages.TransparentColor = System.Drawing.Color.White;
			// 
			// MapleMDI
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(896, 625);
			this.Controls.Add(this.appToolbar);
			this.Controls.Add(this.appStatusBar);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.Menu = this.appMenu;
			this.Name = "MapleMDI";
			this.Text = "MapleXP";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MapleMDI_Closing);
			((System.ComponentModel.ISupportInitialize)(this.panelFill)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelDatabase)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelTrailer)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void menuItemAbout_Click(object sender, System.EventArgs e)
		{
			ShowAbout();
		}

		private void menuItemCascade_Click(object sender, System.EventArgs e)
		{
			this.LayoutMdi(MdiLayout.Cascade);
		}

		private void menuItemTileHorz_Click(object sender, System.EventArgs e)
		{
			this.LayoutMdi(MdiLayout.TileHorizontal);
		}

		private void menuItemTileVert_Click(object sender, System.EventArgs e)
		{
			this.LayoutMdi(MdiLayout.TileVertical);
		}

		private void menuItemArrangeIcons_Click(object sender, System.EventArgs e)
		{
			this.LayoutMdi(MdiLayout.ArrangeIcons);
		}

		private void menuTopView_Popup(object sender, System.EventArgs e)
		{
			// The toolbar and status bar items have no stored state; their check marks are read
			// from the controls' current visibility.
			this.menuItemToolbar.Checked = appToolbar.Visible;
			this.menuItemStatusbar.Checked = appStatusBar.Visible;

			// Check marks are refreshed each time the View or MapleXP menu opens, because the bars
			// and the job pad can change visibility elsewhere.
			this.menuItemJobPad.Checked = JobPad.IsVisible;
		}

		private void menuItemToolbar_Click(object sender, System.EventArgs e)
		{
			// Only the visibility is flipped here. The menu check mark catches up the next time
			// the View menu pops up.
			this.appToolbar.Visible = !this.appToolbar.Visible;
		}

		private void menuItemStatusbar_Click(object sender, System.EventArgs e)
		{
			this.appStatusBar.Visible = !this.appStatusBar.Visible;
		}

		private void menuItemProjects_Click(object sender, System.EventArgs e)
		{
			StartProjects();
		}

		private void menuItemProjectsTasks_Click(object sender, System.EventArgs e)
		{
			StartProjectsTasks();
		}

		/// <summary>
		/// Menu items and toolbar buttons share the same Start and Show methods, so both paths
		/// behave the same. Separator buttons match no branch and do nothing.
		/// </summary>
		private void appToolbar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button == this.tbbAbout) {
				ShowAbout();
			}
			else if (e.Button == this.tbbProjects) {
				StartProjects();
			}
			else if (e.Button == this.tbbProjectsTasks) {
				StartProjectsTasks();
			}
			else if (e.Button == this.tbbTaskPad) {
				// The button is passed along with the form, presumably so JobPad can set the
				// toggle button's pressed state.
				JobPad.ShowHide(this, tbbTaskPad);
			}
			else if (e.Button == this.tbbActivityRecords) {
				StartActivityRecord();
			}
			else if (e.Button == this.tbbStatistics) {
				StartStatistics();
			}
		}

		private void StartStatistics()
		{
			// An exception from creating the child form is shown in a message box instead of
			// reaching the message loop. The same pattern is used in the three Start methods
			// below.
			try {
				FrmStatistics.Create(this);
			}
			catch (Exception exc) { ReportError(exc); }
		}

		private void StartProjects()
		{
			try {
				FrmProjects.Create(this);
			}
			catch (Exception exc) { ReportError(exc); }
		}

		private void StartProjectsTasks()
		{
			try {
				FrmProjectsTasks.Create(this);
			}
			catch (Exception exc) { ReportError(exc); }
		}

		private void StartActivityRecord()
		{
			try {
				FrmActivityRec.Create(this);
			}
			catch (Exception exc) { ReportError(exc); }			
		}

		private void ShowAbout()
		{
			// The form is modal and is disposed as soon as the user closes it, so a new instance
			// is created each time.
			Form form = new About();
			form.ShowDialog();
			form.Dispose();
		}

		private void menuItemJobPad_Click(object sender, System.EventArgs e)
		{
			JobPad.ShowHide(this, tbbTaskPad);
		}

		private void menuItemActivityRecord_Click(object sender, System.EventArgs e)
		{
			StartActivityRecord();
		}

		private void menuItemReports_Click(object sender, System.EventArgs e)
		{
			StartStatistics();
		}

		/// <summary>
		/// This is static, so it can be called without a MapleMDI instance. Only the exception
		/// message is shown, under a fixed caption.
		/// </summary>
		static public void ReportError(Exception exc)
		{
			MessageBox.Show(exc.Message, "MapleXP - error");
		}

		public void ReflectDbChanged()
		{
			bool isOpen = MapleApp.TheApp.DB.IsDatabaseOpen;
			// Disabling the whole MapleXP menu turns off its F2 to F6 shortcuts along with its
			// items. The About button is the one toolbar button left enabled.
			menuTopMaple.Enabled = isOpen;
			this.mnFileCloseDb.Enabled = isOpen;
			tbbActivityRecords.Enabled = isOpen;
			tbbProjects.Enabled = isOpen;
			tbbProjectsTasks.Enabled = isOpen;
			tbbTaskPad.Enabled = isOpen;
			tbbStatistics.Enabled = isOpen;

			if (isOpen) {
				panelDatabase.Text = 
					MapleApp.TheApp.DB.FileName;
			}
			else {
				panelDatabase.Text = "< no database >";
			}
		}

		private void mnFileOpenDb_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.CheckFileExists = true;
			dialog.DefaultExt = "mdb";
			dialog.Multiselect = false;
			dialog.Filter = "MapleXP data files (*.mdb)|*.mdb";

			DialogResult dr = dialog.ShowDialog(this);
			// FileName is read before the dialog is disposed. On Cancel nothing changes and the
			// current database stays open.
			string dbpath = dialog.FileName;
			dialog.Dispose();

			if ( dr != DialogResult.OK ) return;

			// The current database is closed even if the following open fails, which leaves no
			// database open.
			CloseDatabase();
			OpenDatabase(dbpath);
		}

		private void OpenDatabase(string filePath)
		{
			try {
				MapleApp.TheApp.DB.OpenDb(filePath);
				// The path is saved as the last database used only when OpenDb returns without
				// throwing.
				MapleApp.TheApp.Settings.LastDbUsed = filePath;
			}
			catch (Exception exc) {
				// Open errors use the default caption with a "Database error:" prefix, not
				// ReportError.
				MessageBox.Show(
					"Database error: " + exc.Message);
			}
		}

		private void CloseDatabase()
		{
			// Child windows are closed before the database, so none of them is still open when
			// CloseDb runs.
			CloseAllWindows();
			MapleApp.TheApp.DB.CloseDb();
		}

		private void CloseAllWindows()
		{
			JobPad.CloseWnd();
			FrmProjects.CloseWnd();
			FrmProjectsTasks.CloseWnd();
			FrmStatistics.CloseWnd();
			FrmActivityRec.CloseWnd();
		}

		private void DB_StatusChanged()
		{
			ReflectDbChanged();
		}

		private void mnFileCloseDb_Click(object sender, System.EventArgs e)
		{
			CloseDatabase();	
		}

		private void MapleMDI_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The close is never cancelled. The database is closed every time the main window
			// closes.
			CloseDatabase();	
		}

		private void mnFileNewDb_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.OverwritePrompt = true;
			dlg.DefaultExt = "mdb";
			dlg.Filter = "MapleXP data files (*.mdb)|*.mdb";
			
			DialogResult dr = dlg.ShowDialog(this);
			string path = dlg.FileName;
			dlg.Dispose();

			if ( dr != DialogResult.OK ) return;

			// If the copy fails, the method returns before CloseDatabase, so the database that was
			// open stays open.
			try {
				CreateFile(path);
			}
			catch (Exception exc) {
				ReportError(exc);
				return;
			}
			
			CloseDatabase();
			OpenDatabase(path);
		}

		/// <summary>
		/// Create new database which is copy of MapleRef.mdb
		/// </summary>
		/// <param name="path"></param>
		private void CreateFile(string path)
		{
			// The manifest resource name is the namespace plus the file name. For the namespace
			// Maple it is "Maple.MapleRef.mdb".
			string filespec = 
				string.Format("{0}.{1}", 
					GetType().Namespace, "MapleRef.mdb");

			using (Stream source = 
				Assembly.GetAssembly(GetType())
				.GetManifestResourceStream(filespec) ) {
				// File.Create overwrites an existing file. The save dialog has already asked the
				// user before replacing one.
				using (Stream dest = File.Create(path) ) {
					const int bufferSize = 10000;
					byte[] buffer = new byte[bufferSize];
					// The copy runs in chunks of at most 10000 bytes. A 25000-byte resource is
					// copied as 10000, 10000 and then 5000.
					while (source.Position < source.Length) {
						int length = (int) 
							Math.Min(bufferSize, 
							(source.Length - source.Position));
						source.Read(buffer, 0, length);
						dest.Write(buffer, 0, length);
					}
				}
			}	
		}

		private void menuItemSettings_Click(object sender, System.EventArgs e)
		{
			SettingsForm form = new SettingsForm();
			if (form.ShowDialog(this) == DialogResult.OK) {
				Settings s = MapleApp.TheApp.Settings;
				// Only the auto-open flag is copied back, and only when the dialog returns OK. The
				// form is disposed in either case.
				s.AutoOpenDb = form.chkAutoOpen.Checked;
			}
			form.Dispose();	
		}
	}
}
