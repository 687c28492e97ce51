/*
 * Runs the program end to end. StartTests starts it through Main with no settings file and quits
 * through the menu, while AppTests works on a main window already set up by WindowTest. The tests
 * cover creating, opening, closing and auto-opening databases, the View and Window menus and the
 * About box. Each checks the outcome in the database object, the status bar, the menus and the
 * saved settings.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Maple.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartShowsMainWindowWithoutDatabaseAndExitSavesSettings()
		{
			// With the settings file gone the start uses defaults, so no database opens, and the
			// file found afterwards must have been written at exit.
			File.Delete(Helpers.ConfigFile);
			MapleMDI mdi = null;
			Helpers.Modal(MapleApp.Main, delegate
			{
				mdi = Helpers.Open<MapleMDI>();
				Assert.Equal("< no database >", Helpers.Get<StatusBarPanel>(mdi, "panelDatabase").Text);
				Assert.False(Helpers.Get<MenuItem>(mdi, "menuTopMaple").Enabled);
				Assert.False(Helpers.Get<ToolBarButton>(mdi, "tbbStatistics").Enabled);
				Assert.Equal("Statistics (F6)", Helpers.Get<ToolBarButton>(mdi, "tbbStatistics").ToolTipText);
				Helpers.Menu(mdi, "menuItemExit");
			});
			Assert.NotNull(mdi);
			// The application object is expected to be gone once Exit has run and Main has
			// returned.
			Assert.Null(MapleApp.TheApp);
			Assert.True(File.Exists(Helpers.ConfigFile));
		}
	}

	/// <summary>
	/// The main window's own jobs, run through its menus.
	/// </summary>
	public class AppTests : WindowTest
	{
		[Fact]
		public void NewDatabaseIsWrittenAndOpened()
		{
			// A new GUID in its 32-digit N form for each run, so the file never matches one left
			// by an earlier test.
			string path = Path.Combine(Helpers.Folder, Guid.NewGuid().ToString("N") + ".mdb");
			Helpers.Modal(() => Helpers.Menu(mMdi, "mnFileNewDb"), () => Helpers.AnswerFileDialog(path));
			Assert.True(DB.IsDatabaseOpen);
			Assert.Equal(path, DB.FileName);
			Assert.Equal(path, Helpers.Get<StatusBarPanel>(mMdi, "panelDatabase").Text);
			Assert.True(Helpers.Get<MenuItem>(mMdi, "menuTopMaple").Enabled);
			Assert.True(Helpers.Get<ToolBarButton>(mMdi, "tbbProjects").Enabled);
			// Creating a database also records it as the last one used.
			Assert.Equal(path, MapleApp.TheApp.Settings.LastDbUsed);
			Assert.Empty(DB.GetViewProjects(true));
		}

		[Fact]
		public void OpenDatabaseReadsItsProjectsAndRefusesOtherFiles()
		{
			string path = Helpers.NewDatabase(true);
			DB.CreateProject("Alpha", "first");
			Helpers.Menu(mMdi, "mnFileCloseDb");

			Helpers.Modal(() => Helpers.Menu(mMdi, "mnFileOpenDb"), () => Helpers.AnswerFileDialog(path));
			Assert.Equal(path, DB.FileName);
			Assert.Equal("Alpha", DB.GetViewProjects(false)[0]["PRJ_NAME"]);

			// A text file with an .mdb name must be refused with a message box; afterwards no
			// database is open, yet LastDbUsed keeps the last good path.
			string other = Path.Combine(Helpers.Folder, "other.mdb");
			File.WriteAllText(other, "<settings />");
			bool refused = false;
			Helpers.Modal(() => Helpers.Menu(mMdi, "mnFileOpenDb"),
				() => Helpers.AnswerFileDialog(other),
				delegate { refused = Helpers.MessageBox() != null; Helpers.MessageBox().Close(); });
			Assert.True(refused);
			Assert.False(DB.IsDatabaseOpen);
			Assert.Equal("< no database >", Helpers.Get<StatusBarPanel>(mMdi, "panelDatabase").Text);
			Assert.Equal(path, MapleApp.TheApp.Settings.LastDbUsed);
		}

		[Fact]
		public void CloseDatabaseClosesWindowsAndClosingTheMainWindowClosesIt()
		{
			Helpers.NewDatabase(true);
			Helpers.Menu(mMdi, "menuItemProjects");
			Assert.NotNull(Helpers.Open<FrmProjects>());

			Helpers.Menu(mMdi, "mnFileCloseDb");
			Assert.Null(Helpers.Open<FrmProjects>());
			Assert.False(DB.IsDatabaseOpen);
			Assert.False(Helpers.Get<MenuItem>(mMdi, "menuTopMaple").Enabled);

			Helpers.NewDatabase(true);
			Helpers.Menu(mMdi, "menuItemProjectsTasks");
			mMdi.Close();
			Assert.Null(Helpers.Open<FrmProjectsTasks>());
			Assert.False(DB.IsDatabaseOpen);
		}

		[Fact]
		public void SettingsAutoOpenTheLastDatabaseAtStartOnlyWhenTicked()
		{
			string path = Helpers.NewDatabase(false);
			// Set directly so the auto-open at the next start has a file to open.
			MapleApp.TheApp.Settings.LastDbUsed = path;
			Helpers.Modal(() => Helpers.Menu(mMdi, "menuItemSettings"), delegate
			{
				SettingsForm form = Helpers.Open<SettingsForm>();
				Assert.False(form.chkAutoOpen.Checked);
				form.chkAutoOpen.Checked = true;
				// OK stores the ticked box, so the restart below reopens the file without being
				// asked.
				Helpers.Click(form, "btnOK");
			});
			Assert.True(MapleApp.TheApp.Settings.AutoOpenDb);
			Helpers.QuitApp();
			Helpers.StartApp();
			Assert.Equal(path, DB.FileName);

			Helpers.Modal(() => Helpers.Menu(mMdi, "menuItemSettings"), delegate
			{
				SettingsForm form = Helpers.Open<SettingsForm>();
				Assert.True(form.chkAutoOpen.Checked);
				form.chkAutoOpen.Checked = false;
				// Cancel discards the cleared box, so the setting stays on and is turned off
				// directly before the last restart.
				Helpers.Click(form, "btnCancel");
			});
			Assert.True(MapleApp.TheApp.Settings.AutoOpenDb);
			MapleApp.TheApp.Settings.AutoOpenDb = false;
			Helpers.QuitApp();
			Helpers.StartApp();
			Assert.False(DB.IsDatabaseOpen);
		}

		[Fact]
		public void ViewMenuShowsAndHidesTheBarsWithCheckMarks()
		{
			ToolBar toolbar = Helpers.Get<ToolBar>(mMdi, "appToolbar");
			StatusBar statusbar = Helpers.Get<StatusBar>(mMdi, "appStatusBar");
			Helpers.Menu(mMdi, "menuItemToolbar");
			Helpers.Menu(mMdi, "menuItemStatusbar");
			Assert.False(toolbar.Visible);
			Assert.False(statusbar.Visible);
			// The check marks are set only when the View menu pops up, so the handler is called by
			// hand before they are read.
			Helpers.Call(mMdi, "menuTopView_Popup", null, EventArgs.Empty);
			Assert.False(Helpers.Get<MenuItem>(mMdi, "menuItemToolbar").Checked);

			Helpers.Menu(mMdi, "menuItemToolbar");
			Helpers.Call(mMdi, "menuTopView_Popup", null, EventArgs.Empty);
			Assert.True(toolbar.Visible);
			Assert.True(Helpers.Get<MenuItem>(mMdi, "menuItemToolbar").Checked);
			Assert.False(Helpers.Get<MenuItem>(mMdi, "menuItemStatusbar").Checked);
		}

		[Fact]
		public void WindowMenuArrangesTheOpenWindows()
		{
			Helpers.NewDatabase(true);
			Helpers.Menu(mMdi, "menuItemProjects");
			Helpers.Menu(mMdi, "menuItemActivityRecord");
			Form projects = Helpers.Open<FrmProjects>();
			Form records = Helpers.Open<FrmActivityRec>();

			Helpers.Menu(mMdi, "menuItemTileVert");
			// Vertical tiling places the two windows side by side with the same top, horizontal
			// tiling stacks them with the same left, and cascading offsets both.
			Assert.Equal(projects.Top, records.Top);
			Assert.NotEqual(projects.Left, records.Left);

			Helpers.Menu(mMdi, "menuItemTileHorz");
			Assert.Equal(projects.Left, records.Left);
			Assert.NotEqual(projects.Top, records.Top);

			Helpers.Menu(mMdi, "menuItemCascade");
			Assert.NotEqual(projects.Left, records.Left);
			Assert.NotEqual(projects.Top, records.Top);
			// Only run; nothing is asserted for it.
			Helpers.Menu(mMdi, "menuItemArrangeIcons");
		}

		[Fact]
		public void AboutShowsNameAndVersionFromMenuAndToolbar()
		{
			string version = null;
			Helpers.Modal(() => Helpers.Menu(mMdi, "menuItemAbout"), delegate
			{
				About about = Helpers.Open<About>();
				version = Helpers.Get<Label>(about, "lblVersion").Text;
				Helpers.Click(about, "btnOK");
			});
			// The prefix comes from About's constructor, which adds the assembly version.
			Assert.StartsWith("Version 1.", version);

			bool shown = false;
			ToolBarButton button = Helpers.Get<ToolBarButton>(mMdi, "tbbAbout");
			// The toolbar's About button must open the same dialog as the menu item.
			Helpers.Modal(() => Helpers.Call(mMdi, "appToolbar_ButtonClick", null, new ToolBarButtonClickEventArgs(button)),
				delegate { shown = Helpers.Open<About>() != null; Helpers.Open<About>().Close(); });
			Assert.True(shown);
		}
	}
}
