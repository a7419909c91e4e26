/*
 * Stops the current display action, shows the step's buttons, and starts recording to a file,
 * placing relative names in the working directory. It is always constructed as blocking.
 */
using System.IO;
using BravaTro.Common.Properties;

namespace BravaTro.Common {
  public class Record : Step
  {
    private readonly string fileName = "";
    private readonly bool keepOnAbort;

    public Record(Step parentStep, string condition, string name, string fileName, bool? keepOnAbort)
      : base(parentStep, condition, name, true)
    {
      this.keepOnAbort = keepOnAbort ?? false;
      if (!Path.IsPathRooted(fileName))
      {
        // "a.avi" becomes a.avi inside the working directory; a rooted path is kept as it is.
        this.fileName = Path.Combine(Settings.Default.WorkingDirectory, fileName);
      } else
      {
        this.fileName = fileName;
      }
    }

    public string FileName
    {
      get { return fileName; }
    }

    public bool KeepOnAbort
    {
      get { return keepOnAbort; }
    }

    public override void Execute()
    {
      // Abort is queued before Record, so the display leaves what it was doing before recording
      // starts.
      Scenario.DisplayForm.EnqueueAction(DisplayActionEnum.Abort, fileName);
      Scenario.ControlForm.SetButtons(Buttons);
      Scenario.DisplayForm.EnqueueAction(DisplayActionEnum.Record, fileName);
    }
  }
}
