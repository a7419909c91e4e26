/*
 * Holds process-wide application state: an exit flag, four worker-thread slots, a single-instance
 * check and a startup-folder shortcut. Threads yields whichever slots are filled. Exit uses that
 * list after it sets Exiting and waits, so it can stop every registered worker before it closes
 * the message loops. RegisterStartup and UnRegisterStartup pass the same executable path and link
 * name to Link.Update and differ only in the arguments and the last flag.
 */
namespace BravaTro.Common
{
    using System;
    using System.Threading;
    using System.Diagnostics;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using BravaTro.Common.ShellLinks;

    public static class ApplicationHelper
    {
        /// <summary>
        /// Set only by Exit and never cleared, so readers see true from the moment shutdown begins.
        /// </summary>
        public static bool Exiting
        {
            get;
            private set;
        }

        public static Thread UploaderThread
        { get; set; }

        public static Thread CaptureThread
        { get; set; }

        public static Thread DisplayMainLoopThread
        { get; set; }

        public static Thread DownloaderThread
        { get; set; }

        /// <summary>
        /// Yields each non-null slot lazily, in a fixed order: uploader, capture, display loop,
        /// downloader. With no thread registered the sequence is empty.
        /// </summary>
        public static IEnumerable<Thread> Threads
        {
            get
            {
                if (ApplicationHelper.UploaderThread != null)
                {
                    yield return ApplicationHelper.UploaderThread;
                }
                if (ApplicationHelper.CaptureThread != null)
                {
                    yield return ApplicationHelper.CaptureThread;
                }
                if (ApplicationHelper.DisplayMainLoopThread != null)
                {
                    yield return ApplicationHelper.DisplayMainLoopThread;
                }
                if (ApplicationHelper.DownloaderThread != null)
                {
                    yield return ApplicationHelper.DownloaderThread;
                }
            }
        }

        /// <summary>
        /// Compares the name of every running process with this one. It returns false at the first
        /// match that has a different Id, so two copies of the same executable count as two
        /// instances.
        /// </summary>
        public static bool IsSingleInstance
        {
            get
            {
                Process currentProcess = Process.GetCurrentProcess();

                foreach (Process process in Process.GetProcesses())
                {
                    if ((process.ProcessName == currentProcess.ProcessName) &&
                        (process.Id != currentProcess.Id))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        internal static void RegisterStartup(string arguments)
        {
            Link.Update(Environment.SpecialFolder.Startup, Application.ExecutablePath, "Valmera Interjúfeltöltés", arguments, true);
        }

        /// <summary>
        /// Uses the same link name as RegisterStartup, so it addresses the shortcut that
        /// RegisterStartup made.
        /// </summary>
        public static void UnRegisterStartup()
        {
            Link.Update(Environment.SpecialFolder.Startup, Application.ExecutablePath, "Valmera Interjúfeltöltés", "", false);
        }


        public static void Exit()
        {
            ApplicationHelper.Exiting = true;
            Thread.Sleep(1200); //Bízunk abban, hogy több szálból sem cselekednek több mint 1,2 mp-ig.


            // Any exception from IsAlive or Abort is swallowed, so one failing thread does not
            // keep the loop from the other threads or from Application.Exit.
            foreach (Thread thread in ApplicationHelper.Threads)
            {
                try
                {
                    if (thread.IsAlive)
                    {
                        thread.Abort();
                    }
                }
                catch (Exception)
                { }
            }

            Application.Exit();
        }
    }
}
