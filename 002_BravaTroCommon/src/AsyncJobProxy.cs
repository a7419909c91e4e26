/*
 * Runs an Expression Encoder job on its own thread and reports its progress as whole percents. The
 * constructor subscribes to the job's progress event. EncodeAsync starts the thread, and it may be
 * called only once. StartEncodeAsync records any exception message, sets Progress to 100 and
 * raises Finished. WaitForFinished polls until that thread has ended, so callers must call
 * EncodeAsync before it, because it reads encodingThread. Dispose disposes the job under a lock
 * and clears the reference.
 */
using Microsoft.Expression.Encoder;
using System;
using System.Threading;

namespace BravaTro.Common
{
    public class AsyncJobProxy : IDisposable
    {
        

        public Thread encodingThread;
        /// <summary>
        /// Guards only the disposal of job, so two Dispose calls dispose it at most once.
        /// </summary>
        Object syncRoot = new object();
        Job job;

        public event EventHandler Finished;
        public event ProgressEvent ProgressChanged;

        private AsyncJobProxy(Job job)
        {
            Progress = 0;
            ErrorMessage = null;            
            this.job = job;
            this.job.EncodeProgress += new EventHandler<EncodeProgressEventArgs>(job_EncodeProgress);
        }

        

        public AsyncJobProxy(Job job, ProgressEvent progressChanged):
            this(job)
        {
            ProgressChanged += progressChanged;                                    
        }        

        public String ErrorMessage
        {
            get; private set;
        }

        public int Progress
        {
            get; private set;
        }

        void job_EncodeProgress(object sender, EncodeProgressEventArgs e)
        {
            // Fires ProgressChanged only when the truncated percent changes: reports of 12.3 and
            // then 12.9 both become 12, so only the first raises the event.
            if (Progress != (int)e.Progress)
            {
                Progress = (int)e.Progress;
                if (this.ProgressChanged != null)
                {
                    this.ProgressChanged(Progress);
                }
            }
        }

        public void WaitForFinished()
        {
            // Polls rather than blocking on the thread; it returns once the encoding thread has
            // ended, so ErrorMessage is set and Finished raised, even when encoding fails. The job
            // may report 100 percent while it is still encoding.
            while (encodingThread.IsAlive)
            {
                Thread.Sleep(250);
            }
        }

        public void EncodeAsync()
        {
            // A second call throws, even after the first thread has ended.
            if (encodingThread != null)
            {
                throw new InvalidOperationException("Az EncodeAsync függvényt csak egyszer lehet meghívni.");
            }

            encodingThread = new Thread(StartEncodeAsync);
            encodingThread.Start();
        }

        public void Abort()
        {
            // Once the finally block has set Progress to 100, Abort does nothing.
            if (Progress < 100)
            {
                job.CancelEncode();
            }
        }

        private void StartEncodeAsync()
        {
            try
            {
                job.Encode();
            }
            catch (Exception e)
            {
                this.ErrorMessage = e.Message;
            }
            finally
            {
                // Set in finally so the progress ends at 100 on success, failure and cancellation
                // alike.
                Progress = 100;
                if (Finished != null)
                {
                    Finished(this, EventArgs.Empty);
                }
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            lock (syncRoot)
            {
                if (job != null)
                {
                    job.Dispose();
                    job = null;                
                }
            }
        }

        #endregion
    }

    
}
