/*
 * Drives encryption and then upload of one interview held in the working directory, controlled
 * from a tray icon whose menu can suspend or abort. InitUpload claims the busy flag, registers an
 * autostart with the upload switch and runs ProcessFiles on a new thread. ProcessFiles works out
 * what is left from which files exist: it encodes when a key file is present, registers a finished
 * interview when a password file remains, and then uploads the encrypted file in chunks from the
 * offset the server reports. The abort and suspend flags are set on the UI thread and polled by
 * the worker. AbortException's flag decides whether the files stay for a later run.
 */
using System.Threading;
using System.Windows.Forms;
using BravaTro.Common.Service;
using BravaTro.Common.Properties;
using System.Web.Services.Protocols;
using System;
using System.Drawing;
using System.IO;
using System.Net;


namespace BravaTro.Common
{
    //Felorendezi a titkosítást, feltöltést.
    public class InterviewUploader
    {
        private ToolStripMenuItem mAbort;
        private ToolStripMenuItem mSuspend;
        /// <summary>
        /// Disabled item that serves only as a text line; UpdateText fills it with StateMessage.
        /// </summary>
        private ToolStripMenuItem mStatus;

        /// <summary>
        /// Written by the menu handlers and read by the worker thread in EncodeInterview and
        /// UploadFile. Reset clears both before each run.
        /// </summary>
        private bool abort = false;
        private bool suspend = false;

        /// <summary>
        /// Guards isWorking. Monitor locks are re-entrant, so InitUpload can call the property
        /// while it holds this lock.
        /// </summary>
        private object syncRoot = new object();
        private bool isWorking = false;
        MKService service = new MKService();

        public bool IsSuccess { get; private set; }

        /// <summary>
        /// The setter also shows or hides the tray icon and starts or stops the one-second status
        /// timer, so the icon is visible only while IsWorking is true.
        /// </summary>
        public bool IsWorking
        {
            get
            {
                lock (syncRoot)
                {
                    return this.isWorking;
                }
            }

            set
            {
                lock (syncRoot)
                {
                    this.isWorking = value;

                    icon.Visible = value;
                    timer.Enabled = value;
                }
            }
        }

        /// <summary>
        /// Static, so every instance shares it. The worker writes it, and timer_Tick copies it to
        /// the menu and icon text once a second.
        /// </summary>
        private static string StateMessage = "";
        /// <summary>
        /// Byte length of the encrypted file being uploaded; zero until UploadFile measures it.
        /// </summary>
        private long Size { get; set; }
        /// <summary>
        /// Bytes the server already holds, then advanced by each chunk that is accepted.
        /// </summary>
        private long TotalRead { get; set; }

        private NotifyIcon icon = new NotifyIcon();
        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

        public InterviewUploader()
        {
            InitialiseComponent();
        }

        /// <summary>
        /// Builds a menu with the status line, a separator, suspend and abort. It then sets a 1000
        /// ms timer, leaves both the timer and the icon hidden until IsWorking turns true, and
        /// resets the flags.
        /// </summary>
        private void InitialiseComponent()
        {
            mAbort = new ToolStripMenuItem("Feltöltés végleges megszakítása", null, mAbort_Click);
            mSuspend = new ToolStripMenuItem("Feltöltés felfüggesztése", null, mSuspend_Click);
            mStatus = new ToolStripMenuItem() { Enabled = false };

            icon.ContextMenuStrip = new ContextMenuStrip() { Items = { mStatus, new ToolStripSeparator(), mSuspend, mAbort } };
            icon.Icon = ResourceHelper.Icons["BravaTro.ico"];
            icon.Visible = false;

            timer.Interval = 1000;
            timer.Tick += new System.EventHandler(timer_Tick);
            timer.Enabled = false;

            Reset();
        }

        /// <summary>
        /// Called from the constructor and from each InitUpload, so an abort or suspend from a
        /// previous run cannot stop a new one.
        /// </summary>
        private void Reset()
        {
            mAbort.Enabled = true;
            mSuspend.Enabled = true;
            icon.ContextMenuStrip.Enabled = true;

            this.abort = false;
            this.suspend = false;
            this.IsSuccess = false;
        }

        /// <summary>
        /// The menu is disabled while the confirmation is open, so no second choice can be made. On
        /// Yes it stays disabled and the flag is set. On No it is enabled again.
        /// </summary>
        private void mAbort_Click(Object sender, EventArgs args)
        {
            icon.ContextMenuStrip.Enabled = false;

            if (DialogResult.Yes == NotificationForm.ShowDialog("Egészen biztos benne, hogy véglegesen meg akarj a szakítani az interjú feltöltését?", true))
            {
                abort = true;
            }
            else
            {
                icon.ContextMenuStrip.Enabled = true;
            }
        }

