/*
 * Checks the DataBase and Settings classes directly: opening and closing raise StatusChanged,
 * changes made through one DataBase can be read back by a second instance opening the same file,
 * files that are not databases are refused and leave nothing open, and settings survive a Quit
 * followed by a new Initialize.
 */
using System;
using System.IO;
using Xunit;

namespace Maple.Tests
{
	/// <summary>
	/// The database file and the settings file.
	/// </summary>
	public class DataBaseTests : WindowTest
	{
		[Fact]
		public void OpenAndCloseRaiseStatusChangedOnce()
		{
			int changes = 0;
			DB.StatusChanged += delegate { changes++; };
			string path = Helpers.NewDatabase(true);
			Assert.Equal(1, changes);
			Assert.Equal(path, DB.FileName);
			DB.CloseDb();
			// A second close on an already closed database must raise no event, so the count stays
			// at 2: one for the open and one for the first close.
			DB.CloseDb();
			Assert.Equal(2, changes);
			Assert.False(DB.IsDatabaseOpen);
			Assert.Null(DB.FileName);
		}

		[Fact]
		public void ChangesAreInTheFileAtOnce()
		{
			string path = Helpers.NewDatabase(true);
			MapleDataSet.T_PROJECTSRow project = DB.CreateProject("Alpha", "first");
			MapleDataSet.T_TASKSRow task = DB.CreateTask(DB.GetRootTask(project.PRJ_ID), "Design", "draw");
			DB.AddActivity(task.TSK_ID, new DateTime(2026, 3, 3, 9, 0, 0), new DateTime(2026, 3, 3, 10, 30, 0));
			DB.UpdateProject(project, "Beta", "second", true);

			// A separate instance reads only what is in the file, so every value asserted below
			// proves the change was stored at once. The renamed project name must also show in the
			// task's PRJ_NAME and in the root task's TSK_NAME_VIRT, and the activity from 9:00 to
			// 10:30 gives 90 minutes.
			DataBase other = new DataBase();
			other.Initialize();
			other.OpenDb(path);
			MapleDataSet.T_PROJECTSRow read = other.GetOneProject(project.PRJ_ID);
			Assert.Equal("Beta", read.PRJ_NAME);
			Assert.True(read.PRJ_ARCHIVAL);
			MapleDataSet.T_TASKSRow readTask = other.GetOneTask(task.TSK_ID);
			Assert.Equal("Design", readTask.TSK_NAME_VIRT);
			Assert.Equal("Beta", readTask.PRJ_NAME);
			Assert.Equal("Beta", other.GetRootTask(project.PRJ_ID).TSK_NAME_VIRT);
			TaskReportSummaryDb2 summary = other.GetTaskSummaryDb2(task.TSK_ID, true, DateTime.MinValue, DateTime.MaxValue);
			Assert.Equal(TimeSpan.FromMinutes(90), summary.taskDuration);
			// New IDs continue after the IDs already in the file.
			Assert.True(other.CreateProject("Gamma", "").PRJ_ID > project.PRJ_ID);
			other.Dispose();
		}

		[Fact]
		public void FilesThatAreNotDatabasesAreRefused()
		{
			string text = Path.Combine(Helpers.Folder, "text.mdb");
			File.WriteAllText(text, "not a database");
			string xml = Path.Combine(Helpers.Folder, "xml.mdb");
			File.WriteAllText(xml, "<maplesettings autoopen=\"1\" />");
			foreach (string path in new string[] { text, xml, Path.Combine(Helpers.Folder, "missing.mdb") })
			{
				// Plain text, XML in the settings format and a missing path must all throw, and
				// the failed open must leave no database open.
				Assert.ThrowsAny<Exception>(() => DB.OpenDb(path));
				Assert.False(DB.IsDatabaseOpen);
			}
		}

		[Fact]
		public void SettingsAreWrittenWhenChangedAndReadBack()
		{
			Settings settings = new Settings();
			settings.Initialize();
			Assert.False(settings.AutoOpenDb);
			settings.AutoOpenDb = true;
			settings.LastDbUsed = "/data/work.mdb";
			settings.Quit();

			Settings read = new Settings();
			read.Initialize();
			Assert.True(read.AutoOpenDb);
			Assert.Equal("/data/work.mdb", read.LastDbUsed);

			// With the file gone, setting LastDbUsed to the value it already holds is not a
			// change, so Quit must not write the file again.
			File.Delete(Helpers.ConfigFile);
			read.LastDbUsed = "/data/work.mdb";
			read.Quit();
			Assert.False(File.Exists(Helpers.ConfigFile));
		}
	}
}
