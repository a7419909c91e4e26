/*
 * Saves a snapshot to the resume file in the working directory: its own name, the controller
 * fields, the scenario file and the states of the named steps. It then advances at once.
 */
using System.IO;
using BravaTro.Common.Properties;

namespace BravaTro.Common {
  public class ResumePoint : Step
  {
    public ResumePoint(Step parentStep, string condition, string name)
      : base(parentStep, condition, name, null)
    {}

    public override void Execute()
    {
      ResumeInfo resumeInfo = new ResumeInfo();
      resumeInfo.ResumePoint = Name;
      Scenario.Controller.GetFields(resumeInfo.ControllerFields);
      resumeInfo.ScenarioFile = Scenario.FileName;
      Scenario.GetStepStates(resumeInfo.StepStates);

      ResumeInfo.Save(Path.Combine(Settings.Default.WorkingDirectory, Constants.ResumeFile), resumeInfo);
      Scenario.ExecuteNextStep();
    }
  }
}
