/*
 * Runs an inline scenario against Fake, a form serving as both display and control form that logs
 * each display action as a string and keeps the buttons it is handed. Run clears the working
 * directory, registers the XML under a resource name, executes the scenario, sets IsRegistered and
 * presses the start button, so each test begins at question 101's recording with Questions at
 * 101-102. Tests then press buttons or call the controller and check the log, texts and visible
 * buttons. The last test puts the real InterviewHost on a form and follows its states through the
 * StatusMonitor log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BravaTro.Common;
using BravaTro.Common.Properties;
using BravaTro.RemoteClient.Interview;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The scenario engine and the controller's actions on a recording display, and once on the
    /// real InterviewHost with the media stand-ins.
    /// </summary>
    public class EngineTests
    {
        /// <summary>
        /// By these conditions an unpaused first question shows only Szunet.png and Kovetkezo.png;
        /// Pause swaps Szunet.png for Folytatas.png, and Elozo.png appears from the second question
        /// on.
        /// </summary>
        const string Buttons = @"
        <Button text='Sz' image='Szunet.png' action='Pause' condition='!IsPaused'/>
        <Button text='F' image='Folytatas.png' action='Continue' condition='IsPaused'/>
        <Button text='E' image='Elozo.png' action='Previous' condition='!IsFirstQuestion'/>
        <Button text='K' image='Kovetkezo.png' action='NextQuestion'/>";

        // Short answer times only for a registered user: a leaf step's condition, right after the
        // resume point. A group may have buttons of its own.
        const string Xml = @"<Scenario name='e' codebehind='BravaTro.RemoteClient.Interview.RemoteInterviewController, BravaTro.RemoteClient'>
  <Play file='empty'><AlternativeText>Start</AlternativeText><Button text='S' image='Kezdes.png' action='Questions=101-102'/></Play>
  <For name='L' variable='i' from='101' to='103' condition='Questions!=0'>
    <Group name='G$i' condition='$i in Questions'>
      <Button text='Q' image='Kerdesek.png' action='CustomQuestion'/>
      <ResumePoint name='R$i'/>
      <Code action='SetTimer' time='2' condition='IsRegistered'/>
      <Code action='SetTimer' time='100' condition='!IsRegistered'/>
      <Code action='SetText' index='$i' questions='Questions'/>
      <Record file='a$i.wmv'>" + Buttons + @"</Record>
    </Group>
  </For>
  <Play file='empty'><AlternativeText>End</AlternativeText><Button text='V' image='Befejezes.png' action='Continue'/></Play>
</Scenario>";

        /// <summary>
        /// Every run empties this folder first, so no recording from an earlier test can count in
        /// the next.
        /// </summary>
        static readonly string Work = Path.Combine(Path.GetTempPath(), "engine-tests");

        /// <summary>
        /// Stands for both forms the scenario drives; it shows nothing, but records each queued
        /// display action and the button list of the last SetButtons call.
        /// </summary>
        class Fake : Form, IDisplayForm, IControlForm
        {
            public readonly List<string> Actions = new List<string>();
            public List<ControlButton> Shown = new List<ControlButton>();
            public bool Stopped;
            public void EnqueueAction(DisplayActionEnum action) { Actions.Add(action.ToString()); }
            /// <summary>
            /// Only the file name is logged, so entries read like Record:a101.wmv whatever
            /// directory the parameter carries.
            /// </summary>
            public void EnqueueAction(DisplayActionEnum action, string parameter) { Actions.Add(action + ":" + Path.GetFileName(parameter)); }
            public void EnqueueAction(DisplayActionEnum action, BravaTro.Common.SnapIn.SnapInBase snapIn) { Actions.Add(action.ToString()); }
            public event EventHandler PlaybackFinished;
            public void Stop() { Stopped = true; }
            public string TimerText { get; set; }
            public string IndexText { get; set; }
            public void SetButtons(List<ControlButton> buttons) { Shown = buttons; }
            /// <summary>
            /// Images of the shown buttons whose condition holds now, in the order they were set;
            /// conditions are evaluated at each read, so the result follows the scenario's current
            /// state.
            /// </summary>
            public string[] Visible { get { return Shown.Where(b => b.EvaluateCondition()).Select(b => b.Image).ToArray(); } }
            /// <summary>
            /// Runs the first shown button with that image whose condition holds; when there is
            /// none, First throws and the test fails.
            /// </summary>
            public void Press(string image) { Shown.First(b => b.Image == image && b.EvaluateCondition()).Execute(); }
            public string Last { get { return Actions.Last(); } }
        }

        static Scenario Start(Fake fake, ResumeInfo resume = null)
        {
            Scenario scenario = Scenario.Load("EngineTest.xml");
            // Reading Handle creates the window handle before the scenario gets the form, as
            // Control.BeginInvoke throws on a control without one; KeepAlive keeps the read from
            // being left out.
            GC.KeepAlive(fake.Handle);
            scenario.ControlForm = fake;
            scenario.DisplayForm = fake;
            scenario.Execute(resume);
            return scenario;
        }

        static void Run(Action<Scenario, RemoteInterviewController, Fake> test, bool shortAnswers = false)
        {
            Sta.Run(() =>
            {
                Directory.CreateDirectory(Work);
                // Files left by earlier tests are removed before the scenario starts.
                foreach (string file in Directory.GetFiles(Work)) File.Delete(file);
                Settings.Default.WorkingDirectory = Work;
                // Scenario.Load looks the name up in ResourceHelper.Scenarios, so this XML is
                // loaded as if it were a resource.
                ResourceHelper.Scenarios["EngineTest.xml"] = Xml;
                var fake = new Fake();
                Scenario scenario = Start(fake);
                var controller = (RemoteInterviewController)scenario.Controller;
                // Set before the start button is pressed, because the SetTimer conditions are
                // checked only when the first group runs after it; true gives the 2-second
                // answers.
                controller.IsRegistered = shortAnswers;
                // The start button's action sets Questions to 101-102 and leads into the loop's
                // first group.
                fake.Press("Kezdes.png");
                test(scenario, controller, fake);
            });
        }

        [Fact]
        public void LoopAsksTheChosenQuestionsAndSkipsAnsweredOnesGoingForward()
        {
            Run((s, c, f) =>
            {
                Assert.Equal("101-102", c.Questions);
                // Steps[1] is the For loop and its first step the group, whose own button list
                // holds only Kerdesek.png.
                Assert.Equal("Kerdesek.png", s.Steps[1].Steps[0].Buttons.Single().Image);
                // A condition naming no property of the controller is refused, whatever its form.
                foreach (string condition in new[] { "Question!=0", "Question==0", "Question" })
                {
                    // Only the For's condition contains Questions!=0, so just that condition
                    // changes; Question is one letter short of the controller's Questions
                    // property.
                    ResourceHelper.Scenarios["Bad.xml"] = Xml.Replace("Questions!=0", condition);
                    Assert.Throws<NotImplementedException>(() => Scenario.Load("Bad.xml"));
                }
                // SetText puts question 101's text on the form and its place among the two chosen
                // questions in IndexText; the 100-second timer reads 1:40.
                Assert.Equal(ResourceHelper.Questions[101], f.Text);
                Assert.Equal("1/2", f.IndexText);
                Assert.Equal("1:40", f.TimerText);
                Assert.Equal("Record:a101.wmv", f.Last);
                Assert.Equal(new[] { "Szunet.png", "Kovetkezo.png" }, f.Visible);

                // Next stops the recording and moves to question 102, where Elozo.png now shows
                // because it is no longer the first question.
                f.Press("Kovetkezo.png");
                Assert.Contains("Stop", f.Actions);
                Assert.Equal("2/2", f.IndexText);
                Assert.Contains("Elozo.png", f.Visible);

                // Going back re-enters question 101 and starts its recording again.
                f.Press("Elozo.png");
                Assert.Equal("1/2", f.IndexText);
                Assert.Equal("Record:a101.wmv", f.Last);

                // 102 was answered and 103 is not among the questions: on to the end.
                f.Press("Kovetkezo.png");
                // After the loop only the end step's button remains.
                Assert.Equal(new[] { "Befejezes.png" }, f.Visible);
                bool finished = false;
                // Subscribed before the press, since the press itself ends the scenario and raises
                // Finished; the form's Stop is called as well.
                s.Finished += (sender, e) => finished = true;
                f.Press("Befejezes.png");
                Assert.True(finished && f.Stopped);
            });
        }

        [Fact]
        public void PauseHoldsTheTimerAndTheTimerEndsTheAnswer()
        {
            Run((s, c, f) =>
            {
                // Registered users get 2 seconds, so the timer starts at 0:02.
                Assert.Equal("0:02", f.TimerText);
                f.Press("Szunet.png");
                Assert.Equal("Pause", f.Last);
                Assert.Equal(new[] { "Folytatas.png", "Kovetkezo.png" }, f.Visible);
                // A condition that never holds makes WaitFor simply wait its 1.5 seconds; a
                // running timer would have moved by then.
                Sta.WaitFor(() => false, 1500);
                Assert.Equal("0:02", f.TimerText);

                f.Press("Folytatas.png");
                Assert.Equal("Resume", f.Last);
                // After Resume the 2-second timer runs out and moves on to question 102; the
                // 5-second limit leaves room for that.
                Assert.True(Sta.WaitFor(() => f.IndexText == "2/2", 5000));
                // The two actions right after Resume are Blink and Stop, the timer's end closing
                // the answer, before question 102's recording starts.
                Assert.Equal(new[] { "Blink", "Stop" }, f.Actions.SkipWhile(a => a != "Resume").Skip(1).Take(2));
                Assert.Equal("Record:a102.wmv", f.Last);
            }, true);
        }

        [Fact]
        public void CustomQuestionColoursAnsweredQuestionsAndJumps()
        {
            Run((s, c, f) =>
            {
                // Dialogs hands the form the controller opens to Fill, which reads the colour of
                // each question button and clicks the second one, question 102.
                var colours = new List<System.Drawing.Color>();
                using (var dialogs = new Dialogs())
                {
                    dialogs.Fill = form =>
                    {
                        var buttons = form.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().ToList();
                        colours.AddRange(buttons.Select(b => b.BackColor));
                        buttons[1].PerformClick();
                    };
                    c.CustomQuestion();
                }
                // Question 101, whose recording is under way, already counts as answered; 102
                // shows the new-question colour.
                Assert.Equal(new[] { Constants.ColorAnsweredQuestion, Constants.ColorNewQuestion }, colours);
                Assert.Equal("2/2", f.IndexText);
                Assert.Equal("Record:a102.wmv", f.Last);
            });
        }

        [Fact]
        public void ResumeGoesOnFromTheLastResumePointWithTheControllersValues()
        {
            Run((s, c, f) =>
            {
                // Both values are set before the move to question 102, so the resume point reached
                // there holds them; the resumed run's 0:02 timer shows that IsRegistered came
                // back.
                c.InterviewCode = 77;
                c.IsRegistered = true;
                f.Press("Kovetkezo.png");
                // Empty files stand for the two answers' recordings: a101's is finished, and
                // a102's was begun at the resume point.
                File.WriteAllText(Path.Combine(Work, "a101.wmv"), "");
                File.WriteAllText(Path.Combine(Work, "a102.wmv"), "");

                // Started again, the person is asked whether to go on with the interview.
                var fake = new Fake();
                GC.KeepAlive(fake.Handle);
                Scenario resumed;
                using (var dialogs = new Dialogs { Answer = d => DialogResult.Yes })
                {
                    // CreateScenario finds the saved interview and asks, through the dialog
                    // answered Yes, whether to go on; the word folytatni must appear in one of the
                    // dialog texts.
                    resumed = Scenario.CreateScenario("EngineTest.xml", fake, fake);
                    Assert.Contains("folytatni", dialogs.All);
                }
                var controller = (RemoteInterviewController)resumed.Controller;
                Assert.Equal(77, controller.InterviewCode);
                Assert.Equal("101-102", controller.Questions);
                // The answer begun at the resume point is recorded again, the finished one kept.
                Assert.False(File.Exists(Path.Combine(Work, "a102.wmv")));
                Assert.True(File.Exists(Path.Combine(Work, "a101.wmv")));

                // The resumed interview waits behind a single Folytatas.png button.
                Assert.Equal(new[] { "Folytatas.png" }, fake.Visible);
                fake.Press("Folytatas.png");
                // The step after the resume point that the restored values allow.
                Assert.Equal("0:02", fake.TimerText);
                Assert.Equal("2/2", fake.IndexText);
                Assert.Equal("Record:a102.wmv", fake.Last);

                // Declined, the earlier interview's files go and the interview starts afresh.
                var fresh = new Fake();
                GC.KeepAlive(fresh.Handle);
                using (new Dialogs { Answer = d => DialogResult.No })
                    Scenario.CreateScenario("EngineTest.xml", fresh, fresh);
                // Answering No deletes the earlier recordings and starts from the first step with
                // its start button.
                Assert.False(File.Exists(Path.Combine(Work, "a101.wmv")));
                Assert.Equal(new[] { "Kezdes.png" }, fresh.Visible);
            });
        }

        [Fact]
        public void HostPausesAndResumesTheRecordingAndKeepsTheAnswer()
        {
            Sta.Run(() =>
            {
                Directory.CreateDirectory(Work);
                foreach (string file in Directory.GetFiles(Work)) File.Delete(file);
                Settings.Default.WorkingDirectory = Work;
                Settings.Default.VideoDevice = "Standin Camera";
                Settings.Default.AudioDevice = "Standin Microphone";
                // One non-blocking clip, one recorded answer a999.wmv, then an end step shown as a
                // snap-in, as the log below expects.
                ResourceHelper.Scenarios["EngineHost.xml"] = @"<Scenario name='h' codebehind='BravaTro.RemoteClient.Interview.RemoteInterviewController, BravaTro.RemoteClient'>
  <Play file='Intro1.wmv' isBlocking='false'/>
  <Group><Code action='SetText' text='Meséljen!'/><Record file='a999.wmv'>" + Buttons + @"</Record></Group>
  <Play file='empty'><AlternativeText>End</AlternativeText><Button text='V' image='Befejezes.png' action='Continue'/></Play>
</Scenario>";
                var host = new InterviewHost("EngineHost.xml") { Dock = DockStyle.Fill };
                using (var form = new Form { Width = 1400, Height = 800 })
                try
                {
                    // Only this host's lines count: the log also holds earlier tests' lines.
                    string mark = "EngineHost " + Guid.NewGuid();
                    StatusMonitor.WriteLine(mark);
                    form.Controls.Add(host);
                    form.Show();
                    // Each call scans from the mark again, so it checks that the transition was
                    // logged after the mark, not that it came after the previously awaited one.
                    Func<string, bool> logged = line => Sta.WaitFor(() => StatusMonitor.Lines.SkipWhile(l => !l.EndsWith(mark)).Any(l => l.EndsWith("Setting state: " + line)));
                    // The controller is read through the host's private scenario field.
                    var c = (RemoteInterviewController)((Scenario)typeof(InterviewHost).GetField("scenario", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(host)).Controller;
                    // The clip comes from the media stand-in and plays until its end moves the scenario on.
                    Assert.True(logged("Stopped->Playing"));
                    Assert.True(logged("Playing->Stopped"));
                    Assert.True(logged("Stopped->Recording"));
                    Assert.Equal("Meséljen!", host.Text);
                    c.Pause();
                    Assert.True(logged("Recording->RecordingPaused"));
                    c.Continue();
                    Assert.True(logged("RecordingPaused->Recording"));
                    // Next ends the recording; the end step then shows as a snap-in.
                    c.NextQuestion();
                    Assert.True(logged("Stopped->SnapIn"));
                    // Another snap-in takes the place of the one shown.
                    var next = new BravaTro.Common.SnapIn.TextSnapIn("Tovább");
                    // Queueing a snap-in while one is shown logs SnapIn->SnapIn, and the panel
                    // then holds only the new one.
                    host.EnqueueAction(DisplayActionEnum.SnapIn, next);
                    Assert.True(logged("SnapIn->SnapIn"));
                    Assert.Same(next, ((Panel)typeof(InterviewHost).GetField("pSnapIn", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(host)).Controls.Cast<Control>().Single());
                    // The recording's file exists once the answer has been ended.
                    Assert.True(File.Exists(Path.Combine(Work, "a999.wmv")));
                }
                finally
                {
                    // Being inside the using, this runs before the form is disposed, also when an
                    // assertion fails.
                    host.Stop();
                }
            });
        }
    }
}
