/*
 * Builds the interview video on a dedicated foreground thread. It gathers intro, question and
 * answer clips in the working directory, fetching the fixed clips through Downloader.Download,
 * then joins them into one file through AsyncJobProxy. It then encrypts that file with the given
 * key and deletes the source .wmv files. Progress maps encoding to 0–50 and encryption to 50–100,
 * while StateMessage names the current stage. Start works only once per instance. Callers poll
 * IsFinished and then read IsEncodingSuccessful. On a failure outside Abort it writes an error
 * report and also deletes the .tmp and .txt files.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Threading;
using System.Linq;
using System.Windows.Forms;
using BravaTro.Common.Properties;

namespace BravaTro.Common
{
    public class InterviewEncoder
    {
        private String stateMessage;
        public String StateMessage { 
            get { lock (syncRoot) { return stateMessage; } }
            set { lock (syncRoot) { stateMessage = value; } }
        }

        public bool IsEncodingSuccessful { get; private set; }

        private int progress;
        public int Progress { 
            get { lock(syncRoot) { return progress; } } 
            set { lock(syncRoot) { progress = value; } } 
        }

        /// <summary>
        /// Guards stateMessage, progress and isFinished, which the encoder thread writes and other
        /// threads read.
        /// </summary>
        Object syncRoot = new object();

        private bool isFinished;
        public bool IsFinished { get { lock (syncRoot) { return isFinished; } } }

        Thread encoderThread;

        public InterviewEncoder()
        {
            encoderThread = new Thread(StartEncoding); 
            encoderThread.Name = "Encoder thread";
            // A foreground thread keeps the process alive until encoding ends, unless Abort stops
            // it.
            encoderThread.IsBackground = false;
        }

        internal void Start(Int64 interviewCode, Byte[] encryptionKey)
        {
            lock (syncRoot)
            {
                // Start does nothing once the thread has been started, running or ended. A Thread
                // cannot be restarted, so Start succeeds only once per instance.
                if ((encoderThread.ThreadState & ThreadState.Unstarted) == ThreadState.Unstarted)
                {
                    isFinished = false;
                    encoderThread.Start(new EncodingInfo() { InterviewCode = interviewCode, EncryptionKey = encryptionKey });
                }
            }
        }

        private class EncodingInfo
        {
            public Int64 InterviewCode { get; set; }
            public Byte[] EncryptionKey { get; set; }
        }

        private bool isAborting = false;
        internal void Abort()
        {
            // Set before the abort so that StartEncoding's catch block skips the error report and
            // file deletion. The abort exception is caught by catch (Exception), which still marks
            // the encoder finished. The runtime then rethrows that exception when the block ends.
            isAborting = true;
            if (encoderThread != null && encoderThread.IsAlive)
            {                
                encoderThread.Abort();
            }
        }        

        private void StartEncoding(object encodingInfo)
        {
            try
            {
                IsEncodingSuccessful = false;
                Byte[] encryptionKey = ((EncodingInfo)encodingInfo).EncryptionKey;
                Int64 interviewCode = ((EncodingInfo)encodingInfo).InterviewCode;

                String workingDirectory = Settings.Default.WorkingDirectory;
                String encodedVideoFileName = Path.Combine(workingDirectory, Constants.VideoFile);
                String encodedEncryptedVideoFileName = Path.Combine(workingDirectory, Constants.EncryptedFile);       

                #region Preparing files, creating list

                StateMessage = "Szükséges fájlok letöltése";
                List<String> inputFiles = GetInputFiles();
                
                // No answer clips: the message box is shown from this worker thread. The run ends
                // as unsuccessful and deletes the .tmp and .txt files as well as the videos.
                if (inputFiles.Count == 0)
                {
                    MessageBox.Show("Ön nem adott lezárt választ az interjú során ezért interjúja nem került mentésre.");

                    StateMessage = "Kész";
                    Progress = 100;
                    IsEncodingSuccessful = false;
                    isFinished = true;

                    DeleteSourceVideoFiles(true);
                    return;
                }

                StateMessage = "Fájlok validálása";
                CheckFilesExist(inputFiles);

                #endregion

                #region Encoding the video

                StateMessage = "Videó szerkesztése";
                using (AsyncJobProxy encoding = EncoderHelper.StartEncodeAsync(inputFiles, encodedVideoFileName, new ProgressEvent(encoding_ProgressChanged)))
                {
                    // Returns only after the encoding thread has ended. An error message means
                    // Encode threw, and that error is rethrown here so the catch block handles
                    // cleanup; the using block then disposes the job.
                    encoding.WaitForFinished();
                    if (!String.IsNullOrEmpty(encoding.ErrorMessage))
                    {
                        throw new Exception("A kódolás sikertelen (" + encoding.ErrorMessage + ")");
                    }
                }

                #endregion

                #region Encrypting encoded video

                StateMessage = "Titkosítás";
                EncryptionHelper.Encrypt(encryptionKey, encodedVideoFileName, encodedEncryptedVideoFileName, new ProgressEvent(encryption_ProgressChanged));

                #endregion

                #region Delete source video and encoded file

                StateMessage = "Video fájlok törlése";
                // Passing false deletes only .wmv files, so after success the .tmp and .txt files
                // remain.
                DeleteSourceVideoFiles(false);                

                #endregion

                StateMessage = "Kész";
                Progress = 100;
                // Success is set first, under the lock that IsFinished reads, so a caller that
                // sees the encoder finished also sees the result.
                lock (syncRoot)
                {
                    IsEncodingSuccessful = true;
                    isFinished = true;
                }
            }
            catch (Exception e)
            {
                if (!isAborting)
                {
                    ErrorReport.WriteError("Hiba történt az Emléktrezor interjú titkosítása során, ezért interjúját biztonsági okokból töröljük.", e);
                    DeleteSourceVideoFiles(true);
                }

                StateMessage = "Kész";
                Progress = 100;
                IsEncodingSuccessful = false;
                isFinished = true;
            }          
        }

        private void DeleteSourceVideoFiles(bool deleteCodeFiles)
        {
            // Searches only the top level of the working directory.
            String[] tempVideos = Directory.GetFiles(Settings.Default.WorkingDirectory, "*.wmv");
            String[] codeFiles = Directory.GetFiles(Settings.Default.WorkingDirectory, "*.tmp");
            String[] textFiles = Directory.GetFiles(Settings.Default.WorkingDirectory, "*.txt");

            String[] filesNeedingDelete = tempVideos;
            if (deleteCodeFiles)
            {
                filesNeedingDelete = tempVideos.Concat(codeFiles).Concat(textFiles).ToArray();
            }

            foreach (String file in filesNeedingDelete)
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception e)
                {
                    // A file that cannot be deleted is reported, and the loop goes on to the next
                    // one.
                    ErrorReport.WriteError("Hiba a fájlok törlése során. A számítógép újraindítását követően újra megkíséreljük a törlésüket.", e);
                }
            }
        }

        private void encoding_ProgressChanged(int percentCompleted)
        {
            // Encoding fills the first half: 60 percent gives 60 * 50 / 100 = 30.
            Progress = percentCompleted * 50 / 100 + 0;
        }

        private void encryption_ProgressChanged(int percentCompleted)
        {
            // Encryption fills the second half: 60 percent gives 30 + 50 = 80.
            Progress = percentCompleted * 50 / 100 + 50;
        }

        private void CheckFilesExist(List<String> inputFiles)
        {
            foreach (String fileName in inputFiles)
            {
                if (!File.Exists(fileName))
                {
                    // Only the bare file name goes into the exception, and StartEncoding's catch
                    // block handles it.
                    throw new FileNotFoundException(
                        "Could not find a file neccessary to encode the interview",
                        Path.GetFileName(fileName));
                }
            }
        }

        /// <summary>
        /// Returns Intro1–3, then each sorted answer preceded by its question clip when that clip
        /// exists, then Outro1. For example, answers a001 and a003 with only q001.wmv present give
        /// Intro1, Intro2, Intro3, q001, a001, a003, Outro1. It returns an empty list when there
        /// are no answers.
        /// </summary>
        private List<string> GetInputFiles()
        {
            String inputFilesDirectory = Settings.Default.WorkingDirectory;
            String baseUrl = Settings.Default.MediaStoreUrl;
            
            List<String> answerFiles = new List<string>();

            foreach (String answerFile in Directory.GetFiles(inputFilesDirectory, "a???.wmv"))
            {
                answerFiles.Add(answerFile);
            }

            if (answerFiles.Count == 0)
            {
                return new List<String>();
            }

            answerFiles.Sort();
            
            List<string> inputFiles = new List<String>();

            // Each call blocks until its file is present. It throws if another static download is
            // already running.
            Downloader.Download(Path.Combine(baseUrl, "Intro1.wmv"));
            Downloader.Download(Path.Combine(baseUrl, "Intro2.wmv"));
            Downloader.Download(Path.Combine(baseUrl, "Intro3.wmv"));
            Downloader.Download(Path.Combine(baseUrl, "Outro1.wmv"));
            Downloader.Download(Path.Combine(baseUrl, "Outro2.wmv"));

            inputFiles.Add(Path.Combine(inputFilesDirectory, "Intro1.wmv"));
            inputFiles.Add(Path.Combine(inputFilesDirectory, "Intro2.wmv"));
            inputFiles.Add(Path.Combine(inputFilesDirectory, "Intro3.wmv"));

            // A final a999 answer gets q999 fetched first, so the loop below finds it as that
            // answer's question clip.
            if (answerFiles[answerFiles.Count - 1].EndsWith("a999.wmv"))
            {
                Downloader.Download(Path.Combine(baseUrl, "q999.wmv"));
            }

            foreach (String answerFile in answerFiles)
            {
                // Swaps the leading letter, so a012.wmv maps to q012.wmv.
                String questionFile = Path.Combine(inputFilesDirectory, "q" + Path.GetFileName(answerFile).Substring(1));
                if (File.Exists(questionFile))
                {
                    inputFiles.Add(questionFile);
                }
                inputFiles.Add(answerFile);
            }

            inputFiles.Add(Path.Combine(Settings.Default.WorkingDirectory, "Outro1.wmv"));

            return inputFiles;
        }
    }
}