        /// <summary>
        /// Follows the same pattern as mAbort_Click but sets suspend. Suspend leads to
        /// AbortException(true), which keeps the files and the startup shortcut.
        /// </summary>
        void mSuspend_Click(Object sender, EventArgs args)
        {
            icon.ContextMenuStrip.Enabled = false;

            if (DialogResult.Yes == NotificationForm.ShowDialog("Fel akarja függeszteni az interjú feltöltését? A feltöltés az alkalmazás újraindításakor, vagy a következő belépéskor automatikusan folytatódni fog.", true))
            {
                suspend = true;
            }
            else
            {
                icon.ContextMenuStrip.Enabled = true;
            }
        }

        //Ezzel jelezhető a GUI felé, hogy a start felugró ablak miatt egy újabb indításnál nem kell elindítani a service-t, csak a tálcán jelezni, hogy dolgozik.
        public bool IsUploadAvailable()
        {
            // True whenever the code file exists, whatever the state of the key or the encrypted
            // file.
            if (File.Exists(Path.Combine(Settings.Default.WorkingDirectory, Constants.InterviewCodeFile)))
            {
                return true;
            }
            return false;
        }

        //Belső, a feltöltés "fő" szálja.
        public void InitUpload()
        {
            // The check and the claim happen under one lock, so a second call while the worker
            // runs returns at once instead of starting another thread.
            lock (syncRoot)
            {
                if (this.IsWorking)
                {
                    return;
                }

                this.IsWorking = true;
            }

            Reset();

            // The startup shortcut gets the upload switch, so an interrupted upload resumes at the
            // next launch. It is removed on success or on an abort that does not allow continuing.
            ApplicationHelper.RegisterStartup(Constants.StartupSwitchUpload);

            // Processes pending UI messages, so the icon that IsWorking just made visible is drawn
            // before the worker starts.
            Application.DoEvents();
            ApplicationHelper.UploaderThread = new Thread(ProcessFiles);
            ApplicationHelper.UploaderThread.Start();
        }


