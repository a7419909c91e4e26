/*
 * Root step that loads a scenario XML resource into a tree of steps, owns the controller and the
 * two forms, and drives execution by tracking one active leaf step. CreateScenario either resumes
 * from a saved resume file or clears the working directory and starts afresh. Both paths load,
 * attach the forms and only then call Execute, which throws without them. Navigation methods set
 * ActiveStep and call ExecuteActiveStep, which descends into containers, updates step states and
 * runs the leaf. PlaybackFinished advances past non-blocking steps, and a null active step ends
 * the scenario.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using BravaTro.Common.GUI;
using BravaTro.Common.Properties;
using BravaTro.Common.SnapIn;

namespace BravaTro.Common {
  public class Scenario : Step
  {
    /// <summary>
    /// Instance of the codebehind class, created by reflection in the constructor and given a back
    /// reference to this scenario.
    /// </summary>
    private readonly IScenarioController controller;
    private string fileName;
    private IControlForm controlForm;
    private IDisplayForm displayForm;
    /// <summary>
    /// Current leaf step; null before Execute and after Finish, and Execute refuses to start while
    /// it is set.
    /// </summary>
    private Step activeStep;

    public static Scenario CreateScenario(string name, IControlForm control, IDisplayForm display)
    {
      string resumeFile = Path.Combine(Settings.Default.WorkingDirectory, Constants.ResumeFile);
      try
      {
        if (File.Exists(resumeFile))
        {
          // Yes resumes; any other answer deletes every working file except the capture temp file
          // and then starts fresh.
          if (NotificationForm.ShowDialog(
            "Úgy tûnik, az elõzõ interjú félbemaradt. Szeretné azt folytatni?\n(Amennyiben 'nem'-mel válaszol, a korábbi interjú végleg elveszik)", true) ==
              DialogResult.Yes)
          {
            return ResumeScenario(resumeFile, control, display);
          }
          else
          {
            // Clear working directory
            foreach (string file in Directory.GetFiles(Settings.Default.WorkingDirectory))
            {
              if (file != CaptureForm.TempFileName)
              {
                File.Delete(file);
              }
            }
            return StartScenario(name, control, display);
          }
        }
        // Without a resume file, start fresh without asking.
        return StartScenario(name, control, display);
      }
      catch (Exception e)
      {
        ErrorReport.WriteError("Error resuming scenario", e);
        ApplicationHelper.Exit();
        return null;
      }
    }

    private static Scenario StartScenario(string name, IControlForm control, IDisplayForm display)
    {
      try
      {
        // Clear working directory
        foreach (string file in Directory.GetFiles(Settings.Default.WorkingDirectory))
        {
          // The capture temp file is kept and every other file in the working directory is
          // deleted.
          if (file != CaptureForm.TempFileName)
          {
            File.Delete(file);
          }
        }

        // Scenario names are keys of ResourceHelper.Scenarios, whose values are the XML texts.
        if (!ResourceHelper.Scenarios.ContainsKey(name))
        {
          throw new FileNotFoundException("Nem találtam az interjúfájlt", name);
        }
        Scenario scenario = Load(name);
        if (scenario == null)
        {
          ErrorReport.WriteError("Nem sikerült a forgatókönyv betöltése, a program leáll.");
          ApplicationHelper.Exit();
        }
        // Both forms must be set before Execute, which throws otherwise.
        scenario.ControlForm = control;
        scenario.DisplayForm = display;
        scenario.Execute();
        return scenario;
      }
      catch (Exception ex)
      {
        ErrorReport.WriteError("Hiba történt a Scenario indítása során. Az interjúkliens leáll.", ex);
        ApplicationHelper.Exit();
        return null;
      }
    }
    private static Scenario ResumeScenario(string resumeFile, IControlForm control, IDisplayForm display)
    {
      try
      {
        ResumeInfo resumeInfo = ResumeInfo.Load(resumeFile);
        string scenarioFile = resumeInfo.ScenarioFile;
        // The scenario to load is the one named in the snapshot, not the name passed to
        // CreateScenario.
        if (!ResourceHelper.Scenarios.ContainsKey(scenarioFile))
        {
          throw new FileNotFoundException("Nem találtam az interjúfájlt", scenarioFile);
        }
        Scenario scenario = Load(scenarioFile);
        if (scenario == null)
        {
          throw new Exception("Scenario értéke null");
        }
        scenario.ControlForm = control;
        scenario.DisplayForm = display;
        // Restores states and fields, then starts at a pause step placed before the step that
        // followed the resume point.
        scenario.Execute(resumeInfo);
        return scenario;
      }
      catch (Exception ex)
      {
        ErrorReport.WriteError("Hiba történt a Scenario indítása során. Az interjúkliens leáll.", ex);
        ApplicationHelper.Exit();
        return null;
      }
    }

    /// <summary>
    /// The codebehind type is resolved with Type.GetType and created with Activator.CreateInstance,
    /// so it needs a parameterless constructor and must implement IScenarioController.
    /// </summary>
    internal Scenario(string name, string codebehind, string fileName)
      : base(null, null, name, null)
    {
      this.fileName = fileName;
      // The downloader exists before any step is built, because ProcessNode queues each Play step
      // on it while loading.
      Downloader = new Downloader();
      System.Type type = System.Type.GetType(codebehind);
      if (type == null)
      {
        throw new System.TypeLoadException("Could not find type '" + codebehind + "'");
      }

      object obj = Activator.CreateInstance(type);
      if (obj is IScenarioController)
      {
        controller = obj as IScenarioController;
      }
      else
      {
        throw new System.Exception("Class '" + codebehind + "' does not implement interface IScenarioController");
      }
      // Code steps reach the controller through the scenario, and the controller reaches back
      // through this reference.
      controller.Scenario = this;
    }

    public Downloader Downloader { get; private set; }

    public IScenarioController Controller
    {
      get { return controller; }
    }

    public string FileName
    {
      get { return fileName; }
    }

    public IControlForm ControlForm
    {
      get { return controlForm; }
      set
      {
        // Assigning the same form is a no-op; otherwise Changing fires before the swap and Changed
        // after it.
        if (controlForm == value)
        {
          return;
        }
        if (ControlFormChanging != null)
        {
          ControlFormChanging(this, System.EventArgs.Empty);
        }
        controlForm = value;
        if (ControlFormChanged != null)
        {
          ControlFormChanged(this, System.EventArgs.Empty);
        }
      }
    }

    public IDisplayForm DisplayForm
    {
      get { return displayForm; }
      set
      {
        if (displayForm == value)
        {
          return;
        }
        // The playback handler moves with the form, so only the current display can advance the
        // scenario.
        if (displayForm != null)
        {
          displayForm.PlaybackFinished -= displayForm_PlaybackFinished;
        }
        displayForm = value;
        if (displayForm != null)
        {
          displayForm.PlaybackFinished += displayForm_PlaybackFinished;
        }
        if (DisplayFormChanged != null)
        {
          DisplayFormChanged(this, System.EventArgs.Empty);
        }
      }
    }

    public event System.EventHandler DisplayFormChanged;
    public event System.EventHandler ControlFormChanging;
    public event System.EventHandler ControlFormChanged;

    private void displayForm_PlaybackFinished(object sender, System.EventArgs e)
    {
      // Non-blocking steps advance when playback ends; blocking ones stay until a navigation
      // method moves the scenario.
      if (!activeStep.IsBlocking)
      {
        ExecuteNextStep();
      }
    }

    /// <summary>
    /// Parses the named resource and checks that the root is a Scenario element with name and
    /// codebehind attributes. It then builds one top-level step per non-comment child, each with a
    /// fresh, empty variable set.
    /// </summary>
    public static Scenario Load(string filename)
    {
      XmlDocument document = new XmlDocument();
      document.LoadXml(ResourceHelper.Scenarios[filename]);

      XmlHelper.CheckElementName(document.DocumentElement, "Scenario");
      XmlHelper.CheckAttributeExists(document.DocumentElement, "name");
      XmlHelper.CheckAttributeExists(document.DocumentElement, "codebehind");

      string name = document.DocumentElement.Attributes["name"].InnerText;
      string codebehind = document.DocumentElement.Attributes["codebehind"].InnerText;

      Scenario scenario = new Scenario(name, codebehind, filename);

      foreach (XmlNode node in document.DocumentElement.ChildNodes)
      {
        if (node is XmlComment) continue;
        Step step = ProcessNode(node, scenario, new Dictionary<string, string>());
        scenario.Steps.Add(step);
      }

      return scenario;
    }

    /// <summary>
    /// Builds one step from an element, recursing into Group and For children, then attaches the
    /// element's Button children and validates the result. Condition and name have loop variables
    /// substituted first.
    /// </summary>
    private static Step ProcessNode(XmlNode node, Step parentStep, Dictionary<string, string> variables)
    {
      Step current = null;

      string condition = XmlHelper.GetAttribute(node, "condition", null);
      condition = ExpandVariables(condition, variables);
      string name = XmlHelper.GetAttribute(node, "name", null);
      name = ExpandVariables(name, variables);

      switch (node.Name)
      {
        case "Play":
          XmlHelper.CheckAttributeExists(node, "file");
          string file = node.Attributes["file"].InnerText;
          file = ExpandVariables(file, variables);
          // GetAttributeBool yields null when the attribute is absent, leaving the default to the
          // step.
          bool? isBlocking = XmlHelper.GetAttributeBool(node, "isBlocking");
          bool? showButtons = XmlHelper.GetAttributeBool(node, "showButtons");
          string image = XmlHelper.GetAttribute(node, "image", null);
          string alternativeText = XmlHelper.GetChildNode(node, "AlternativeText", null);
          current = new Play(parentStep, condition, name, isBlocking, showButtons, file, alternativeText, image);
          // Each Play step is queued for download as soon as it is created, in document order.
          current.Scenario.Downloader.Enqueue(current as Play);
          break;
        case "Record":
          XmlHelper.CheckAttributeExists(node, "file");
          file = node.Attributes["file"].InnerText;
          file = ExpandVariables(file, variables);
          bool? keepOnAbort = XmlHelper.GetAttributeBool(node, "keepOnAbort");
          current = new Record(parentStep, condition, name, file, keepOnAbort);
          break;
        case "SnapIn":
          XmlHelper.CheckAttributeExists(node, "codebehind");
          string codebehind = node.Attributes["codebehind"].InnerText;
          codebehind = ExpandVariables(codebehind, variables);
          isBlocking = XmlHelper.GetAttributeBool(node, "isBlocking");
          // SnapIn and Code steps get a clone whose attributes are expanded. The same element can
          // therefore produce a differently expanded step on each loop pass while the document
          // stays unchanged.
          XmlNode expandedNode = node.Clone();
          ExpandVariables(expandedNode, variables);
          current = new SnapInElement(parentStep, condition, name, isBlocking, codebehind, expandedNode);
          break;
        case "Code":
          XmlHelper.CheckAttributeExists(node, "action");
          string action = node.Attributes["action"].InnerText;
          isBlocking = XmlHelper.GetAttributeBool(node, "isBlocking");
          expandedNode = node.Clone();
          ExpandVariables(expandedNode, variables);
          current = new Code(parentStep, condition, name, isBlocking, action, expandedNode);
          break;
        case "ResumePoint":
          current = new ResumePoint(parentStep, condition, name);
          break;
        case "Group":
          current = new Group(parentStep, condition, name);
          // Children join this group in document order; comments and Button elements are skipped.
          foreach (XmlNode child in node.ChildNodes)
          {
            // Button children are the container's own buttons, read below.
            if (child is XmlComment || child.Name == "Button") continue;
            Step childItem = ProcessNode(child, current, variables);
            current.Steps.Add(childItem);
          }
          break;
        case "For":
          // For unrolls its children once per value from 'from' to 'to' inclusive into a single
          // Iteration. With from=1, to=3 and two children it holds six steps; when to is below
          // from it holds none.
          XmlHelper.CheckAttributeExists(node, "variable");
          XmlHelper.CheckAttributeExists(node, "from");
          XmlHelper.CheckAttributeExists(node, "to");
          string variable = node.Attributes["variable"].InnerText;
          int from = int.Parse(node.Attributes["from"].InnerText);
          int to = int.Parse(node.Attributes["to"].InnerText);
          current = new Iteration(parentStep, condition, name);
          for (int value = from; value <= to; value++)
          {
            // The dictionary is shared with the children, so nested For elements add their own
            // names beside this one.
            variables[variable] = value.ToString();
            foreach (XmlNode child in node.ChildNodes)
            {
              if (child is XmlComment || child.Name == "Button") continue;
              Step childItem = ProcessNode(child, current, variables);
              current.Steps.Add(childItem);
            }
          }
          break;
        default:
          throw new NotSupportedException("Unsupported xml element: '" + node.Name + "'");
      }

      // SelectNodes("Button") picks only direct Button children, which the container loops above
      // skip.
      foreach (XmlNode button in node.SelectNodes("Button"))
      {
        XmlHelper.CheckAttributeExists(button, "text");
        XmlHelper.CheckAttributeExists(button, "image");
        XmlHelper.CheckAttributeExists(button, "action");

        string text = button.Attributes["text"].InnerText;
        string buttonImage = button.Attributes["image"].InnerText;
        string buttonAction = button.Attributes["action"].InnerText;

        condition = XmlHelper.GetAttribute(button, "condition", null);
        condition = ExpandVariables(condition, variables);
        current.Buttons.Add(new ControlButton(current, condition, text, buttonImage, buttonAction));
      }
      // Validation runs after buttons are attached because Play's checks count them.
      current.Validate();

      return current;
    }

    /// <summary>
    /// Names are substituted in reverse sorted order, so a longer name sharing a prefix goes first.
    /// With i=2 and ix=5, "$ix-$i" becomes "5-$i" and then "5-2". In the other order "$ix" would
    /// turn into "2x".
    /// </summary>
    private static string ExpandVariables(string text, Dictionary<string, string> variables)
    {
      // Nothing is substituted outside a For, and a null attribute passes through as null.
      if (variables.Count == 0) return text;
      if (text == null) return null;
      List<string> names = new List<string>(variables.Keys);
      names.Sort();
      names.Reverse();
      foreach (string name in names)
      {
        if (text.Contains("$" + name))
        {
          text = text.Replace("$" + name, variables[name]);
        }
      }
      return text;
    }

    /// <summary>
    /// Recurses through every child node and rewrites attribute values in place; text content is
    /// not changed.
    /// </summary>
    private static void ExpandVariables(XmlNode node, Dictionary<string, string> variables)
    {
      foreach (XmlNode child in node.ChildNodes)
      {
        ExpandVariables(child, variables);
      }
      if (node.Attributes != null)
      {
        foreach (XmlAttribute attr in node.Attributes)
        {
          attr.InnerText = ExpandVariables(attr.InnerText, variables);
        }
      }
    }

    /// <summary>
    /// Setting a different step first calls Executed on the old one so it can detach handlers, then
    /// raises ActiveStepChanged with a null sender.
    /// </summary>
    public Step ActiveStep
    {
      get { return activeStep; }
      set
      {
        if (activeStep == value)
        {
          return;
        }
        if (activeStep != null)
        {
          activeStep.Executed();
        }
        activeStep = value;
        if (ActiveStepChanged != null)
        {
          ActiveStepChanged(null, System.EventArgs.Empty);
        }
      }
    }

    public override void Execute()
    {
      Execute(null);
    }

    /// <summary>
    /// Shared by fresh start and resume; any exception is logged and the application exits.
    /// </summary>
    public void Execute(ResumeInfo resumeInfo)
    {
      try
      {
        if (controlForm == null)
        {
          throw new System.ArgumentNullException("ControlForm must be specified for scenario prior to calling Execute()");
        }
        if (displayForm == null)
        {
          throw new System.ArgumentNullException("DisplayForm must be specified for scenario prior to calling Execute()");
        }
        if (activeStep != null)
        {
          throw new System.InvalidOperationException("A previous execution is still in progress");
        }

        // A scenario without steps does nothing and stays inactive.
        if (Scenario.Steps.Count == 0)
        {
          return;
        }

        // Ensure working directory
        string workingDirectory = Settings.Default.WorkingDirectory;
        if (!Directory.Exists(workingDirectory))
        {
          Directory.CreateDirectory(workingDirectory);
        }

        if (resumeInfo != null)
        {
          if (string.IsNullOrEmpty(resumeInfo.ResumePoint))
          {
            throw new System.Exception("Could not resume scenario bacause ResumePoint is null or empty");
          }
          // Each named step gets its saved state. The dictionary indexer throws if a named step is
          // missing from the snapshot, so the loaded resource must match it.
          IList<Step> steps = GetAllSteps(this);
          foreach (Step step in steps)
          {
            if (string.IsNullOrEmpty(step.Name)) continue;
            step.State = resumeInfo.StepStates[step.Name];
          }

          Scenario.Controller.SetFields(resumeInfo.ControllerFields);

          // Delete recorded files; the step after the resume point is looked for once the states
          // and the controller's values are back, as its conditions read them.
          foreach (Step step in steps)
          {
            if (step is ResumePoint && step.Name == resumeInfo.ResumePoint)
            {
              Scenario.ActiveStep = Scenario.GetNextStep(step);
            }
            Record record = step as Record;
            // Recordings under a container that was started but not finished are deleted, so an
            // interrupted answer leaves no file behind.
            if (record != null && record.ParentStep.State == StepState.Started)
            {
              if (File.Exists(record.FileName))
              {
                File.Delete(record.FileName);
              }
            }
          }

          if (activeStep != null)
          {
            // A pause step is inserted before the resumed step and assigned to the field directly,
            // bypassing the setter, so neither Executed nor ActiveStepChanged fires.
            // ExecuteActiveStep then marks and runs the pause.
            int idx = activeStep.ParentStep.Steps.IndexOf(activeStep);
            Step pause = GetPauseStep(activeStep.ParentStep);
            activeStep.ParentStep.Steps.Insert(idx, pause);
            activeStep = pause;
            Scenario.ExecuteActiveStep();
          }
          else
          {
            throw new System.Exception("Could not resume scenario bacause active step was not found (" + resumeInfo.ResumePoint + ")");
          }
        }
        else
        {
          // A fresh start descends through leading containers to the first leaf and runs it; this
          // path neither updates states nor evaluates conditions.
          ActiveStep = Steps[0];
          while (activeStep is Iteration || activeStep is Group)
          {
            ActiveStep = activeStep.Steps[0];
          }
          activeStep.Execute();
        }
      }
      catch (Exception e)
      {
        ErrorReport.WriteError("Hiba a scenario végrehajtása során, az interjú leáll.", e);
        ApplicationHelper.Exit();
      }
    }

    private Step GetPauseStep(Step parent)
    {
      // The file name "empty" makes the step IsEmpty, so it shows an empty text snap-in and only
      // its Continue button, and it blocks.
      Step pause = new Play(parent, null, null, true, null, "empty", "", "");
      pause.Buttons.Add(new ControlButton(pause, null, "Folytatás", "Folytatas.png", "Continue"));
      return pause;
    }

    /// <summary>
    /// Unnamed steps are skipped; if two steps share a name, the later one in tree order wins.
    /// </summary>
    public void GetStepStates(Dictionary<string, StepState> states)
    {
      IList<Step> children = GetAllSteps(this);
      foreach (Step child in children)
      {
        if (string.IsNullOrEmpty(child.Name)) continue;
        states[child.Name] = child.State;
      }
    }

    public void ExecuteNextStep()
    {
      // Moving on calls Executed on the step being left; a null result finishes the scenario.
      ActiveStep = GetNextStep(activeStep);
      ExecuteActiveStep();
    }

    /// <summary>
    /// Returns the next leaf after step in document order, or null at the end of the scenario. It
    /// climbs out of exhausted containers and enters containers whose condition holds and whose
    /// state is Undefined, skipping leaves whose condition fails. For Group A [x, y] followed by
    /// Group B [z], GetNextStep(y) climbs to A and returns z if B is untouched and both conditions
    /// hold.
    /// </summary>
    private Step GetNextStep(Step step)
    {
      int index = step.ParentStep.Steps.IndexOf(step);
      if (index == step.ParentStep.Steps.Count - 1)
      {
        if (step.ParentStep is Scenario) return null;

        // If the current step is the last in its group, move to the next group
        return GetNextStep(step.ParentStep);
      }
      else
      {
        Step nextStep = step.ParentStep.Steps[index + 1];

        // If the next step is a group, need to move into that group
        while (nextStep is Iteration || nextStep is Group)
        {
          // A container already started or finished is passed over whole, so answered question
          // groups are not revisited.
          if (!nextStep.EvaluateCondition() || nextStep.State != StepState.Undefined)
          {
            return GetNextStep(nextStep);
          }
          nextStep = nextStep.Steps[0];
        }
        if (!nextStep.EvaluateCondition())
        {
          return GetNextStep(nextStep);
        }
        return nextStep;
      }
    }

    /// <summary>
    /// Lists the groups in the innermost For iteration around the active step whose condition
    /// currently holds; throws when the active step is outside any For.
    /// </summary>
    public IList<Step> GetJumpSteps()
    {
      Step parent = activeStep.ParentStep;
      while (parent != null && !(parent is Iteration))
      {
        parent = parent.ParentStep;
      }
      if (parent == null)
      {
        throw new System.Exception("CustomQuestion action is only valid within the scope of a <For> node");
      }
      List<Step> jumpSteps = new List<Step>();
      foreach (Step step in parent.Steps)
      {
        if (step is Group && step.EvaluateCondition())
        {
          jumpSteps.Add(step);
        }
      }
      return jumpSteps;
    }

    /// <summary>
    /// Depth-first, pre-order list of all descendants of parent, excluding parent itself.
    /// </summary>
    public IList<Step> GetAllSteps(Step parent)
    {
      List<Step> steps = new List<Step>();
      if (Steps == null || Steps.Count == 0)
      {
        return steps;
      }
      foreach (Step step in parent.Steps)
      {
        steps.Add(step);
        steps.AddRange(GetAllSteps(step));
      }
      return steps;
    }

    /// <summary>
    /// Counts the direct children of the innermost enclosing Iteration whose condition holds, or 0
    /// outside a For. With three groups, one of which fails its condition, the result is 2.
    /// </summary>
    public int TotalQuestionCount
    {
      get
      {
        Step parent = activeStep;
        while (parent != null && !(parent is Iteration))
        {
          parent = parent.ParentStep;
        }
        if (parent == null)
        {
          return 0;
        }

        int count = 0;
        if (parent.Steps == null)
        {
          return 0;
        }

        foreach (Step child in parent.Steps)
        {
          if (child.EvaluateCondition()) count++;
        }
        return count;
      }
    }

    /// <summary>
    /// Counts the direct children of that Iteration whose state is not Undefined, meaning
    /// ExecuteActiveStep has started or finished them.
    /// </summary>
    public int AnsweredQuestionCount
    {
      get
      {
        Step parent = activeStep;
        while (parent != null && !(parent is Iteration))
        {
          parent = parent.ParentStep;
        }
        if (parent == null)
        {
          return 0;
        }

        int count = 0;
        if (parent.Steps == null)
        {
          return 0;
        }
        foreach (Step child in parent.Steps)
        {
          if (child.State != StepState.Undefined) count++;
        }
        return count;
      }
    }

    public event System.EventHandler Finished;
    public event System.EventHandler ActiveStepChanged;

    public void ExecutePreviousGroup()
    {
      // The reference point is the active group itself, or the container of the active leaf.
      Step group = ((activeStep is Group) ? activeStep : activeStep.ParentStep);
      // On the first sibling there is no earlier group, so the scenario finishes instead.
      if (group.ParentStep.Steps.IndexOf(group) == 0)
      {
        Finish();
        return;
      }
      this.ActiveStep = group.ParentStep.Steps[group.ParentStep.Steps.IndexOf(group) - 1];
      this.ExecuteActiveStep();
    }

    /// <summary>
    /// Leaves the current group; GetNextStep passes the group as a whole, so its remaining steps
    /// are not run.
    /// </summary>
    public void ExecuteNextGroup()
    {
      if (activeStep is Group)
      {
        this.ActiveStep = this.GetNextStep(this.activeStep);
      }
      else
      {
        this.ActiveStep = this.GetNextStep(this.activeStep.ParentStep);
      }
      this.ExecuteActiveStep();
    }

    /// <summary>
    /// Jumps to the last top-level step; ExecuteActiveStep descends to its first leaf.
    /// </summary>
    public void ExecuteLastGroup()
    {
      this.ActiveStep = this.Steps[this.Steps.Count - 1];
      this.ExecuteActiveStep();
    }

    public void ExecuteCurrentGroup()
    {
      // Restarts the active step's container from its first child, even if that child's condition
      // fails.
      this.ActiveStep = this.activeStep.ParentStep.Steps[0];
      this.ExecuteActiveStep();
    }

    public void Finish()
    {
      // A null active step makes ExecuteActiveStep clear the buttons, stop the downloader and
      // display, and raise Finished.
      this.ActiveStep = null;
      this.ExecuteActiveStep();
    }


    public void ExecuteActiveStep()
    {
      if (activeStep == null)
      {
        ControlForm.SetButtons(new List<ControlButton>());
        Downloader.Stop();
        DisplayForm.Stop();
        if (Finished != null)
        {
          Finished(null, System.EventArgs.Empty);
        }
        return;
      }

      // Descends to the first leaf without checking conditions; an empty container throws.
      while (activeStep is Group || activeStep is Iteration)
      {
        if (activeStep.Steps == null || activeStep.Steps.Count == 0)
        {
          throw new System.Exception("A group must have some children");
        }
        ActiveStep = activeStep.Steps[0];
      }
      // The step and each container whose last step it is are finished; the other containers are
      // started. So GetNextStep passes by a question group that was begun or answered.
      bool isLast = true;
      for (Step step = activeStep; step != null; step = step.ParentStep)
      {
        if (isLast || step.State == StepState.Undefined) step.State = isLast ? StepState.Finished : StepState.Started;
        isLast = isLast && step.ParentStep != null && step.ParentStep.Steps.IndexOf(step) == step.ParentStep.Steps.Count - 1;
      }
      // The step runs inside a DebugBlock labelled with its type name.
      using (new DebugBlock("Step: " + activeStep.GetType().Name))
      {
        activeStep.Execute();
      }
    }
  }
}
