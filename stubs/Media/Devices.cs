// Stand-in for Expression Encoder 4's Microsoft.Expression.Encoder.Devices: the cameras and
// microphones come from STANDIN_VIDEO_DEVICES / STANDIN_AUDIO_DEVICES (comma-separated, empty = none),
// by default one "Standin Camera" and one "Standin Microphone".
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Microsoft.Expression.Encoder.Devices
{
    public enum EncoderDeviceType { Video, Audio }

    public class EncoderDevice
    {
        internal EncoderDevice(string name) { Name = name; }

        public string Name { get; private set; }
    }

    public static class EncoderDevices
    {
        public static Collection<EncoderDevice> FindDevices(EncoderDeviceType type)
        {
            var names = type == EncoderDeviceType.Video
                ? Environment.GetEnvironmentVariable("STANDIN_VIDEO_DEVICES") ?? "Standin Camera"
                : Environment.GetEnvironmentVariable("STANDIN_AUDIO_DEVICES") ?? "Standin Microphone";
            return new Collection<EncoderDevice>(names.Split(',').Select(n => n.Trim()).Where(n => n.Length > 0)
                .Select(n => new EncoderDevice(n)).ToList());
        }
    }
}