        /// <summary>
        /// The whole sequence runs again after each WebException. Files already handled are gone by
        /// then, so a rerun skips their steps: the key file is deleted after encoding and the
        /// password file after registration.
        /// </summary>
        private void ProcessFiles()
        {
            int tries = 0;

            string keyFile = Path.Combine(Settings.Default.WorkingDirectory, Constants.InterviewKeyFile);
            string codeFile = Path.Combine(Settings.Default.WorkingDirectory, Constants.InterviewCodeFile);
            string passwordFile = Path.Combine(Settings.Default.WorkingDirectory, Constants.InterviewPasswordFile);
            string encryptedFile = Path.Combine(Settings.Default.WorkingDirectory, Constants.EncryptedFile);

            try
            {
                bool uploaded = false;
                while (!uploaded)
                {
                    try
                    {
                        //Ha szinkronizációs igénnyel lép be a felhasználó, meglévő fájlokat kell ellenőrzni.
                        bool encoded = false;
                        bool finishNeeded = false;
                        // Encoding is needed only while the key file exists. Deleting the key
                        // afterwards keeps a rerun from encoding again.
                        if (File.Exists(keyFile) && File.Exists(codeFile))
                        {
                            this.ShowMessage("Valmera interjú vágása és titkosítása");
                            long interviewCode = long.Parse(File.ReadAllText(codeFile));
                            byte[] key = File.ReadAllBytes(keyFile);
                            EncodeInterview(interviewCode, key);
                            File.Delete(keyFile);
                            encoded = true;
                        }

                        // Registers the hash of the encrypted file with the service. finishNeeded
                        // then makes UploadFile insist that both files exist.
                        if (File.Exists(codeFile) && File.Exists(passwordFile) && File.Exists(encryptedFile))
                        { //Lezárt interjú befejezése, ha még nem sikerült.
                            long interviewCode = long.Parse(File.ReadAllText(codeFile));
                            string password = File.ReadAllText(passwordFile);
                            StateMessage = "Lezárt interjú regisztrálása";
                            MKService service = new MKService();
                            service.SetInterviewFinished(interviewCode, password, EncryptionHelper.GetShaHash(encryptedFile));
                            File.Delete(passwordFile);
                            finishNeeded = true;
                        }
                        else if (encoded)
                        { //Ilyennek LENNIE KELL! hiszen kézzel is lehet titkosítani.
                            // Not continuable, so the catch below clears the working directory and
                            // removes the startup shortcut.
                            throw new AbortException(false, "Nem találom az interjú regisztrációjához szükséges fájlokat");
                        }

                        //Itt lehet, hogy egyszerűen csak lezajlott egy feltöltés (nem szinkron), de még regisztrálni kellett vele valamit.
                        this.UploadFile(encryptedFile, codeFile, finishNeeded);
                        uploaded = true;
                    }
                    catch (WebException wex)
                    { //Ellenőrizzük, hogy van-e a gépnek kapcsolata.
                        // When the ping also fails, a warning is shown and the thread blocks until
                        // the service answers. The attempt is counted either way.
                        if (!NetworkHelper.CheckInternetConnection())
                        {
                            StateMessage = "Nincs internetkapcsolat";
                            this.ShowError("Jelenleg nincs internetkapcsolata, vagy a szerver nem érhető el, ezért az interjú feltöltése szünetel.");
                            NetworkHelper.WaitForInternetConnection();
                        }
                        // tries counts WebExceptions across the whole run. The 20th one ends the
                        // run with AbortException(true), which keeps the files and the startup
                        // shortcut for the next start.
                        if (++tries == 20)
                        { //Nem sikerült feltölteni az interjút, beadjuk a kulcsot.
                            ErrorReport.WriteError("Az internetkapcsolat megbízhatatlansága miatt az interjú feltöltése a gép következő indulásáig leállt.", wex);
                            throw new AbortException(true, "Az internetkapcsolat megbízhatatlansága miatt az interjú feltöltése a gép következő indulásáig leállt.");
                        }
                    }
                }

                // Success: the startup shortcut is no longer needed.
                ApplicationHelper.UnRegisterStartup();
                this.IsSuccess = true;
                this.IsWorking = false;
            }
            catch (AbortException aex)
            {
                if (!aex.AllowContinue) //Ki kell ürítenünk a titkosítónak szobát biztosító mappát.
                {
                    FileHelper.CleanWorkingDirectory();
                    ApplicationHelper.UnRegisterStartup();
                }

                this.IsSuccess = false;
                this.IsWorking = false;
            }
            catch (ThreadAbortException)
            {
            }
            catch (ThreadInterruptedException)
            {
            }
            catch (UserException uex)
            {
                // UserException carries a message for the user, such as a failed encoding, so it
                // is shown as a dialog rather than logged.
                NotificationForm.ShowDialog(uex.Message);
                this.IsSuccess = false;
                this.IsWorking = false;
            }
            catch (Exception ex)
            {
                // Any other failure, including ten rejected chunks in UploadFile, is logged and
                // shuts down the whole application.
                ErrorReport.WriteError("Az Valmera feltöltő komponens váratlan hibát észlelt, ezért az alkalmazás az interjú védelmében leáll.", ex);
                this.IsWorking = false;
                ApplicationHelper.Exit();
            }
        }


        /// <summary>
        /// Polls the encoder every 200 ms and copies its message and percentage into StateMessage,
        /// for example "message\r\n42%". While either flag is set, Abort is requested on every poll
        /// until the encoder reports finished.
        /// </summary>
        private void EncodeInterview(long interviewCode, byte[] encryptionKey)
        {
            //A kódoló objektum létrehozása és aszinkron feladat elindítása.
            InterviewEncoder encoder = new InterviewEncoder();
            encoder.Start(interviewCode, encryptionKey);

            while (!encoder.IsFinished)
            {
                StateMessage = string.Format("{0}\r\n{1}%", encoder.StateMessage, encoder.Progress);
                Thread.Sleep(200);

                if (suspend || abort)
                {
                    encoder.Abort();
                }
            }

            if (!encoder.IsEncodingSuccessful)
            {
                // A stopped encode throws AbortException(suspend): a suspend keeps the files so work
                // resumes later, and an abort clears them.
                if (suspend || abort)
                {
                    throw new AbortException(suspend);
                }
                else
                {
                    // A failure with no flag set becomes a UserException, which ProcessFiles shows
                    // as a dialog.
                    throw new UserException("A kódolás nem sikerült");
                }
            }
        }



