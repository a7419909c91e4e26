/*
 * Builds live capture tests and file-joining encodes on top of the Expression Encoder library.
 * Init enumerates the audio and video capture device names and builds one shared WMA audio profile
 * and one VC-1 video profile, which the getters and the other methods read. The two Prepare
 * methods look up a device by name, wire it into a LiveJob that archives to TempFile, activate it
 * and hand it over in a LiveJobProxy, so the caller decides when to start, stop and dispose.
 * StartEncodeAsync joins existing files into one media item, trims some of them and starts an
 * asynchronous Job, reporting progress in two bands.
 */
namespace BravaTro.Common
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;
  using Microsoft.Expression.Encoder.Devices;
  using Microsoft.Expression.Encoder.Live;
  using Microsoft.Expression.Encoder.Profiles;
  using System.IO;

  using System.Drawing;
  using BravaTro;
  using Microsoft.Expression.Encoder;
  using System.Runtime.InteropServices;
using System.Windows.Forms;

  /// <summary>
  /// Az Encoder 4 nem menedzselhető hozzáférését itt segítjük.
  /// </summary>
  public static class EncoderHelper
  {
    private static bool initialised = false;
    private static string[] audioDevices = new string[] { };
    private static string[] videoDevices = new string[] { };

    private static AudioProfile audioProfile;
    private static VideoProfile videoProfile;

    private static void Init()
    {
      if (initialised)
        return;

      // Cleared first so that if device enumeration throws, the getters are left with empty arrays
      // rather than the previous lists.
      audioDevices = new string[] { };
      videoDevices = new string[] { };

      using (new LiveJob())
      {
        audioDevices = EncoderDevices.FindDevices(EncoderDeviceType.Audio).Select(d => d.Name).ToArray();

        videoDevices = EncoderDevices.FindDevices(EncoderDeviceType.Video).Select(d => d.Name).ToArray();

        // Stereo, 16-bit, 48 kHz WMA at a constant 128 kbps.
        var ap = new WmaAudioProfile();
        ap.Channels = 2;
        ap.BitsPerSample = 16;
        ap.SamplesPerSecond = 48000;
        ap.Bitrate = new ConstantBitrate(128, false, new TimeSpan(0, 0, 0));
        audioProfile = ap;


        // Settings favour encoding speed: no B-frames, fastest complexity, a key frame every
        // second, 30 fps.
        var vp = new MainVC1VideoProfile();
        vp.SmoothStreaming = false;
        vp.ClosedGop = false;
        vp.DifferentialQuantization = DifferentialQuantization.Off;
        vp.InLoopFilter = false;
        vp.MotionSearchRange = MotionSearchRange.Adaptive;
        vp.BFrameCount = 0;
        vp.AdaptiveDeadZone = AdaptiveDeadZone.Off;
        vp.AdaptiveGop = true;
        vp.DenoiseFilter = false;
        vp.KeyFrameDistance = new TimeSpan(0, 0, 1);
        vp.MotionChromaSearch = MotionChromaSearch.LumaOnly;
        vp.MotionMatchMethod = MotionMatchMethod.SAD;
        vp.NoiseEdgeRemovalFilter = false;
        vp.OverlapSmoothingFilter = false;
        vp.AutoFit = true;
        vp.Force16Pixels = false;
        vp.Complexity = VideoComplexity.Fastest;
        vp.FrameRate = 30;
        vp.SeparateFilesPerStream = true;
        vp.NumberOfEncoderThreads = 0;
        // Cleared before adding so the profile carries exactly one stream, 640x480 at a constant
        // 350 kbps.
        vp.Streams.Clear();
        vp.Streams.Add(new ConstantBitrate(350, false, new TimeSpan(0, 0, 0)), new Size(640, 480));

        videoProfile = vp;
      }
    }

    public static string[] GetAudioDevices()
    {
      Init();
      // The shared array itself is returned, so a caller that writes into it changes what later
      // callers see until Init replaces it.
      return audioDevices;
    }

    public static string[] GetVideoDevices()
    {
      Init();
      return videoDevices;
    }

    public static AudioProfile AudioProfile
    {
      get
      {
        Init();
        return audioProfile;
      }
    }

    public static VideoProfile VideoProfile
    {
      get
      {
        Init();
        return videoProfile;
      }
    }

    public static string TempFile
    {
      get
      {
        // Resolved against the working directory on each read, and both test jobs write to this
        // same path.
        return Path.Combine(Environment.CurrentDirectory, "tmp.wmv");
      }
    }

    public static LiveJobProxy PrepareMicroTest(string audioDeviceName)
    {
      Init();
      var job = new LiveJob();
      // Matches the exact, case-sensitive name; with duplicate names the first device found wins.
      var device = EncoderDevices.FindDevices(EncoderDeviceType.Audio).FirstOrDefault(d => d.Name == audioDeviceName);
      if (device == null)
      {
        // The job is disposed before throwing so a missing device does not leave a live job
        // behind.
        job.Dispose();
        throw new UserException("Nem találom a következő audio eszközt: '" + audioDeviceName + "'");
      }

      // Video argument is null and audio is the device, so only sound is captured.
      var source = job.AddDeviceSource(null, device);

      var output = new WindowsMediaOutputFormat();
      output.AudioProfile = AudioProfile;
      job.OutputFormat = output;

      var publishFormat = new FileArchivePublishFormat();
      publishFormat.OutputFileName = TempFile;
      job.PublishFormats.Add(publishFormat);

      job.Metadata[MetadataNames.Author] = "Vaultora";
      job.Metadata[MetadataNames.Copyright] = "(C) Vaultora kft";
      job.Metadata[MetadataNames.Description] = "Vaultora mikrofonpróba";
      job.Metadata[MetadataNames.Title] = "Vaultora mikrofonpróba";
      job.Metadata[MetadataNames.PromotionUrl] = "http://www.vaultora.example";

      // Activating only makes the source live; encoding begins when the proxy's Start is called.
      job.ActivateSource(source);
      return new LiveJobProxy(job);
    }

    public static LiveJobProxy PrepareCameraTest(string videoDeviceName, Panel previewPanel)
    {
      Init();
      var job = new LiveJob();
      var device = EncoderDevices.FindDevices(EncoderDeviceType.Video).FirstOrDefault(d => d.Name == videoDeviceName);
      if (device == null)
      {
        job.Dispose();
        throw new UserException("Nem találom a következő video seszközt: '" + videoDeviceName + "'");
      }

      var source = job.AddDeviceSource(device, null);

      var output = new WindowsMediaOutputFormat();
      output.VideoProfile = VideoProfile;
      job.OutputFormat = output;

      var publishFormat = new FileArchivePublishFormat();
      publishFormat.OutputFileName = TempFile;
      job.PublishFormats.Add(publishFormat);

      job.Metadata[MetadataNames.Author] = "Vaultora";
      job.Metadata[MetadataNames.Copyright] = "(C) Vaultora kft";
      job.Metadata[MetadataNames.Description] = "Vaultora kamerapróba";
      job.Metadata[MetadataNames.Title] = "Vaultora kamerapróba";
      job.Metadata[MetadataNames.PromotionUrl] = "http://www.vaultora.example";

      // Reading Handle creates the panel's window handle if it does not exist yet.
      source.PreviewWindow = new PreviewWindow(new HandleRef(previewPanel, previewPanel.Handle));
      job.ActivateSource(source);
      return new LiveJobProxy(job);
    }

    public static AsyncJobProxy StartEncodeAsync(List<string> files, string outputFileName, ProgressEvent progressChanged)
    {
      Init();
      // Every path is checked before any encoder object is built, so a missing file throws
      // FileNotFoundException naming it.
      foreach (var file in files)
      {
        if (!File.Exists(file))
          throw new FileNotFoundException(file);
      }

      var outputFile = new FileInfo(outputFileName);
      var job = new Job();
      
      MediaItem item = null;
      try
      {
        // The first file becomes the media item; later files are appended to it as further
        // sources.
        item = new MediaItem(files[0]); // Kapcsolja az elsőt
      }
      catch (Exception ex)
      {
        throw new Exception("Hibás fájl: " + files[0], ex);
      }

      item.OutputFormat = new WindowsMediaOutputFormat();
      item.OutputFormat.VideoProfile = VideoProfile;
      item.OutputFormat.AudioProfile = AudioProfile;
      // Only the name is used here; the folder comes from job.OutputDirectory below.
      item.OutputFileName = outputFile.Name;
      item.Metadata[MetadataNames.Author] = "Vaultora";
      item.Metadata[MetadataNames.Copyright] = "(C) Vaultora kft";
      item.Metadata[MetadataNames.Description] = "Vaultora felvétel";
      item.Metadata[MetadataNames.Title] = "Vaultora felvétel";
      item.Metadata[MetadataNames.PromotionUrl] = "http://www.vaultora.example";

      // Loading fills the first 10 percent: with 4 files, c runs 2, 3, 4 and reports 5, 7 and 10.
      int c = 1;
      foreach (var file in files.Skip(1))
      {
        c++;
        try
        {
          item.Sources.Add(new Source(file));
        }
        catch (Exception ex)
        {
          throw new Exception("Hibás, vagy sérült fájl: " + file, ex);
        }
        if (progressChanged != null)
          progressChanged((10 * c) / files.Count);
      }

      // vágás
      foreach (var source in item.Sources)
      {
        if (IsRecorded(source.MediaFile.FileName))
        {
          // Only the first clip is trimmed, and its end is set from the full media duration, so a
          // 20 second file ends at 17 seconds.
          if (source.Clips[0].EndTime.TotalSeconds > 3)
          {
            source.Clips[0].EndTime = source.MediaFile.Duration.Add(TimeSpan.FromSeconds(-3));
          }
        }
      }

      job.MediaItems.Add(item);

      job.OutputDirectory = outputFile.Directory.FullName;
      job.CreateSubfolder = false;

      // Encoder progress is squeezed into the band after loading, so p of 50 reports 55.
      var encodeProgress = progressChanged == null ? null : new ProgressEvent(p => progressChanged(10 + (int)(p * 0.9)));
      var asyncProxy = new AsyncJobProxy(job, encodeProgress);
      // Returns at once while encoding continues; the caller keeps the proxy to follow or control
      // the job.
      asyncProxy.EncodeAsync();
      return asyncProxy;
    }

    /// <summary>Check whether the name of the given file starts with a, meaning
    /// it was recorded by the client
    /// </summary>
    /// <param name="filename"></param>
    /// <returns></returns>
    private static bool IsRecorded(string filename)
    {
      // Only the file name is tested, not its folder, and the test is case-sensitive, so "A.wmv"
      // does not match.
      return Path.GetFileName(filename).StartsWith("a");
    }

    public static void Refresh()
    {
      // Clears the flag so Init rebuilds the device lists and profiles.
      initialised = false;
      Init();
    }
  }

}
