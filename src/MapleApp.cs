/*
 * Runs the WinForms program as a process-wide singleton that owns one DataBase and one Settings
 * object. Main builds the instance, initializes settings before the database, may reopen the last
 * database, then runs the main MDI window. After the window closes, Quit is called on both, and
 * the finally block disposes the database and clears the singleton.
 */
namespace Maple
{
    using System;
    using System.Windows.Forms;

    public class MapleApp : IDisposable
    {
        /// <summary>
        /// Set only by Main, so TheApp is null outside it.
        /// </summary>
        private static MapleApp gInstance = null;
        private DataBase mDatabase;
        private Settings mSettings;


        public DataBase DB
        {
            get { return mDatabase; }
        }

        public Settings Settings
        {
            get { return mSettings; }
        }

        public static MapleApp TheApp
        {
            get { return gInstance; }
        }


        private MapleApp()
        {
            mDatabase = new DataBase();
            mSettings = new Settings();
        }

        private void Initialize()
        {
            mSettings.Initialize();
            mDatabase.Initialize();

            // The open is skipped when auto-open is off or no path is stored. Any failure is
            // swallowed, so startup continues with no database open.
            if (mSettings.AutoOpenDb && mSettings.LastDbUsed != null && mSettings.LastDbUsed != string.Empty)
            {
                try {
                    mDatabase.OpenDb(mSettings.LastDbUsed);
                }
                catch { }
            }
        }

        private void Quit()
        {
            mDatabase.Quit();
            mSettings.Quit();
        }

        public void Dispose()
        {
            mDatabase.Dispose();
        }


        [STAThread]
        public static void Main()
        {
            gInstance = new MapleApp();
            try
            {
                gInstance.Initialize();
                MapleMDI mainWindow = new MapleMDI();
                mainWindow.ReflectDbChanged();
                Application.Run(mainWindow);
                // Skipped when anything above throws; then only the message box and disposal
                // follow.
                gInstance.Quit();
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message, "MapleXP unhandled exception");
            }
            finally
            {
                gInstance.Dispose();
                gInstance = null;
            }
        }
    }
}
