namespace BravaTro.Common
{
  using System;
  using System.Drawing;
  using System.IO;
  using System.Linq;
  using System.Runtime.InteropServices;
  using System.Windows.Forms;
  using BravaTro.Common.Encoder;
  using BravaTro.Common.Properties;
  using Microsoft.Expression.Encoder;
  using Microsoft.Expression.Encoder.Devices;
  using Microsoft.Expression.Encoder.Live;

  /// <summary>
  /// Records the answers with the configured camera and microphone. It is a borderless top-most
  /// window over the interview's black display that shows the camera's preview while an answer is
  /// recorded. It belongs to the thread that creates it (the interview's UI thread), so the
  /// display main loop's calls are marshalled to that thread.
  /// </summary>
  public class CaptureForm : Form
  {
    private readonly Panel pPreview = new Panel();
    private LiveJob job;
    private string fileName;

    private CaptureForm(Rectangle bounds)
    {
      FormBorderStyle = FormBorderStyle.None;
      StartPosition = FormStartPosition.Manual;
      Bounds = bounds;
      TopMost = true;
      ShowInTaskbar = false;
      BackColor = Color.Black;
      pPreview.Dock = DockStyle.Fill;
      Controls.Add(pPreview);
    }

    /// <summary>
    /// Creates the form at the given screen rectangle and its window. The form stays hidden until
    /// Record.
    /// </summary>
    public static CaptureForm CreateCaptureForm(Rectangle bounds)
    {
      CaptureForm form = new CaptureForm(bounds);
      form.CreateHandle();
      return form;
    }

    /// <summary>
    /// The file being recorded; the working directory is cleared of everything but this.
    /// </summary>
    public static string TempFileName
    {
      get { return Path.Combine(Settings.Default.WorkingDirectory, "Capture.wmv"); }
    }

    public EncodingState EncodingState { get; private set; }

    protected override bool ShowWithoutActivation
    {
      get { return true; }
    }

    /// <summary>
    /// Starts recording an answer into TempFileName; StopRecording moves it to fileName. A missing
    /// device is reported and the application exits, like the display's other fatal errors.
    /// </summary>
    public void Record(string fileName)
    {
      try
      {
        Invoke(new Action<string>(StartRecording), fileName);
      }
      catch (Exception ex)
      {
        ErrorReport.WriteError("Nem sikerült elindítani a felvételt.", ex);
        ApplicationHelper.Exit();
      }
    }

    private void StartRecording(string fileName)
    {
      AbortRecording();
      var video = FindDevice(EncoderDeviceType.Video, Settings.Default.VideoDevice);
      var audio = FindDevice(EncoderDeviceType.Audio, Settings.Default.AudioDevice);

      job = new LiveJob();
      var source = job.AddDeviceSource(video, audio);
      var output = new WindowsMediaOutputFormat();
      output.VideoProfile = EncoderHelper.VideoProfile;
      output.AudioProfile = EncoderHelper.AudioProfile;
      job.OutputFormat = output;
      var publishFormat = new FileArchivePublishFormat();
      publishFormat.OutputFileName = TempFileName;
      job.PublishFormats.Add(publishFormat);
      source.PreviewWindow = new PreviewWindow(new HandleRef(pPreview, pPreview.Handle));
      job.ActivateSource(source);

      Show();
      job.StartEncoding();
      this.fileName = fileName;
      EncodingState = EncodingState.Recording;
    }

    private static EncoderDevice FindDevice(EncoderDeviceType type, string name)
    {
      var device = EncoderDevices.FindDevices(type).FirstOrDefault(d => d.Name == name);
      if (device == null)
        throw new UserException("Nem találom a következő eszközt: '" + name + "'");
      return device;
    }

    public void PauseRecording()
    {
      if (InvokeRequired)
      {
        Invoke(new MethodInvoker(PauseRecording));
        return;
      }
      if (EncodingState != EncodingState.Recording)
        return;
      job.PauseEncoding();
      EncodingState = EncodingState.Paused;
    }

    public void ResumeRecording()
    {
      if (InvokeRequired)
      {
        Invoke(new MethodInvoker(ResumeRecording));
        return;
      }
      if (EncodingState != EncodingState.Paused)
        return;
      job.ResumeEncoding();
      EncodingState = EncodingState.Recording;
    }

    /// <summary>
    /// Ends the recording and leaves the answer in the file given to Record, replacing an older one.
    /// </summary>
    public void StopRecording()
    {
      if (InvokeRequired)
      {
        Invoke(new MethodInvoker(StopRecording));
        return;
      }
      if (job == null)
        return;
      EndJob();
      if (File.Exists(fileName))
        File.Delete(fileName);
      File.Move(TempFileName, fileName);
    }

    /// <summary>
    /// Ends the recording and discards the answer.
    /// </summary>
    public void AbortRecording()
    {
      if (InvokeRequired)
      {
        Invoke(new MethodInvoker(AbortRecording));
        return;
      }
      if (job == null)
        return;
      EndJob();
      File.Delete(TempFileName);
    }

    private void EndJob()
    {
      job.StopEncoding();
      job.Dispose();
      job = null;
      Hide();
      EncodingState = EncodingState.Stopped;
    }
  }
}
