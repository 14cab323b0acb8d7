/*
 * Runs startup in this order: an update check, a check that two stored map files exist, then the
 * main window. The update check reads one line of version text from an update server and compares
 * it with the executing assembly's version; if they differ, it offers to launch an updater
 * executable found beside the program. If either map path names no file, it fills in missing
 * settings and shows the settings dialog. If the user presses OK but the paths are still bad, Main
 * calls itself, so the whole flow, update check included, runs again. GetPluginPath chooses a
 * plugin folder from the stored settings.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Nova.Properties;
using Application = System.Windows.Forms.Application;

namespace Nova {
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() {
            //Check for new update. If it differs, prompt for download.
            StreamReader sReader;
            string UpdateVersion = string.Empty;
            string CurrentVersion =
                System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            try {
                var Request =
                  (HttpWebRequest)WebRequest.Create("http://updates.example/Nova/Update/Version.txt");
                // The response, and with it its stream, is released even when reading fails.
                using (var Response = (HttpWebResponse)Request.GetResponse()) {
                    Stream ResponseStream = Response.GetResponseStream();
                    sReader = new StreamReader(ResponseStream);
                    // Only the first line of the reply is used. An empty body makes ReadLine
                    // return null, so Trim throws and control goes to the catch below.
                    UpdateVersion = sReader.ReadLine().Trim();
                }
            }
            catch {
                MessageBox.Show("Unable to receive latest Nova Version.");
                // Treating the local version as the latest makes the comparison below equal, so a
                // failed check never shows the update prompt.
                UpdateVersion = CurrentVersion;
            }
            if (CurrentVersion != UpdateVersion) {
                DialogResult result =
                  MessageBox.Show("An update is available. Would you like to download, and install it?",
                  "Update Available", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                if (result == DialogResult.Yes) {
                    if (File.Exists(Application.StartupPath + "\\Nova Updater.exe")) {
                        // Returning here ends the program without running the main window, leaving
                        // only the updater running.
                        System.Diagnostics.Process.Start(Application.StartupPath + "\\Nova Updater.exe");
                        return;
                    }
                    else {
                        // After this message, startup goes on with the installed version.
                        MessageBox.Show("It appears that your updater is missing. "
                          + "To install the updater, directly download the installer, and reinstall Nova.",
                          "Updater Missing",
                          MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            if (FilesExist()) {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new Main());
            }
            else {
                MessageBox.Show("It appears that the external map paths do not point to existing files. "
                  + "A dialog will show and allow you to select the correct external map paths.",
                  "External Maps not Set", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // Gives each stored path that is unset, or names no file, its default before the
                // user picks new ones; the others are kept.
                InitializeSettings();
                // Only OK re-checks the paths; closing the dialog any other way ends Main without
                // running the application.
                var SettingsForm = new Forms.SettingsForm();
                if (SettingsForm.ShowDialog() == DialogResult.OK) {
                    if (FilesExist()) {
                        Application.EnableVisualStyles();
                        // SetCompatibleTextRenderingDefault throws once any window has been
                        // created, and the settings dialog has already been shown; the empty catch
                        // lets startup continue.
                        try {
                            Application.SetCompatibleTextRenderingDefault(false);
                        }
                        catch {
                        }
                        Application.Run(new Main());
                        return;
                    }
                    else {
                        // This recursion repeats the update check and the dialog until the paths
                        // are valid or the user stops pressing OK.
                        Main();
                    }
                }
            }

        }
        /// <summary>
        /// File.Exists returns false for a null or empty path, so an unset setting counts as
        /// missing.
        /// </summary>
        private static bool FilesExist() {
            return File.Exists(Settings.Default.MainmenuPath) && File.Exists(Settings.Default.SharedPath);
        }
        /// <summary>
        /// PluginPath is replaced only when it is null or empty, without checking that the folder
        /// exists. Save persists every change.
        /// </summary>
        private static void InitializeSettings() {
            if (string.IsNullOrEmpty(Settings.Default.PluginPath))
                Settings.Default.PluginPath = Application.StartupPath + "\\Plugins\\";
            if (!File.Exists(Settings.Default.MainmenuPath))
                Settings.Default.MainmenuPath = @"C:\Maps\mainmenu.map";
            if (!File.Exists(Settings.Default.SharedPath))
                Settings.Default.SharedPath = @"C:\Maps\shared.map";
            Settings.Default.Save();
        }
        /// <summary>
        /// When UsePlugins is set, the stored path is returned with a backslash appended. Otherwise
        /// the Plugins folder under the startup path is used, whatever is stored.
        /// </summary>
        public static string GetPluginPath() {
            return Settings.Default.UsePlugins ? Settings.Default.PluginPath + "\\" : Application.StartupPath + "\\Plugins\\";
        }
    }
}
