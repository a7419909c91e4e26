/*
 * Owns a LiveJob, forwarding start and stop; Dispose locks and nulls the job so repeated calls
 * dispose it once, after which Start or Stop fails.
 */
namespace BravaTro.Common
{
using System;
using Microsoft.Expression.Encoder.Live;

  public class LiveJobProxy : IDisposable
  {
    LiveJob job;
    object syncRoot = new object();

    public LiveJobProxy(LiveJob job)
    {
      this.job = job;
    }

    public void Start()
    {
      job.StartEncoding();
    }

    public void Stop()
    {
      if (job.IsCapturing)
      {
        job.StopEncoding();
      }
    }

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
  }
}