        /// <summary>
        /// When mustExist is true, a missing file throws FileNotFoundException. Otherwise a missing
        /// file only means there is nothing to upload. The method asks the server how many bytes it
        /// holds and sends the rest in UploadPackageSize chunks. It then calls FinishUpload and
        /// deletes the local files.
        /// </summary>
        private void UploadFile(string encryptedFile, string codeFile, bool mustExist)
        {
            this.Size = 0;
            this.TotalRead = 0;
            this.icon.Text = "Ready";

            if (!File.Exists(encryptedFile) && mustExist)
            {
                throw new FileNotFoundException("Nem találtam a feltöltendő titkosított videót");
            }
            if (!File.Exists(codeFile) && mustExist)
            {
                throw new FileNotFoundException("Nem találtam a feltöltendő titkosított videóhoz tartozó leíró adatokat");
            }

            if (!File.Exists(encryptedFile) || !File.Exists(codeFile))
            {
                return;
            }

            byte[] fileHash = EncryptionHelper.GetShaHash(encryptedFile);
            long interviewCode = long.Parse(File.ReadAllText(codeFile));

            //Kíderítjük a TotalSize és a TotalRead értékeket.
            try
            {

                // The server's answer is the resume offset. A fresh upload starts at 0.
                this.TotalRead = service.GetUploadStatus(interviewCode, fileHash);
            }
            catch (SoapException sex)
            {
                        // An unknown interview code or a hash mismatch goes to DeleteInterview,
                        // which always throws AbortException. Other error codes are rethrown to
                        // ProcessFiles.
                        switch (ExceptionHelper.GetErrorCode(sex))
                        {
                            case ErrorCode.NonExistentInterviewCode:
                                this.DeleteInterview("A feltöltendő interjú azonsítója ({0}) érvénytelen. Törölhetem az interjút?", encryptedFile, codeFile, interviewCode);
                                return;
                            case ErrorCode.InvalidHash:
                                this.DeleteInterview("A feltöltendő interjú ({0}) megsérült, vagy manipulálták azt, ezért nem tölthető fel. Törölhetem az interjút?", encryptedFile, codeFile, interviewCode);
                                return;
                            default:
                                throw;
                        }
            }

            // This check stops the code from opening a file that is gone.
            if (!File.Exists(encryptedFile))
            {
                return;
            }

            this.Size = new FileInfo(encryptedFile).Length;
            // If the server already holds the whole file, no chunk is sent and the method goes
            // straight to FinishUpload.
            if (this.TotalRead < this.Size)
            {
                if (this.TotalRead == 0)
                {
                    this.ShowMessage("Megkezdődött az interjú feltöltése");
                }
                else
                {
                    this.ShowMessage("Folytatódik az interjú feltöltése");
                }

                byte[] buffer = new byte[Constants.UploadPackageSize];
                using (FileStream fs = new FileStream(encryptedFile, FileMode.Open, FileAccess.Read))
                {
                    if (this.TotalRead > 0)
                    {
                        // Skips the bytes the server already has, so a resumed upload sends only
                        // the rest.
                        fs.Seek(this.TotalRead, SeekOrigin.Begin);
                    }


                    int readItems = 0;
                    while ((readItems = fs.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        long size = this.Size == 0 ? 1 : this.Size;

                        // Example: TotalRead 52428800 of Size 209715200 gives "25%" and "(50
                        // MB/200 MB". Integer division rounds down.
                        StateMessage = string.Format("Valmera feltöltés {0}%\r\n({1} MB/{2} MB",
                            (100 * this.TotalRead) / size,
                            this.TotalRead / 1024 / 1024,
                            this.Size / 1024 / 1024);

                        int tries = 0;
                        // Success sets tries to -1, which ends the loop. InvalidBufferHash resends
                        // the same buffer, up to 10 times. Abort and suspend are checked before
                        // each attempt.
                        while (tries >= 0 && tries < 10)
                        {
                            try
                            {
                                if (abort || suspend)
                                {
                                    throw new AbortException(suspend);
                                }
                                // readItems tells the service how many leading bytes of the buffer
                                // are real. The last chunk is usually shorter than the buffer.
                                service.UploadInterviewPart(interviewCode, fileHash, buffer, EncryptionHelper.GetShaHash(buffer), readItems);
                                tries = -1;
                            }
                            catch (SoapException sex)
                            {
                                switch (ExceptionHelper.GetErrorCode(sex))
                                {
                                    case ErrorCode.InvalidBufferHash:
                                        tries++;
                                        continue;
                                    case ErrorCode.NonExistentInterviewCode:
                                        // The stream is closed first so DeleteInterview can delete
                                        // the file.
                                        fs.Close();
                                        this.DeleteInterview("A feltöltendő interjú azonsítója ({0}) érvénytelen. Törölhetem az interjút?", encryptedFile, codeFile, interviewCode);
                                        return;
                                    case ErrorCode.InvalidHash:
                                        fs.Close();
                                        this.DeleteInterview("A feltöltendő interjú ({0}) megsérült, vagy manipulálták azt, ezért nem tölthető fel. Törölhetem az interjút?", encryptedFile, codeFile, interviewCode);
                                        return;
                                    default:
                                        throw;
                                }
                            }
                        }

                        // tries is 10 only after ten rejections in a row. This plain Exception
                        // reaches the last catch in ProcessFiles, which exits the application.
                        if (tries == 10)
                        {
                            throw new Exception("Nem sikerült a fáljrészlet feltöltése");
                        }

                        // Advanced only after a chunk is accepted, so the progress text never
                        // counts a rejected chunk.
                        this.TotalRead = this.TotalRead + readItems;
                    }
                }
            }

            try
            {
                // Tells the service the whole file has arrived. Its errors map the same way as
                // GetUploadStatus errors.
                service.FinishUpload(interviewCode, fileHash);
            }
            catch (SoapException sex)
            {
                switch (ExceptionHelper.GetErrorCode(sex))
                {
                    case ErrorCode.NonExistentInterviewCode:
                        this.DeleteInterview("A feltöltött interjú azonsítója ({0}) érvénytelen. Törölhetem az interjút?", encryptedFile, codeFile, interviewCode);
                        return;
                    case ErrorCode.InvalidHash:
                        this.DeleteInterview("A feltöltött interjú ({0}) megsérült, vagy manipulálták azt, ezért a feltöltés nem zárható le. Törölhetem az interjút?", encryptedFile, codeFile, interviewCode);
                        return;
                    default:
                        throw;
                }
            }


            this.ShowMessage("Az interjú feltöltése befejeződött");

            //Zárásként töröljük az interjú fájlokat.
            try
            {
                // A failed delete is only logged; the upload still counts as done.
                if (File.Exists(encryptedFile))
                {
                    File.Delete(encryptedFile);
                }
                if (File.Exists(codeFile))
                {
                    File.Delete(codeFile);
                }
            }
            catch (System.Exception ex)
            {
                ErrorReport.WriteError("A fájlok törlése sikertelen", ex);
            }

            Application.DoEvents();
            // Holds the worker for five seconds after the completion balloon, which delays
            // IsWorking turning false and the icon hiding.
            Thread.Sleep(5000);
        }

        /// <summary>
        /// Deletes the encrypted and code files only if the user agrees. The default button is No,
        /// so an accidental Enter keeps the interview. Either way the upload stops: a kept
        /// interview is tried again on the next start, a deleted one is over.
        /// </summary>
        private void DeleteInterview(string message, string file, string codeFile, long interviewCode)
        {
            // The AbortException flag is whether the encrypted file still exists. A kept file, or
            // one whose delete failed, keeps the directory and the startup shortcut. A deleted one
            // makes ProcessFiles clean the directory.
            if (DialogResult.Yes == MessageBox.Show(
                                    string.Format(message, StringHelper.FormatInterviewCode(interviewCode)),
                                    "Interjú törlése",
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Error,
                                    MessageBoxDefaultButton.Button2))
            {
                try
                {
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                    if (File.Exists(codeFile))
                    {
                        File.Delete(codeFile);
                    }
                }
                catch (System.Exception ex)
                {
                    ErrorReport.WriteError("A fájlok törlése sikertelen", ex);
                }
            }
            throw new AbortException(File.Exists(file));
        }


        private void timer_Tick(object sender, EventArgs e)
        {
            this.UpdateText();
        }

        /// <summary>
        /// While idle it blanks the icon text and leaves the menu status line unchanged.
        /// </summary>
        private void UpdateText()
        {
            if (this.IsWorking)
            {
                this.mStatus.Text = StateMessage;
                icon.Text = StateMessage;
                return;
            }

            icon.Text = "";
        }


        private void ShowMessage(string message)
        {
            // Hides and re-shows the icon before the balloon, and blocks the calling thread about
            // one second in total.
            icon.Visible = false;
            icon.Visible = true;
            System.Threading.Thread.Sleep(500);
            
            icon.ShowBalloonTip(30000, "Valmera feltöltés", message, ToolTipIcon.Info);
            
            Application.DoEvents();
            System.Threading.Thread.Sleep(500);
        }

        private void ShowError(string message)
        {
            icon.Visible = false;
            icon.Visible = true;
            icon.ShowBalloonTip(30000, "Valmera feltöltés", message, ToolTipIcon.Warning);

            Application.DoEvents();
            System.Threading.Thread.Sleep(1000);
        }

        /// <summary>
        /// Pumps UI messages every 250 ms, so the status timer keeps ticking. It returns once
        /// ProcessFiles clears IsWorking after success or a handled failure.
        /// </summary>
        public void WaitForFinished()
        {
            while (this.IsWorking)
            {
                Application.DoEvents();
                Thread.Sleep(250);
            }
        }

    }
}
