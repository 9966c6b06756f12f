/*
 * Runs as an invisible window that, six seconds after start, checks the temp folder for an
 * ObooringUpdater.dll marker file. If the marker is there, it copies Obooring.exe from the temp
 * OUpdate folder over the copy beside this program, deletes the marker and launches Obooring.exe.
 * The constructor hides the window and starts the timer, and the first tick does all the work and
 * then ends the process, so the tick runs once. Environment.ExitCode records failure between steps
 * and becomes the process exit code.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace ObooringUpdater
{
    public partial class MainWindow : Window
    {
        public string DesktopPath = (
            Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory)
       );

        /// <summary>
        /// Folder of this process's executable, which is both the copy target and the location of
        /// the program launched afterwards.
        /// </summary>
        public string ApplicationPath = (
            System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName)
       );

        DispatcherTimer StartUpdater = new DispatcherTimer();

        public MainWindow()
        {
            InitializeComponent();
            Hide();
            this.Opacity = 0.0;
            ShowInTaskbar = false;
            Title = "";
            this.Width = 0;
            this.Height= 0;
            WindowState = WindowState.Minimized;
            TimerUpdate(true);
        }
        private void TimerUpdate(bool start)
        {

            if (start)
            {
                StartUpdater.Interval = new TimeSpan(0, 0, 6);
                // Removing the handler before adding it keeps it attached only once, even if this
                // is called with true again.
                StartUpdater.Tick -= StartUpdater_Tick;
                StartUpdater.Tick += StartUpdater_Tick;
                StartUpdater.Start();
            }
            if (!start)
            {
                StartUpdater.Stop();
            }
        }
        private void StartUpdater_Tick(object sender, EventArgs e)
        {
            if (File.Exists(System.IO.Path.GetTempPath() + "/ObooringUpdater.dll")){

                try {

                    // The copy only replaces an existing Obooring.exe. If none exists, nothing is
                    // copied, but the launch below still runs.
                    if (File.Exists(ApplicationPath + "/Obooring.exe"))
                    {
                        try
                        {
                            File.Copy(System.IO.Path.GetTempPath() + "/OUpdate/Obooring.exe", ApplicationPath + "/Obooring.exe", true);
                        }
                        catch
                        {
                            Environment.ExitCode = 1;
                        }
                    }
                    try
                    {
                        // A failed copy has set ExitCode to 1, so the marker is kept for a later
                        // run.
                        if (Environment.ExitCode == 0 && File.Exists(System.IO.Path.GetTempPath() + "/ObooringUpdater.dll"))
                        {
                            File.Delete(System.IO.Path.GetTempPath() + "/ObooringUpdater.dll");
                        }
                    }
                    catch
                    {

                    }
                    Process.Start(ApplicationPath + "/Obooring.exe");
                }
                catch
                {
                    Environment.ExitCode = 1;
                }
            }
            TimerUpdate(false);
            Close();
            // Exits with 1 if any step failed, otherwise 0. Without the marker file, the process
            // exits having done nothing.
            Environment.Exit(Environment.ExitCode);
        }
    }
}
