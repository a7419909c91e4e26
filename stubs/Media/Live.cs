// Stand-in for Expression Encoder 4's Microsoft.Expression.Encoder.Live: a LiveJob "captures" the
// active device source into each FileArchivePublishFormat's file, a stand-in media file whose
// duration is the time spent encoding (pauses excluded); a PreviewWindow paints the device's name.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Expression.Encoder.Devices;

namespace Microsoft.Expression.Encoder.Live
{
    public class FileArchivePublishFormat
    {
        public string OutputFileName { get; set; }
    }

    public class PreviewWindow
    {
        private readonly Control control;
        private string text = "";

        public PreviewWindow(HandleRef handle)
        {
            // Expression Encoder's PreviewWindow renders the live video into the given window.
            // This one only paints text on the control it finds for the handle, and it does
            // nothing when no control is found.
            control = handle.Wrapper as Control ?? Control.FromHandle(handle.Handle);
        }

        internal void Show(string text)
        {
            if (control == null)
                return;
            control.Paint -= Paint;
            if (text != null)
                control.Paint += Paint;
            this.text = text;
            if (control.IsDisposed)
                return;
            if (control.IsHandleCreated && control.InvokeRequired)
                control.BeginInvoke(new MethodInvoker(control.Invalidate));
            else
                control.Invalidate();
        }

        private void Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.Clear(Color.FromArgb(40, 40, 48));
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            using (var font = new Font(FontFamily.GenericSansSerif, 14))
                e.Graphics.DrawString(text, font, Brushes.White, control.ClientRectangle, format);
        }
    }

    public class LiveDeviceSource
    {
        private PreviewWindow previewWindow;

        internal LiveDeviceSource(EncoderDevice video, EncoderDevice audio)
        {
            Devices = new[] { video, audio }.Where(d => d != null).ToList();
        }

        internal List<EncoderDevice> Devices { get; private set; }

        public PreviewWindow PreviewWindow
        {
            get { return previewWindow; }
            set
            {
                if (previewWindow != null)
                    previewWindow.Show(null);
                previewWindow = value;
                if (previewWindow != null)
                    previewWindow.Show(string.Join("\n", Devices.Select(d => d.Name)));
            }
        }
    }

    public class LiveJob : IDisposable
    {
        private readonly List<LiveDeviceSource> sources = new List<LiveDeviceSource>();
        private LiveDeviceSource activeSource;
        private readonly Stopwatch clock = new Stopwatch();

        public LiveJob()
        {
            PublishFormats = new Collection<FileArchivePublishFormat>();
            Metadata = new Dictionary<string, string>();
        }

        public WindowsMediaOutputFormat OutputFormat { get; set; }
        public Collection<FileArchivePublishFormat> PublishFormats { get; private set; }
        public IDictionary<string, string> Metadata { get; private set; }
        public bool IsCapturing { get; private set; }

        public LiveDeviceSource AddDeviceSource(EncoderDevice video, EncoderDevice audio)
        {
            var source = new LiveDeviceSource(video, audio);
            sources.Add(source);
            return source;
        }

        public void ActivateSource(LiveDeviceSource source)
        {
            activeSource = source;
        }

        /// <summary>
        /// The archive files are written here at once and rewritten at StopEncoding as lines of
        /// text, whereas Expression Encoder encodes the source's audio and video into them.
        /// </summary>
        public void StartEncoding()
        {
            if (activeSource == null)
                throw new InvalidOperationException("No active source.");
            IsCapturing = true;
            clock.Restart();
            WriteFiles();
        }

        public void PauseEncoding()
        {
            clock.Stop();
        }

        public void ResumeEncoding()
        {
            if (IsCapturing)
                clock.Start();
        }

        public void StopEncoding()
        {
            clock.Stop();
            WriteFiles();
            IsCapturing = false;
        }

        private void WriteFiles()
        {
            var lines = activeSource.Devices.Select(d => "device " + d.Name).ToList();
            if (OutputFormat != null && OutputFormat.VideoProfile != null)
                lines.Add(OutputFormat.VideoProfile.Describe());
            if (OutputFormat != null && OutputFormat.AudioProfile != null)
                lines.Add(OutputFormat.AudioProfile.Describe());
            lines.AddRange(Metadata.Select(m => "meta " + m.Key + " " + m.Value));
            foreach (var format in PublishFormats)
                StandinMedia.Write(format.OutputFileName, clock.ElapsedMilliseconds, lines);
        }

        public void Dispose()
        {
            if (IsCapturing)
                StopEncoding();
            foreach (var source in sources)
                source.PreviewWindow = null;
        }
    }
}
