using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Maple.Tests
{
	/// <summary>
	/// Starts Maple as MapleApp.Main does, with its settings in a temporary folder, makes new
	/// databases, and works modal dialogs from a timer while they run.
	/// </summary>
	internal static class Helpers
	{
		public static readonly string Folder;
		private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		static Helpers()
		{
			Folder = Path.Combine(Path.GetTempPath(), "maple-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Folder);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
		}

		/// <summary>
		/// Builds and initializes the application as MapleApp.Main does before its window.
		/// </summary>
		public static MapleApp StartApp()
		{
			MapleApp app = (MapleApp)Activator.CreateInstance(typeof(MapleApp), true);
			typeof(MapleApp).GetField("gInstance", Members).SetValue(null, app);
			Call(app, "Initialize");
			return app;
		}

		/// <summary>
		/// Ends the application as MapleApp.Main does after its window closes.
		/// </summary>
		public static void QuitApp()
		{
			Call(MapleApp.TheApp, "Quit");
			MapleApp.TheApp.Dispose();
			typeof(MapleApp).GetField("gInstance", Members).SetValue(null, null);
		}

		/// <summary>
		/// The settings file that Settings reads and writes.
		/// </summary>
		public static string ConfigFile
		{
			get { return (string)Call(new Settings(), "GetConfigPath"); }
		}

		/// <summary>
		/// A new database file copied from the program's MapleRef.mdb, opened when asked.
		/// </summary>
		public static string NewDatabase(bool open)
		{
			string path = Path.Combine(Folder, Guid.NewGuid().ToString("N") + ".mdb");
			using (Stream source = typeof(MapleApp).Assembly.GetManifestResourceStream("Maple.MapleRef.mdb"))
			using (Stream dest = File.Create(path))
			{
				source.CopyTo(dest);
			}
			if (open) MapleApp.TheApp.DB.OpenDb(path);
			return path;
		}

		public static object Call(object target, string method, params object[] args)
		{
			try
			{
				return target.GetType().GetMethod(method, Members).Invoke(target, args);
			}
			catch (TargetInvocationException x)
			{
				throw x.InnerException;
			}
		}

		/// <summary>
		/// A field of the object or of its base classes, private ones included.
		/// </summary>
		public static T Get<T>(object target, string field)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo info = type.GetField(field, Members | BindingFlags.DeclaredOnly);
				if (info != null) return (T)info.GetValue(target);
			}
			throw new MissingFieldException(target.GetType().Name, field);
		}

		public static void Click(object form, string button)
		{
			Get<Button>(form, button).PerformClick();
		}

		/// <summary>
		/// Clicks a menu item of the form.
		/// </summary>
		public static void Menu(object form, string item)
		{
			Get<MenuItem>(form, item).PerformClick();
		}

		/// <summary>
		/// Answers the open or save file dialog (a form of Mono's own) with the path.
		/// </summary>
		public static void AnswerFileDialog(string path)
		{
			Form dialog = null;
			foreach (Form form in OpenFormsArray())
			{
				if (form.Modal) dialog = form;
			}
			Control fileName = null;
			foreach (Control control in dialog.Controls)
			{
				if (control.GetType() == typeof(ComboBox)) fileName = control;
			}
			fileName.Text = path;
			dialog.AcceptButton.PerformClick();
		}

		/// <summary>
		/// The last open form of the type.
		/// </summary>
		public static T Open<T>() where T : Form
		{
			T found = null;
			foreach (Form form in Application.OpenForms)
			{
				if (form is T) found = (T)form;
			}
			return found;
		}

		/// <summary>
		/// The open message box (a form of its own under Mono), or null.
		/// </summary>
		public static Form MessageBox()
		{
			foreach (Form form in Application.OpenForms)
			{
				if (form.GetType().Name == "MessageBoxForm") return form;
			}
			return null;
		}

		/// <summary>
		/// Runs open, which shows a modal dialog or runs a message loop, while a timer runs the
		/// steps, one a tick; each step is posted, so it may open a modal dialog itself. A step
		/// that fails closes the modal dialogs and its failure is thrown here.
		/// </summary>
		public static void Modal(Action open, params Action[] steps)
		{
			Queue<Action> queue = new Queue<Action>(steps);
			Exception failure = null;
			Control poster = new Control();
			poster.CreateControl();
			Timer timer = new Timer();
			timer.Interval = 150;
			timer.Tick += delegate
			{
				if (queue.Count == 0) return;
				Action step = queue.Dequeue();
				poster.BeginInvoke((MethodInvoker)delegate
				{
					try { step(); }
					catch (Exception x)
					{
						if (failure == null) failure = x;
						queue.Clear();
						foreach (Form form in OpenFormsArray())
						{
							if (form.Modal || form is MapleMDI) form.Close();
						}
					}
				});
			};
			timer.Start();
			try
			{
				open();
			}
			finally
			{
				timer.Dispose();
				poster.Dispose();
			}
			if (failure != null) throw new Exception("A step failed: " + failure.Message, failure);
			Assert.Empty(queue);
		}

		private static Form[] OpenFormsArray()
		{
			List<Form> forms = new List<Form>();
			foreach (Form form in Application.OpenForms) forms.Add(form);
			return forms.ToArray();
		}
	}

	/// <summary>
	/// A test with Maple started and its main window shown, as MapleApp.Main does, with default
	/// settings; the window is closed and the application ended afterwards.
	/// </summary>
	public abstract class WindowTest : IDisposable
	{
		protected MapleMDI mMdi;

		protected WindowTest()
		{
			File.Delete(Helpers.ConfigFile);
			Helpers.StartApp();
			mMdi = new MapleMDI();
			mMdi.ReflectDbChanged();
			mMdi.Show();
		}

		protected DataBase DB
		{
			get { return MapleApp.TheApp.DB; }
		}

		public void Dispose()
		{
			mMdi.Close();
			Helpers.QuitApp();
		}
	}
}
