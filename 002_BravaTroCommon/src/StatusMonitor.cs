using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace BravaTro.Common
{
    /// <summary>
    /// The display's state log: the lines written by the host and a mirror of its queued actions,
    /// kept in memory (the last MaxLines lines) and written to the trace listeners. It has no
    /// window of its own, so HWnd is IntPtr.Zero.
    /// </summary>
    public static class StatusMonitor
    {
        const int MaxLines = 1000;
        static readonly object syncRoot = new object();
        static readonly LinkedList<string> lines = new LinkedList<string>();
        static readonly LinkedList<DisplayActionEnum> queue = new LinkedList<DisplayActionEnum>();

        public static IntPtr HWnd
        {
            get { return IntPtr.Zero; }
        }

        /// <summary>
        /// The lines kept, oldest first.
        /// </summary>
        public static string[] Lines
        {
            get { lock (syncRoot) { return new List<string>(lines).ToArray(); } }
        }

        /// <summary>
        /// The actions queued on the display, head first.
        /// </summary>
        public static DisplayActionEnum[] Queue
        {
            get { lock (syncRoot) { return new List<DisplayActionEnum>(queue).ToArray(); } }
        }

        public static void WriteLine(string line)
        {
            line = DateTime.Now.ToString("HH:mm:ss.fff") + " [" + Thread.CurrentThread.ManagedThreadId + "] " + line;
            lock (syncRoot)
            {
                lines.AddLast(line);
                if (lines.Count > MaxLines)
                    lines.RemoveFirst();
            }
            Trace.WriteLine(line, "StatusMonitor");
        }

        public static void Enqueue(DisplayActionEnum action)
        {
            lock (syncRoot)
                queue.AddLast(action);
            WriteLine("Enqueued " + action);
        }

        public static void Dequeue()
        {
            lock (syncRoot)
            {
                if (queue.Count > 0)
                    queue.RemoveFirst();
            }
        }

        /// <summary>
        /// The head of the queue goes to its back, as the host does while playback is paused.
        /// </summary>
        public static void Rotate()
        {
            lock (syncRoot)
            {
                if (queue.Count > 1)
                {
                    DisplayActionEnum head = queue.First.Value;
                    queue.RemoveFirst();
                    queue.AddLast(head);
                }
            }
        }
    }
}
