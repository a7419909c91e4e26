// Stand-in for Expression Encoder 4's Microsoft.Expression.Encoder.Profiles: the audio and video
// profiles EncoderHelper fills in; the stand-in encoder writes the stream size and sample rate.
using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace Microsoft.Expression.Encoder.Profiles
{
    /// <summary>
    /// Each enum has just the one value used, while Expression Encoder's enums have more.
    /// </summary>
    public enum DifferentialQuantization { Off }
    public enum MotionSearchRange { Adaptive }
    public enum AdaptiveDeadZone { Off }
    public enum MotionChromaSearch { LumaOnly }
    public enum MotionMatchMethod { SAD }
    public enum VideoComplexity { Fastest }

    public abstract class Bitrate { }

    public class ConstantBitrate : Bitrate
    {
        /// <summary>
        /// The arguments are dropped, unlike Expression Encoder's ConstantBitrate, which keeps them
        /// as its properties.
        /// </summary>
        public ConstantBitrate(int bitrate, bool autoSize, TimeSpan bufferWindow) { }
    }

    public abstract class AudioProfile
    {
        public int Channels { get; set; }
        public int BitsPerSample { get; set; }
        public int SamplesPerSecond { get; set; }
        public Bitrate Bitrate { get; set; }

        internal string Describe()
        {
            return "audio " + SamplesPerSecond + "Hz " + Channels + "ch " + BitsPerSample + "bit";
        }
    }

    public class WmaAudioProfile : AudioProfile { }

    public class VideoStream
    {
        /// <summary>
        /// The bitrate is dropped; Expression Encoder's VideoStream keeps it.
        /// </summary>
        public VideoStream(Bitrate bitrate, Size size)
        {
            Size = size;
        }

        public Size Size { get; private set; }
    }

    public class VideoStreamCollection : Collection<VideoStream>
    {
        public void Add(Bitrate bitrate, Size size)
        {
            Add(new VideoStream(bitrate, size));
        }
    }

    public abstract class VideoProfile
    {
        public VideoProfile()
        {
            Streams = new VideoStreamCollection();
        }

        public bool SmoothStreaming { get; set; }
        public bool AutoFit { get; set; }
        public bool Force16Pixels { get; set; }
        public double FrameRate { get; set; }
        public bool SeparateFilesPerStream { get; set; }
        public int NumberOfEncoderThreads { get; set; }
        public VideoStreamCollection Streams { get; private set; }

        internal string Describe()
        {
            var size = Streams.Count > 0 ? Streams[0].Size : new Size(0, 0);
            return "video " + size.Width + "x" + size.Height + " " + FrameRate + "fps";
        }
    }

    public class MainVC1VideoProfile : VideoProfile
    {
        public bool ClosedGop { get; set; }
        public DifferentialQuantization DifferentialQuantization { get; set; }
        public bool InLoopFilter { get; set; }
        public MotionSearchRange MotionSearchRange { get; set; }
        public int BFrameCount { get; set; }
        public AdaptiveDeadZone AdaptiveDeadZone { get; set; }
        public bool AdaptiveGop { get; set; }
        public bool DenoiseFilter { get; set; }
        public TimeSpan KeyFrameDistance { get; set; }
        public MotionChromaSearch MotionChromaSearch { get; set; }
        public MotionMatchMethod MotionMatchMethod { get; set; }
        public bool NoiseEdgeRemovalFilter { get; set; }
        public bool OverlapSmoothingFilter { get; set; }
        public VideoComplexity Complexity { get; set; }
    }
}
