/*
 * Keeps two user preferences, whether to auto-open a database and the last database path, and
 * stores them as attributes on the root element of an XML file under the user's application-data
 * folder. Initialize reads the file, and any failure resets both values to their defaults, which
 * also marks them as changed. The property setters mark the settings as changed only when the new
 * value differs. Quit writes the file only when something has changed, creating its folder first.
 * Call Initialize before reading the properties if stored values are wanted, and call Quit at
 * shutdown.
 */
using System;
using System.Xml;
using System.IO;

namespace Maple
{
    public class Settings
    {
        private bool autoOpenDatabase;
        private string recentlyUsedDatabase;
        /// <summary>
        /// True when the in-memory values may differ from the file, and checked by Quit before it
        /// writes.
        /// </summary>
        private bool settingsChanged;

        public Settings()
        {
            Clear();
        }

        private void Clear()
        {
            autoOpenDatabase = false;
            recentlyUsedDatabase = string.Empty;
            settingsChanged = true;    // <-- forces next call to Quit() actually save to disk
        }

        private String GetConfigPath()
        {
            String filePath = System.Environment.GetFolderPath(
                System.Environment.SpecialFolder.ApplicationData);
            filePath += "\\Brasator Software Mill\\MapleXP\\Config.v04.xml";
            return filePath;
        }

        public void Initialize()
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(GetConfigPath());
                // Any attribute value other than "1", including a missing attribute, which reads
                // as an empty string, gives false.
                autoOpenDatabase = xmlDoc.DocumentElement.GetAttribute("autoopen") == "1";
                recentlyUsedDatabase = xmlDoc.DocumentElement.GetAttribute("lastdatabase");
                settingsChanged = false;
            }
            catch
            {
                Clear();
            }
        }

        public void Quit()
        {
            // Skips the write when a successful load was followed by no real change.
            if (!settingsChanged) return;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml("<maplesettings />");
                xmlDoc.DocumentElement.SetAttribute("autoopen", (autoOpenDatabase ? "1" : "0"));
                xmlDoc.DocumentElement.SetAttribute("lastdatabase", recentlyUsedDatabase);

                String configFile = GetConfigPath();
                String dirPath = Path.GetDirectoryName(configFile);
                // Save fails if the folder does not exist, so it is created first, and
                // CreateDirectory also builds any missing parent folders.
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }
                xmlDoc.Save(GetConfigPath());
            }
            catch (Exception)
            {
            }
        }

        public string LastDbUsed
        {
            get { return recentlyUsedDatabase; }
            set
            {
                if (recentlyUsedDatabase != value)
                {
                    recentlyUsedDatabase = value;
                    settingsChanged = true;
                }
            }
        }

        public bool AutoOpenDb
        {
            get { return autoOpenDatabase; }
            set
            {
                if (autoOpenDatabase != value)
                {
                    autoOpenDatabase = value;
                    settingsChanged = true;
                }
            }
        }
    }
}
