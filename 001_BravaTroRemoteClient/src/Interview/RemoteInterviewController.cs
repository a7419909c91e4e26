using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BravaTro.Common;

namespace BravaTro.RemoteClient.Interview
{
    /// <summary>
    /// The scenario side of the controller: the actions that the scenario's Code steps and buttons
    /// call (texts, answer timer, pause, moving between the questions) and keeping its values in
    /// Resume.xml.
    /// </summary>
    public partial class RemoteInterviewController : IScenarioController
    {
        /// <summary>
        /// The timer panel blinks from this many seconds before the end of an answer.
        /// </summary>
        const int BlinkSeconds = 10;

        System.Threading.Timer timer;
        int remainingSeconds;

        public Scenario Scenario { get; set; }

        /// <summary>
        /// The display is paused by the Pause button; Continue resumes it.
        /// </summary>
        public bool IsPaused { get; private set; }

        /// <summary>
        /// The active question is the first of the loop, so there is no previous one to go to.
        /// </summary>
        public bool IsFirstQuestion
        {
            get
            {
                Step group = CurrentGroup;
                return group == null || group.ParentStep == null || group.ParentStep.Steps.IndexOf(group) == 0;
            }
        }

        Step CurrentGroup
        {
            get
            {
                Step step = Scenario == null ? null : Scenario.ActiveStep;
                return step == null || step is Group ? step : step.ParentStep;
            }
        }

        #region Resume

        /// <summary>
        /// The controller's values and its user's (e-mail, password, addresses ...): every public
        /// read-write property of a simple type, the user's ones as "User.Name", their
        /// addresses' as "User.InvoiceAdress.City".
        /// </summary>
        public void GetFields(Dictionary<string, string> fields)
        {
            foreach (KeyValuePair<string, object> field in Fields(this, ""))
                fields[field.Key] = Convert.ToString(field.Value, CultureInfo.InvariantCulture);
        }

        public void SetFields(Dictionary<string, string> fields)
        {
            foreach (KeyValuePair<string, string> field in fields)
            {
                object target = this;
                string[] path = field.Key.Split('.');
                if (path[0] == "User" && User == null)
                    User = new User();
                for (int i = 0; i < path.Length - 1 && target != null; i++)
                {
                    PropertyInfo part = target.GetType().GetProperty(path[i]);
                    target = part != null && IsPart(part) ? part.GetValue(target, null) : null;
                }
                PropertyInfo property = target == null ? null : target.GetType().GetProperty(path[path.Length - 1]);
                if (property == null || !IsField(property))
                    continue;
                object value = property.PropertyType.IsEnum
                    ? Enum.Parse(property.PropertyType, field.Value)
                    : Convert.ChangeType(field.Value, property.PropertyType, CultureInfo.InvariantCulture);
                property.SetValue(target, value, null);
            }
        }

        static IEnumerable<KeyValuePair<string, object>> Fields(object target, string prefix)
        {
            foreach (PropertyInfo property in target.GetType().GetProperties())
                if (IsField(property))
                    yield return new KeyValuePair<string, object>(prefix + property.Name, property.GetValue(target, null));
                else if (IsPart(property) && property.GetValue(target, null) != null)
                    foreach (KeyValuePair<string, object> field in Fields(property.GetValue(target, null), prefix + property.Name + "."))
                        yield return field;
        }

        /// <summary>
        /// The user and the user's addresses, whose values travel with the controller's.
        /// </summary>
        static bool IsPart(PropertyInfo property)
        {
            return property.PropertyType == typeof(User) || typeof(Adress).IsAssignableFrom(property.PropertyType);
        }

        static bool IsField(PropertyInfo property)
        {
            Type type = property.PropertyType;
            return property.GetGetMethod() != null && property.GetSetMethod() != null && property.GetIndexParameters().Length == 0
                && (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal));
        }

        #endregion

        #region Code steps

        /// <summary>
        /// The Code step "SetText": the text under the picture and the question counter ("3/10").
        /// </summary>
        public void SetText(string text, string indexText)
        {
            Scenario.DisplayForm.Text = text ?? "";
            Scenario.DisplayForm.IndexText = indexText ?? "";
            Scenario.ExecuteNextStep();
        }

        /// <summary>
        /// The Code step "SetTimer time=...": counts the answer time down in the timer panel
        /// (m:ss), which blinks shortly before the end; at zero the recording stops and the
        /// scenario goes on. A paused display stops the count.
        /// </summary>
        public void SetTimer(int seconds)
        {
            StopTimer();
            remainingSeconds = seconds;
            Scenario.DisplayForm.TimerText = FormatTime(seconds);
            System.Threading.Timer newTimer = null;
            newTimer = new System.Threading.Timer(state => OnUiThread(() => Tick(newTimer)), null, 1000, 1000);
            timer = newTimer;
            Scenario.ExecuteNextStep();
        }

        void Tick(System.Threading.Timer source)
        {
            if (source != timer || IsPaused)
                return;
            remainingSeconds--;
            Scenario.DisplayForm.TimerText = FormatTime(remainingSeconds);
            if (!blinked && remainingSeconds <= BlinkSeconds && remainingSeconds > 0)
            {
                blinked = true;
                Scenario.DisplayForm.EnqueueAction(DisplayActionEnum.Blink);
            }
            if (remainingSeconds <= 0)
            {
                StopTimer();
                Scenario.DisplayForm.EnqueueAction(DisplayActionEnum.Stop);
                Scenario.ExecuteNextStep();
            }
        }

