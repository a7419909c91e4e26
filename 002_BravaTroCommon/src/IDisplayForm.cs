using System;
using BravaTro.Common.SnapIn;

namespace BravaTro.Common
{
    /// <summary>
    /// The display a scenario plays, records and shows snap-ins on. Actions are queued and run in
    /// order; PlaybackFinished tells the scenario that a clip has ended.
    /// </summary>
    public interface IDisplayForm
    {
        void EnqueueAction(DisplayActionEnum action);
        void EnqueueAction(DisplayActionEnum action, string parameter);
        void EnqueueAction(DisplayActionEnum action, SnapInBase snapIn);

        event EventHandler PlaybackFinished;

        /// <summary>
        /// Stops processing the queued actions for good (the interview ends).
        /// </summary>
        void Stop();

        string Text { get; set; }
        string TimerText { get; set; }
        string IndexText { get; set; }
    }
}
