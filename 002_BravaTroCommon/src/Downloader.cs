/*
 * Copies remote media into the working directory in two ways: a background prefetch thread fed by
 * a queue, and the blocking static Download. Two static markers, downloadFile for the prefetch
 * thread and staticDownloadFile for Download, are set under syncRoot. This keeps the two paths
 * from fetching the same URL together, and each side sleeps in a loop while the other holds that
 * URL. Question items are held aside and move to the prefetch queue only through EnqueueQuestions.
 * Constructing a Downloader starts the thread and stores it in ApplicationHelper.DownloaderThread,
 * which Stop aborts.
 */
using System.Collections.Generic;
using System;
using System.Net;
using System.IO;
using System.Linq;
using System.Threading;
using BravaTro.Common.Properties;

namespace BravaTro.Common
{
    public class Downloader
    {
        /// <summary>
        /// Serves as both the prefetch queue and the lock object for every queue operation.
        /// </summary>
        private Queue<Play> steps = new Queue<Play>();
        private Queue<Play> questions = new Queue<Play>();

        #region Static members

        static object syncRoot = new object();
        static WebClient staticWebClient = new WebClient();
        static string staticDownloadFile;
        /// <summary>
        /// URL the prefetch thread is currently fetching, or null. It is static so that Download
        /// can see it.
        /// </summary>
        static string downloadFile;

        #endregion

        public Downloader()
        {
            ApplicationHelper.DownloaderThread = new Thread(Prefetch);
            ApplicationHelper.DownloaderThread.IsBackground = true;
            ApplicationHelper.DownloaderThread.Start();
        }

        public void Prefetch()
        {
            try
            {
                WebClient webClient = new WebClient();
                while (true)
                {
                    while (steps.Count > 0)
                    {
                        Play step = Dequeue();

                        if (!step.IsLocal)
                        {
                            String downloadFileName = Path.Combine(Settings.Default.WorkingDirectory, Path.GetFileName(step.FileName));

                            lock (syncRoot)
                            {
                                // Claims the URL only when no local copy exists yet and Download
                                // is not already fetching it.
                                if (!File.Exists(downloadFileName) && staticDownloadFile != step.FileName)
                                {
                                    downloadFile = step.FileName;
                                }
                            }

                            if (downloadFile != null)
                            {
                                try
                                {
                                    webClient.DownloadFile(step.FileName, downloadFileName);
                                }
                                catch (Exception)
                                {
                                }
                            }
                            else
                            {
                                // Not claimed: waits until a concurrent static Download of the
                                // same URL has finished.
                                while (staticDownloadFile == step.FileName)
                                {
                                    System.Threading.Thread.Sleep(50);
                                }
                            }

                            // The Play is pointed at the local copy only when the file now exists.
                            // A swallowed download error leaves its URL in place.
                            if (File.Exists(downloadFileName))
                            {
                                step.FileName = downloadFileName;
                            }

                            lock (syncRoot)
                            {
                                downloadFile = null;
                            }

                        }
                    }

                    // When the queue is empty it is checked again once a second.
                    Thread.Sleep(1000);
                }
            }
            catch(ThreadAbortException)
            {}
            catch(Exception e)
            {
                // Any exception other than the abort raised by Stop is reported and ends the
                // application.
                ErrorReport.WriteError("A letöltő komponens váratlan hibát észlelt, ezért az alkalmazás leáll.", e);
                ApplicationHelper.Exit();
            }
        }        

        #region Static methods

        /// <summary>
        /// Returns the working-directory path named after the URL's last segment, so a URL ending
        /// in Intro1.wmv gives WorkingDirectory\Intro1.wmv. It fetches nothing when that file
        /// already exists. It throws when another static download is in progress.
        /// </summary>
        public static String Download(String url)
        {
            String downloadFileName = Path.Combine(Settings.Default.WorkingDirectory, Path.GetFileName(url));
            bool isClaimed = false;

            lock (syncRoot)
            {
                //Check if there is another download
                if (staticDownloadFile != null)
                {
                    throw new InvalidOperationException("Only one static download is allowed");
                }
                //Set the static download
                else if (!File.Exists(downloadFileName) && downloadFile != url)
                {
                    staticDownloadFile = url;
                    isClaimed = true;
                }
            }

            if (isClaimed)
            {
                try
                {
                    staticWebClient.DownloadFile(url, downloadFileName);
                }
                finally
                {
                    // A failed download clears the marker too, so later downloads can run.
                    lock (syncRoot)
                    {
                        staticDownloadFile = null;
                    }
                }
            }
            else
            {
                //If downloader downloads the file, wait here
                while (downloadFile == url)
                {
                    Thread.Sleep(50);
                }
            }

            return downloadFileName;
        }

        #endregion


        /// <summary>
        /// Clearing the queue under its lock before aborting keeps Enqueue from adding work
        /// mid-stop. Prefetch swallows the resulting ThreadAbortException.
        /// </summary>
        public void Stop()
        {
            lock (steps)
            {
                steps.Clear();
                ApplicationHelper.DownloaderThread.Abort();
            }
        }

        internal void Enqueue(Play step)
        {
            lock (steps)
            {
                // Local plays are never queued, and question plays wait in the questions queue.
                if (!step.IsLocal)
                {
                    if (step.IsQuestion)
                    {
                        questions.Enqueue(step);
                    }
                    else
                    {
                        steps.Enqueue(step);
                    }
                }
            }
        }

        internal Play Dequeue()
        {
            lock (steps)
            {
                Play step = steps.Dequeue();
                return step;
            }
        }

        internal void EnqueueQuestions(String questionInterval)
        {
            List<String> answerItemNames = ScenarioItem.ExpandInterval(questionInterval);
            
            foreach(Play play in questions)
            {
                // Matches the file name minus its extension and first character, so q012.wmv gives
                // 012, against the names ExpandInterval returns. Matched plays stay in questions,
                // so a later call can queue them again.
                if(answerItemNames.Contains(Path.GetFileNameWithoutExtension(play.FileName).Substring(1)))
                {
                    lock(steps)
                    {
                        steps.Enqueue(play);
                    }                    
                }
            }
        }
    }
}
