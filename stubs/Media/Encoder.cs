// Stand-in for Expression Encoder 4's Microsoft.Expression.Encoder: a Job joins each MediaItem's
// stand-in media files (see StandinMedia) in order, each cut at its first clip's EndTime.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Expression.Encoder.Profiles;

namespace Microsoft.Expression.Encoder
{
    /// <summary>
    /// Instead of transcoding, Job gives StandinMedia.Write one output per MediaItem: the summed
    /// clip lengths, plus lines naming each source part, the profiles and the metadata. Encode runs
    /// on the calling thread and sleeps ten times per source for a thousandth of its length each
    /// time, so a 60,000 ms clip takes about 600 ms. It raises EncodeProgress capped at 99.9 until
    /// a final 100. Once CancelEncode is called, it returns without writing the current item.
    /// </summary>
    public static class MetadataNames
    {
        public const string Author = "Author";
        public const string Copyright = "Copyright";
        public const string Description = "Description";
        public const string Title = "Title";
        public const string PromotionUrl = "PromotionUrl";
    }

    public class WindowsMediaOutputFormat
    {
        public AudioProfile AudioProfile { get; set; }
        public VideoProfile VideoProfile { get; set; }
    }

    public class MediaFile
    {
        internal MediaFile(string fileName)
        {
            FileName = Path.GetFullPath(fileName);
            Duration = TimeSpan.FromMilliseconds(StandinMedia.ReadDuration(FileName));
        }

        public string FileName { get; private set; }
        public TimeSpan Duration { get; private set; }
    }

    public class Clip
    {
        public Clip(TimeSpan startTime, TimeSpan endTime)
        {
            StartTime = startTime;
            EndTime = endTime;
        }

        public TimeSpan StartTime { get; set; }
        public TimeSpan EndTime { get; set; }
    }

    public class Source
    {
        public Source(string fileName)
        {
            MediaFile = new MediaFile(fileName);
            Clips = new Collection<Clip> { new Clip(TimeSpan.Zero, MediaFile.Duration) };
        }

        public MediaFile MediaFile { get; private set; }
        public Collection<Clip> Clips { get; private set; }
    }

    public class MediaItem
    {
        public MediaItem(string fileName)
        {
            Sources = new Collection<Source> { new Source(fileName) };
            Metadata = new Dictionary<string, string>();
            OutputFileName = Path.GetFileNameWithoutExtension(fileName) + ".wmv";
        }

        public Collection<Source> Sources { get; private set; }
        public WindowsMediaOutputFormat OutputFormat { get; set; }
        public string OutputFileName { get; set; }
        public IDictionary<string, string> Metadata { get; private set; }
    }

    public class EncodeProgressEventArgs : EventArgs
    {
        public EncodeProgressEventArgs(double progress) { Progress = progress; }

        /// <summary>Percent done, 0..100.</summary>
        public double Progress { get; private set; }
    }

    public class Job : IDisposable
    {
        private volatile bool cancel;

        public Job()
        {
            MediaItems = new Collection<MediaItem>();
            CreateSubfolder = true;
        }

        public Collection<MediaItem> MediaItems { get; private set; }
        public string OutputDirectory { get; set; }
        /// <summary>The stand-in writes into OutputDirectory itself only when this is false.</summary>
        public bool CreateSubfolder { get; set; }

        public event EventHandler<EncodeProgressEventArgs> EncodeProgress;

        /// <summary>
        /// Encodes on the calling thread at about 100 times real time; CancelEncode makes it return
        /// early without output.
        /// </summary>
        public void Encode()
        {
            if (!Directory.Exists(OutputDirectory))
                throw new DirectoryNotFoundException("Output directory not found: " + OutputDirectory);
            double total = MediaItems.Sum(i => i.Sources.Sum(s => Length(s)));
            double done = 0;
            foreach (var item in MediaItems)
            {
                string directory = CreateSubfolder
                    ? Directory.CreateDirectory(Path.Combine(OutputDirectory, Path.GetFileNameWithoutExtension(item.OutputFileName))).FullName
                    : OutputDirectory;
                var lines = new List<string>();
                foreach (var source in item.Sources)
                {
                    if (!File.Exists(source.MediaFile.FileName))
                        throw new FileNotFoundException("Source not found", source.MediaFile.FileName);
                    long length = Length(source);
                    for (int step = 1; step <= 10; step++)
                    {
                        Thread.Sleep((int)(length / 1000));
                        if (cancel)
                            return;
                        Report(total == 0 ? 100 : Math.Min(99.9, (done + length * step / 10.0) * 100 / total));
                    }
                    done += length;
                    lines.Add("part " + Path.GetFileName(source.MediaFile.FileName) + " " + length);
                }
                if (item.OutputFormat != null && item.OutputFormat.VideoProfile != null)
                    lines.Add(item.OutputFormat.VideoProfile.Describe());
                if (item.OutputFormat != null && item.OutputFormat.AudioProfile != null)
                    lines.Add(item.OutputFormat.AudioProfile.Describe());
                lines.AddRange(item.Metadata.Select(m => "meta " + m.Key + " " + m.Value));
                StandinMedia.Write(Path.Combine(directory, item.OutputFileName), item.Sources.Sum(s => Length(s)), lines);
            }
            Report(100);
        }

        public void CancelEncode()
        {
            cancel = true;
        }

        public void Dispose()
        {
            CancelEncode();
        }

        private static long Length(Source source)
        {
            // Only the first clip of a source counts here, whereas Expression Encoder encodes
            // every clip listed in Source.Clips.
            var clip = source.Clips[0];
            return Math.Max(0, (long)(clip.EndTime - clip.StartTime).TotalMilliseconds);
        }

        private void Report(double progress)
        {
            var handler = EncodeProgress;
            if (handler != null)
                handler(this, new EncodeProgressEventArgs(progress));
        }
    }
}
