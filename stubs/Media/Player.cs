// Stand-in for Windows Media Player (WMPLib, AxWMPLib). AxHost hangs under Mono, so the player is a
// plain Control that "plays" a stand-in media file for its duration, paints its name and progress,
// and reports Playing, Paused, MediaEnded, Stopped and Ready (after close()) like WMP does.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Expression.Encoder;
using WMPLib;

namespace WMPLib
{
    /// <summary>
    /// Only six of WMP's play states are here; WMP's own enum also has ScanForward, ScanReverse,
    /// Buffering, Waiting, Transitioning and Reconnecting.
    /// </summary>
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3,
        wmppsMediaEnded = 8,
        wmppsReady = 10
    }

    /// <summary>
    /// WMP's controls interface also has stop, currentPosition and more; only play and pause exist
    /// here.
    /// </summary>
    public interface IWMPControls
    {
        void play();
        void pause();
    }
}

namespace AxWMPLib
{
    public class _WMPOCXEvents_PlayStateChangeEvent
    {
        public int newState;

        public _WMPOCXEvents_PlayStateChangeEvent(int newState)
        {
            this.newState = newState;
        }
    }

    public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(object sender, _WMPOCXEvents_PlayStateChangeEvent e);

    public class AxWindowsMediaPlayer : Control, ISupportInitialize, IWMPControls
    {
        private readonly Stopwatch clock = new Stopwatch();
        private readonly Timer timer = new Timer { Interval = 40 };
        private string url = "";
        private long duration;

        public AxWindowsMediaPlayer()
        {
            BackColor = Color.Black;
            ForeColor = Color.White;
            DoubleBuffered = true;
            timer.Tick += (s, e) => Tick();
        }

        public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;

        public AxHost.State OcxState { get; set; }

        public WMPPlayState playState { get; private set; }

        public IWMPControls Ctlcontrols
        {
            get { return this; }
        }

        /// <summary>Opens a media file; an empty string closes the current one.</summary>
        public string URL
        {
            get { return url; }
            // Setting URL leaves the player Ready until play() is called, whereas WMP with its
            // default autoStart starts playing the new media by itself.
            set
            {
                close();
                url = value ?? "";
                if (url.Length > 0)
                {
                    try { duration = StandinMedia.ReadDuration(url); }
                    catch (Exception) { duration = 0; } // unreadable media ends at once
                    if (playState != WMPPlayState.wmppsReady)
                        SetState(WMPPlayState.wmppsReady);
                }
                Invalidate();
            }
        }

        public void close()
        {
            timer.Stop();
            clock.Reset();
            url = "";
            if (playState == WMPPlayState.wmppsPlaying || playState == WMPPlayState.wmppsPaused)
                SetState(WMPPlayState.wmppsStopped);
            if (playState != WMPPlayState.wmppsUndefined && playState != WMPPlayState.wmppsReady)
                SetState(WMPPlayState.wmppsReady);
            Invalidate();
        }

        void IWMPControls.play()
        {
            if (url.Length == 0 || playState == WMPPlayState.wmppsPlaying)
                return;
            if (playState != WMPPlayState.wmppsPaused)
                clock.Reset();
            clock.Start();
            timer.Start();
            SetState(WMPPlayState.wmppsPlaying);
        }

        void IWMPControls.pause()
        {
            if (playState != WMPPlayState.wmppsPlaying)
                return;
            clock.Stop();
            timer.Stop();
            SetState(WMPPlayState.wmppsPaused);
        }

        private void Tick()
        {
            Invalidate();
            if (clock.ElapsedMilliseconds < duration)
                return;
            timer.Stop();
            clock.Stop();
            SetState(WMPPlayState.wmppsMediaEnded);
            if (playState == WMPPlayState.wmppsMediaEnded)
                SetState(WMPPlayState.wmppsStopped);
        }

        private void SetState(WMPPlayState state)
        {
            playState = state;
            var handler = PlayStateChange;
            if (handler == null)
                return;
            if (IsHandleCreated && InvokeRequired)
                BeginInvoke(handler, this, new _WMPOCXEvents_PlayStateChangeEvent((int)state));
            else
                handler(this, new _WMPOCXEvents_PlayStateChangeEvent((int)state));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (url.Length == 0)
                return;
            var r = ClientRectangle;
            long position = Math.Min(clock.ElapsedMilliseconds, duration);
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            using (var font = new Font(FontFamily.GenericSansSerif, 16))
                e.Graphics.DrawString(Path.GetFileName(url) + "\n" + TimeSpan.FromMilliseconds(position).ToString(@"m\:ss")
                    + " / " + TimeSpan.FromMilliseconds(duration).ToString(@"m\:ss"), font, Brushes.White, r, format);
            if (duration > 0)
                e.Graphics.FillRectangle(Brushes.SteelBlue, r.Left, r.Bottom - 8, (int)(r.Width * position / duration), 8);
        }

        public void BeginInit() { }

        public void EndInit() { }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
