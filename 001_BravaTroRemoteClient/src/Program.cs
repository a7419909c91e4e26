/*
 * Starts the desktop client. It installs global exception handlers, allows only one running
 * instance, prepares a writable working directory, and finishes any pending interview upload
 * first. If that upload fails, or the upload switch was passed, the process exits without opening
 * the main window. Otherwise it checks that the server is reachable and the version is current,
 * and clears IsConfigured when the setup switch is given or a saved capture device is missing. It
 * then runs MainForm. UserException messages are shown to the user, other exceptions go to the
 * error report, and both paths end in ApplicationHelper.Exit.
 */
using System;
using System.Windows.Forms;
using BravaTro.Common;
using System.IO;
using BravaTro.Common.Properties;
using System.Threading;
using System.Web.Services;
using System.Deployment.Application;

namespace BravaTro.RemoteClient
{
    static class Program
    {
        /// <summary>
        /// Assigned once in Main, after the working directory is prepared; it stays null if startup
        /// fails before that point.
        /// </summary>
        public static InterviewUploader Uploader { get; private set; }

        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                // Sends UI-thread exceptions to Application_ThreadException instead of the default
                // dialog; WinForms requires this setting before any control is created.
                Application.SetUnhandledExceptionMode(System.Windows.Forms.UnhandledExceptionMode.CatchException);
                Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // Checked before the splash appears, so a second instance only shows the message
                // and exits.
                if (!ApplicationHelper.IsSingleInstance)
                    throw new UserException("Az alkalmazás egy példánya már fut. Valószínűleg egy interjú feltöltése van folyamatban. Kérem várja meg, amíg a feltöltés befejeződik és utána próbálja újra.\r\n\r\nHa úgy gondolja, hogy ezt az üzenetet tévesen kapta meg, lépjen ki, majd lépjen be újra, s ha ez nem segít próbálkozzon a számítógép újraindításával!");
                SplashForm.Show();

                // Runs before the uploader and MainForm are created, so
                // Settings.Default.WorkingDirectory is already set and known to be writable.
                InitializeWorkingDirectory();
                
                Uploader = new InterviewUploader();
                // With nothing pending, the else branch removes the startup registration and
                // startup goes straight on to the network checks.
                if( Uploader.IsUploadAvailable() )
                {
                    // The splash is hidden so it does not cover the modal prompts that follow.
                    SplashForm.Hide();
                    NotificationForm.ShowDialog("Legutóbbi interjúja még nem lett feltöltve a szerverünkre, kérem nyomja meg az Ok gombot a feltöltés folytatásához.");
                    Uploader.InitUpload();
                    // Blocks until the upload ends; IsSuccess then decides whether startup
                    // continues or the process exits.
                    Uploader.WaitForFinished();
                    if (Uploader.IsSuccess)
                        NotificationForm.ShowDialog("Interjúját feltöltöttük és elmentettük.");
                    else
                    {
                        NotificationForm.ShowDialog("Az interjú feltöltése megszakadt.");
                        ApplicationHelper.Exit();
                        return;
                    }

                    // A launch with the upload switch only resumes the upload and quits. Because
                    // only args[0] is lowercased, the match holds only if the constant is lower
                    // case.
                    if (args.Length > 0 && args[0].ToLower() == Constants.StartupSwitchUpload)
                    {
                        ApplicationHelper.Exit();
                        return;
                    }
                }
                else
                    ApplicationHelper.UnRegisterStartup();

                if (!NetworkHelper.CheckInternetConnection())
                    throw new UserException("Az Emléktrezor szerver nem elérhető. Kérem ellenőrizze Internetkapcsolatát majd próbálja újra.");

                if (!NetworkHelper.CheckVersion())
                    throw new UserException("Megjelent az Emléktrezor alkalmazás újabb verziója. Kérem telepítse a frissebb verziót!\r\n\r\nÚj verzió telepítéséhez általábna elég, ha élő internetkapcsolat mellett újraindítja a programot és az előugró frissítésről szóló kérdésre igennel válaszol.");

                // Clearing IsConfigured here forces reconfiguration even when the saved devices
                // are still present.
                if (args.Length > 0 && args[0].ToLower() == Constants.StartupSwitchSetup)
                {
                    Settings.Default.IsConfigured = false;
                }

                string[] videoDevices = EncoderHelper.GetVideoDevices();
                // Example: the saved VideoDevice name is not among the devices found now, so
                // IsConfigured is cleared; the audio check below works the same way.
                if (videoDevices.Length == 0 || String.IsNullOrEmpty(Settings.Default.VideoDevice) || !ArrayHelper.Contains(videoDevices, Settings.Default.VideoDevice))
                    Settings.Default.IsConfigured = false;

                string[] audioDevices = EncoderHelper.GetAudioDevices();
                if (audioDevices.Length == 0 || String.IsNullOrEmpty(Settings.Default.AudioDevice) || !ArrayHelper.Contains(audioDevices, Settings.Default.AudioDevice))
                    Settings.Default.IsConfigured = false;

                SplashForm.Hide();
                Application.Run(new MainForm());
                return;
            }
            catch (UserException e)
            {
                // Each catch hides the splash before its dialog appears; the finally block repeats
                // this on every exit, including after Application.Run returns.
                SplashForm.Hide();
                NotificationForm.ShowDialog(e.Message);
                ApplicationHelper.Exit();
                return;
            }
            catch(Exception e)
            {
                SplashForm.Hide();
                ErrorReport.WriteError("Hiba történt az alkalmazás indítása során", e);
                ApplicationHelper.Exit();
                return;
            }
            finally
            {
                SplashForm.Hide();
            }
            
        }

        /// <summary>
        /// Handles exceptions from any thread; the null checks let it log even without an exception
        /// object, and then it always exits.
        /// </summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if(e != null && e.ExceptionObject != null)
                ErrorReport.WriteError("Kezeletlen hiba történt az alkalmazás működése során. \r\n" + e.ExceptionObject.ToString());
            else
                ErrorReport.WriteError("Kezeletlen hiba történt az alkalmazás működése során.");
            ApplicationHelper.Exit();
        }

        /// <summary>
        /// Reached for UI-thread exceptions because of the CatchException mode set in Main.
        /// </summary>
        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ErrorReport.WriteError("Kezeletlen GUI hiba történt az alkalmazás működése során.", e.Exception);
            ApplicationHelper.Exit();
        }

        /// <summary>
        /// Creates the folder under the per-user data path and writes a small test file,
        /// overwritten on each start, to prove it can be written; any failure becomes a
        /// UserException naming the path.
        /// </summary>
        static void InitializeWorkingDirectory()
        {
            try
            {
                Settings.Default.WorkingDirectory = Path.Combine(Application.UserAppDataPath, "EmlekTrezor");
                if (!Directory.Exists(Settings.Default.WorkingDirectory))
                    Directory.CreateDirectory(Settings.Default.WorkingDirectory);
                File.WriteAllText(Path.Combine(Settings.Default.WorkingDirectory, "teszt.txt"), "próba");
            }
            catch
            {
                throw new UserException("Nem sikerült adatokat írnom a '" + Settings.Default.WorkingDirectory + "' könyvtárba. Kérem ellenőrizze, hogy megfelelő jogosultságokkal rendelkezik a számítógépen.");
            }
        }
    }
}
