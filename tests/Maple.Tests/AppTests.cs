using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Maple.Tests
{
	/// <summary>
	/// The main window's own jobs.
	/// </summary>
	public class AppTests
	{
		[Fact]
		public void StartShowsMainWindowWithoutDatabase()
		{
			File.Delete(Helpers.ConfigFile);
			MapleMDI mdi = null;
			Helpers.Modal(MapleApp.Main, delegate
			{
				mdi = Helpers.Open<MapleMDI>();
				Assert.Equal("< no database >", Helpers.Get<StatusBarPanel>(mdi, "panelDatabase").Text);
				Assert.False(Helpers.Get<MenuItem>(mdi, "menuTopMaple").Enabled);
				Assert.False(Helpers.Get<ToolBarButton>(mdi, "tbbProjects").Enabled);
				mdi.Close();
			});
			Assert.NotNull(mdi);
			Assert.Null(MapleApp.TheApp);
			Assert.True(File.Exists(Helpers.ConfigFile));
		}
	}
}
