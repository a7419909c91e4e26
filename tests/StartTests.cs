using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BravaTro.Common;
using BravaTro.Common.Properties;
using BravaTro.RemoteClient;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program's start as Program.Main runs it: its checks, and the main window.
    /// </summary>
    public class StartTests
    {
        static readonly string Bin = Path.GetDirectoryName(typeof(StartTests).Assembly.Location);
        static readonly string Repo = Path.GetFullPath(Path.Combine(Bin, "../../../.."));

        /// <summary>
        /// Runs the start with no interview of other tests left in the working directory that
        /// Program.Main takes.
        /// </summary>
        static void RunMain(params string[] args)
        {
            if (Directory.Exists(Work)) Directory.Delete(Work, true);
            RunMainKeepingFiles(args);
        }

        static readonly string Work = Path.Combine(Application.UserAppDataPath, "EmlekTrezor");

        static void RunMainKeepingFiles(params string[] args)
        {
            typeof(MainForm).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        static string Run(string file, string arguments, params string[] environment)
        {
            var info = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = System.Text.Encoding.UTF8 };
            for (int i = 0; i < environment.Length; i += 2) info.EnvironmentVariables[environment[i]] = environment[i + 1];
            var process = Process.Start(info);
            if (!file.EndsWith("/BravaTro.RemoteClient")) { process.WaitForExit(); return process.StandardOutput.ReadToEnd(); }
            return process.Id.ToString();
        }

        static int Windows(string display, string title)
        {
            string tree = Run("xwininfo", "-root -tree", "DISPLAY", display);
            return tree.Split('\n').Count(l => l.Contains("\"" + title + "\":"));
        }

        /// <summary>
        /// Each check's failure is told to the user and ends the start.
        /// </summary>
        [Fact]
        public void AnUnreachableServiceOrAnOldVersionStopsTheStart() => Sta.Run(() =>
        {
            string url = Settings.Default.ServiceUrl;
            string data = Path.Combine(Path.GetTempPath(), "mkservice-old-" + Guid.NewGuid().ToString("N"));
            try
            {
                Settings.Default["ServiceUrl"] = "http://127.0.0.1:9/MKService.asmx";
                using (var dialogs = new Dialogs())
                {
                    RunMain();
                    Assert.Contains("szerver nem elérhető", dialogs.All);
                }

                // A stand-in that only accepts another client version.
                Run("bash", Repo + "/stubs/MKService/start.sh --client-version 9.9.9.9", "MKSERVICE_PORT", "8791", "MKSERVICE_DATA", data);
                Settings.Default["ServiceUrl"] = "http://127.0.0.1:8791/MKService.asmx";
                using (var dialogs = new Dialogs())
                {
                    RunMain();
                    Assert.Contains("újabb verziója", dialogs.All);
                    Assert.DoesNotContain("nem elérhető", dialogs.All);
                }
            }
            finally
            {
                Settings.Default["ServiceUrl"] = url;
                Run("bash", Repo + "/stubs/MKService/stop.sh", "MKSERVICE_PORT", "8791", "MKSERVICE_DATA", data);
            }
        });

        /// <summary>
        /// Files of an interview not yet uploaded: the start uploads it first, and with /upload
        /// it ends there.
        /// </summary>
        [Fact]
        public void LeftUploadIsFinishedFirstAndUploadSwitchEndsThere() => Sta.Run(() =>
        {
            var service = new BravaTro.Common.Service.MKService();
            long code = Upload.CreateInterview(service);
            if (Directory.Exists(Work)) Directory.Delete(Work, true);
            Directory.CreateDirectory(Work);
            File.WriteAllText(Path.Combine(Work, Constants.InterviewCodeFile), code.ToString());
            File.WriteAllText(Path.Combine(Work, Constants.InterviewPasswordFile), "jelszo");
            File.WriteAllBytes(Path.Combine(Work, Constants.EncryptedFile), new byte[] { 1, 2, 3 });
            using (var dialogs = new Dialogs())
            {
                RunMainKeepingFiles("/upload");
                Assert.Equal(2, dialogs.Texts.Count);
                Assert.Contains("még nem lett feltöltve", dialogs.Texts[0]);
                Assert.Contains("feltöltöttük", dialogs.Texts[1]);
            }
            Assert.Equal(3, service.GetUploadStatus(code, EncryptionHelper.GetShaHash(new byte[] { 1, 2, 3 })));
            Assert.False(File.Exists(Path.Combine(Work, Constants.InterviewCodeFile)));
        });

        /// <summary>
        /// Saved devices that are still listed start the interview; a saved camera that is no
        /// longer listed sends the start to the configuration wizard.
        /// </summary>
        [Fact]
        public void AMissingCameraOpensTheWizard() => Sta.Run(() =>
        {
            foreach (string cameras in new[] { "Standin Camera", " " })
            {
                Environment.SetEnvironmentVariable("STANDIN_VIDEO_DEVICES", cameras);
                Settings.Default.IsConfigured = true;
                Settings.Default.VideoDevice = "Standin Camera";
                Settings.Default.AudioDevice = "Standin Microphone";
                string title = null;
                // The window is closed once it has been seen twice, after its view has appeared.
                var timer = new System.Windows.Forms.Timer { Interval = 500 };
                timer.Tick += (s, e) =>
                {
                    var main = Application.OpenForms.OfType<MainForm>().FirstOrDefault(f => f.Visible);
                    if (main == null) return;
                    if (title == null) { title = main.Text; return; }
                    main.Close();
                };
                try
                {
                    EncoderHelper.Refresh();
                    timer.Start();
                    using (var dialogs = new Dialogs())
                    {
                        RunMain();
                        Assert.True(title != null, dialogs.All);
                    }
                }
                finally
                {
                    timer.Dispose();
                    Environment.SetEnvironmentVariable("STANDIN_VIDEO_DEVICES", null);
                    EncoderHelper.Refresh();
                }
                Assert.Equal(cameras != " ", Settings.Default.IsConfigured);
                Assert.Equal(cameras != " " ? "Emléktrezor – interjú" : "Emléktrezor – beállítás", title);
            }
        });

        /// <summary>
        /// The program itself on a display of its own: the first start opens the wizard, and a
        /// second copy started meanwhile only shows its message.
        /// </summary>
        [Fact]
        public void TheFirstStartOpensTheWizardAndASecondCopyIsTurnedAway()
        {
            string home = Path.Combine(Path.GetTempPath(), "home-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            var xvfb = Process.Start("Xvfb", ":73 -screen 0 1600x1000x24");
            // Started as scripts/start.sh starts it: the runtime under the program's name.
            string launcher = Path.Combine(Repo, "bin/Debug/net48/BravaTro.RemoteClient"), exe = launcher + ".exe";
            int first = 0, second = 0;
            try
            {
                Thread.Sleep(1000);
                first = int.Parse(Run(launcher, exe, "HOME", home, "DISPLAY", ":73"));
                Assert.True(Sta.WaitFor(() => Windows(":73", "Emléktrezor – beállítás") == 1, 60000));
                int messages = Windows(":73", "Emléktrezor");

                second = int.Parse(Run(launcher, exe, "HOME", home, "DISPLAY", ":73"));
                Assert.True(Sta.WaitFor(() => Windows(":73", "Emléktrezor") == messages + 1, 30000));
                Thread.Sleep(5000);
                Assert.False(Process.GetProcessById(second).HasExited);
                Assert.Equal(1, Windows(":73", "Emléktrezor – beállítás"));
            }
            finally
            {
                // Killed and reaped: a process that has exited but is still listed makes the
                // single-instance check of a later start fail. Xvfb is ended so that it removes its lock.
                foreach (var process in new[] { first, second }.Where(i => i != 0).Select(Process.GetProcessById))
                {
                    process.Kill();
                    process.WaitForExit();
                }
                Run("kill", xvfb.Id.ToString());
                xvfb.WaitForExit();
            }
        }
    }
}