        bool blinked;

        void StopTimer()
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
                Scenario.DisplayForm.TimerText = "";
            }
            blinked = false;
        }

        static string FormatTime(int seconds)
        {
            return (seconds / 60) + ":" + (seconds % 60).ToString("00");
        }

        /// <summary>
        /// The answer timer moves the scenario on in the display's thread when the display is a
        /// control.
        /// </summary>
        void OnUiThread(Action action)
        {
            Control display = Scenario.DisplayForm as Control;
            if (display != null && display.IsHandleCreated && display.InvokeRequired)
                display.BeginInvoke(action);
            else
                action();
        }

        #endregion

        #region Buttons

        /// <summary>
        /// Pauses the clip, the recording or the display's queue.
        /// </summary>
        public void Pause()
        {
            if (IsPaused)
                return;
            IsPaused = true;
            Scenario.DisplayForm.EnqueueAction(DisplayActionEnum.Pause);
            RefreshButtons();
        }

        /// <summary>
        /// Resumes a paused display; otherwise (a text screen, the pause before a resumed
        /// interview) goes on to the next step.
        /// </summary>
        public void Continue()
        {
            if (IsPaused)
            {
                IsPaused = false;
                Scenario.DisplayForm.EnqueueAction(DisplayActionEnum.Resume);
                RefreshButtons();
                return;
            }
            StopTimer();
            Scenario.DisplayForm.EnqueueAction(DisplayActionEnum.Abort);
            Scenario.ExecuteNextStep();
        }

        /// <summary>
        /// The question again from its start; the answer begun is dropped.
        /// </summary>
        public void Again()
        {
            Leave(DisplayActionEnum.Abort);
            Scenario.ExecuteCurrentGroup();
        }

        public void Previous()
        {
            Leave(KeepAnswer);
            Scenario.ExecutePreviousGroup();
        }

        /// <summary>
        /// Ends the answer (it is kept) or skips the question.
        /// </summary>
        public void NextQuestion()
        {
            Leave(KeepAnswer);
            Scenario.ExecuteNextGroup();
        }

        /// <summary>
        /// To the scenario's last part, past the remaining questions.
        /// </summary>
        public void Last()
        {
            Leave(KeepAnswer);
            Scenario.ExecuteLastGroup();
        }

        /// <summary>
        /// Lists the questions of the loop, the answered ones and the new ones in their colours,
        /// and goes to the one picked.
        /// </summary>
        public void CustomQuestion()
        {
            IList<Step> groups = Scenario.GetJumpSteps();
            using (Form dialog = new Form())
            {
                dialog.Text = "Kérdések";
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.StartPosition = FormStartPosition.CenterScreen;
                dialog.MinimizeBox = dialog.MaximizeBox = dialog.ShowInTaskbar = false;
                dialog.ClientSize = new Size(640, 480);
                FlowLayoutPanel list = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
                for (int i = 0; i < groups.Count; i++)
                {
                    Step group = groups[i];
                    Button button = new Button
                    {
                        Text = (i + 1) + ". " + group.GetText(),
                        Tag = group,
                        Size = new Size(600, 40),
                        TextAlign = ContentAlignment.MiddleLeft,
                        FlatStyle = FlatStyle.Flat,
                        BackColor = group.State == StepState.Finished ? Constants.ColorAnsweredQuestion : Constants.ColorNewQuestion
                    };
                    button.Click += (sender, e) => { dialog.Tag = group; dialog.DialogResult = DialogResult.OK; };
                    list.Controls.Add(button);
                }
                Button cancel = new Button { Text = "Mégsem", Dock = DockStyle.Bottom, Height = 40, DialogResult = DialogResult.Cancel };
                dialog.CancelButton = cancel;
                dialog.Controls.Add(list);
                dialog.Controls.Add(cancel);
                if (dialog.ShowDialog() != DialogResult.OK || dialog.Tag == null)
                    return;
                Leave(KeepAnswer);
                Scenario.ActiveStep = (Step)dialog.Tag;
                Scenario.ExecuteActiveStep();
            }
        }

        /// <summary>
        /// An answer being recorded is stopped (kept), anything else aborted.
        /// </summary>
        DisplayActionEnum KeepAnswer
        {
            get { return Scenario.ActiveStep is Record ? DisplayActionEnum.Stop : DisplayActionEnum.Abort; }
        }

        /// <summary>
        /// Before moving elsewhere: the timer stops and a paused display resumes, so that it can
        /// take the stop or abort. A question left before its answer began counts as not reached,
        /// so that going forward asks it again.
        /// </summary>
        void Leave(DisplayActionEnum action)
        {
            StopTimer();
            Step group = CurrentGroup;
            if (group != null && group.State == StepState.Started)
                group.State = StepState.Undefined;
            if (IsPaused)
            {
                IsPaused = false;
                Scenario.DisplayForm.EnqueueAction(DisplayActionEnum.Resume);
            }
            Scenario.DisplayForm.EnqueueAction(action);
        }

        /// <summary>
        /// The buttons' conditions (paused or not) are evaluated again.
        /// </summary>
        void RefreshButtons()
        {
            if (Scenario.ActiveStep != null)
                Scenario.ControlForm.SetButtons(Scenario.ActiveStep.Buttons);
        }

        #endregion
    }
}
