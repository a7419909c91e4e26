using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BravaTro.Common.GUI;
using BravaTro.Common.Properties;
using BravaTro.Common.SnapIn;

namespace BravaTro.Common {
  public class Play : Step
  {
    private string fileName = "";
    private bool showButtons;
    private readonly string alternativeText = "";
    private readonly string image = "";
    /// <summary>
    /// True only from subscribing to PlaybackFinished until the handler or Executed detaches it.
    /// </summary>
    private bool inProgress;

    public Play(Step parentStep, string condition, string name, bool? isBlocking, bool? showButtons, string fileName, string alternativeText, string image)
      : base(parentStep, condition, name, isBlocking)
    {
      // Buttons are shown when the attribute is absent.
      ShowButtons = showButtons ?? true;
      if (!FileHelper.IsRemoteUrl(fileName) && !FileHelper.IsLocalUrl(fileName))
      {
				this.fileName = Settings.Default.MediaUrl + fileName;
      }
      else
      {
        this.fileName = fileName;
      }
      this.fileName = this.fileName.Replace("$WorkingDirectory$", Settings.Default.WorkingDirectory).Replace("file://", "");

      this.alternativeText = alternativeText;
      this.image = image;
    }

    public bool IsLocal
    {
      // A name containing 'empty' counts as local even after the media URL prefix was added.
      get { return fileName.Contains("empty") || !FileHelper.IsRemoteUrl(fileName); }
    }

    public bool IsQuestion
    {
      // Only the file name part is tested, so a question file is one whose name begins with a
      // lowercase 'q'.
      get { return Path.GetFileName(fileName).StartsWith("q"); }
    }

    public string AlternativeText
    {
      get { return alternativeText; }
    }

    public string Image
    {
      get { return image; }
    }

    public string FileName
    {
      get { return fileName; }
      set { fileName = value; }
    }

    public bool ShowButtons
    {
      get { return showButtons; }
      set { showButtons = value; }
    }

    public bool IsEmpty
    {
      get { return string.IsNullOrEmpty(fileName) || fileName.Contains("empty"); }
    }

    public override void Validate()
    {
      // ProcessNode calls this after attaching buttons; a step that declares buttons but neither
      // blocks nor shows them is rejected.
      if (!IsBlocking && !ShowButtons && Buttons.Count > 0)
      {
        throw new System.Exception("Hibás 'Play' elem deklaráció. A megadott elem se nem blokkol, se nem mutatja a gombjait. Fájlnév:" + FileName + ")");
      }

      // An empty step is accepted only if it shows at least one button.
      if (IsEmpty && (!ShowButtons || Buttons.Count == 0))
      {
        throw new System.Exception("Hibás 'Play' elem deklaráció. A megadott elem nem tartalmaz lejátszandó videót és gombokat sem. Fájlnév:" + FileName + ")");
      }
    }

    public override void Execute()
    {
      // The previous step's buttons are cleared before anything else happens.
      Scenario.ControlForm.SetButtons(new List<ControlButton>());
      if (IsEmpty)
      {
        if (!string.IsNullOrEmpty(Image))
        {
          Scenario.DisplayForm.EnqueueAction(DisplayActionEnum.SnapIn, new ImageSnapIn(Image));
        }
        else
        {
          Scenario.DisplayForm.EnqueueAction(DisplayActionEnum.SnapIn, new TextSnapIn(AlternativeText));
        }
        Scenario.ControlForm.SetButtons(Buttons);
        return;
      }
      // Polls every 50 ms; after 401 attempts, about 20 seconds, the error is logged and the
      // application exits.
      int waitCount = 0;
      while (!File.Exists(fileName))
      {
        Thread.Sleep(50);
        waitCount++;
        if(waitCount>400)   {
          string shortName ="";
          try
            {
              shortName = Path.GetFileName(fileName);
            }
          catch{}
          ErrorReport.WriteError("A lejátszandó fájl ("+shortName+") nem található.");
          MessageBox.Show("Az alkalmazás leáll. Kérjük lépjen kapcsolatba velünk a hiba elhárítása érdekében!");
          ApplicationHelper.Exit();
          return;
        }
      }
      Scenario.DisplayForm.EnqueueAction(DisplayActionEnum.Play, fileName);

      // Without visible buttons, the step's buttons are withheld until the display reports that
      // playback has finished.
      if (!showButtons)
      {
        lock (this)
        {
          inProgress = true;
          Scenario.DisplayForm.PlaybackFinished += DisplayForm_PlaybackFinished;
        }
      }
      else
      {
        Scenario.ControlForm.SetButtons(Buttons);
      }
    }

    /// <summary>
    /// Called by Scenario.ActiveStep when another step replaces this one; it detaches the handler
    /// if playback has not finished, so a late event cannot set this step's buttons.
    /// </summary>
    public override void Executed()
    {
      lock (this)
      {
        if (inProgress)
        {
          Scenario.DisplayForm.PlaybackFinished -= DisplayForm_PlaybackFinished;
          inProgress = false;
        }
      }
    }

    private void DisplayForm_PlaybackFinished(object sender, System.EventArgs e)
    {
      lock (this)
      {
        // The flag check makes a second event, or a race with Executed, do nothing.
        if (inProgress)
        {
          Scenario.DisplayForm.PlaybackFinished -= DisplayForm_PlaybackFinished;
          inProgress = false;
          Scenario.ControlForm.SetButtons(Buttons);
        }
      }
    }
  }
}
