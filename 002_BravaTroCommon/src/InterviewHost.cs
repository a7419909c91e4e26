/*
 * Runs an interview screen that plays videos, records through a capture form and shows snap-in
 * panels, all driven by a queue of display actions. Callers on any thread enqueue actions. A
 * background thread started on Load runs DisplayMainLoop, which takes each action and applies it
 * to a small state machine. A transition that the current state does not allow writes an error and
 * exits the application. Player and panel work is passed to the UI thread with Invoke, and player
 * waits poll the Windows Media Player state while pumping messages. While processing is paused, a
 * second queue holds incoming actions and hands them back on resume.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using BravaTro.Client;
using BravaTro.Common;
using BravaTro.Common.GUI;
using BravaTro.Common.SnapIn;
using System.Configuration;
using System.Reflection;
using BravaTro.Common.Encoder;
using WMPLib;
using AxWMPLib;

namespace BravaTro.Common
{
    /// <summary>
    /// Implements ICloseable by only raising Closed, so whoever owns the control decides what
    /// closing means.
    /// </summary>
    public class InterviewHost : UserControl, IDisplayForm, ICloseable
    {
        #region Members

        /// <summary>
        /// Holds actions set aside while State is ProcessingPaused. PauseProcessing and
        /// EnqueueAction fill it, and ResumeProcessing drains it back into actions in the same
        /// order.
        /// </summary>
        private Queue<DisplayAction> pauseActions = new Queue<DisplayAction>();
        /// <summary>
        /// The main work queue, shared by enqueuing threads and the loop thread. Enqueue, dequeue
        /// and peek in the loop and in EnqueueAction all take lock(actions).
        /// </summary>
        private Queue<DisplayAction> actions = new Queue<DisplayAction>();

        /// <summary>
        /// Read once by InterviewHost_Load when it builds the scenario, so the second constructor
        /// must set it before Load runs.
        /// </summary>
        private string scenarioFile = Constants.DefaultScenarioFile;
                
        /// <summary>
        /// Reads through captureForm, which InterviewHost_Load creates.
        /// </summary>
        public EncodingState EncodingState
        {
            get
            {
                return captureForm.EncodingState;
            }
        }

        /// <summary>
        /// Started is the state only before the Initialise action. Every other state is reached
        /// through the value a handler returns in DisplayMainLoop.
        /// </summary>
        private enum DisplayState
        {
            Stopped,
            Playing,
            PlayingPaused,
            RecordingPaused,
            ProcessingPaused,
            Recording,
            Started,
            SnapIn
        }

        /// <summary>
        /// Starts as Started. The first action Load enqueues is Initialise, which moves it to
        /// Stopped.
        /// </summary>
        private DisplayState state = DisplayState.Started;
        private DisplayState State
        {
            get
            {
                return state;
            }
            set
            {
                // Logs every transition as old->new, which is how state changes can be traced in
                // the status output.
                StatusMonitor.WriteLine("Setting state: " + state + "->" + value);
                state = value;
            }
        }

        #endregion

        #region Initialization

        public InterviewHost()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Overrides the default scenario file. Load reads scenarioFile, so this constructor sets
        /// it up front.
        /// </summary>
        public InterviewHost(string scenarioFile)
        {
            InitializeComponent();
            this.scenarioFile = scenarioFile;
        }

        /// <summary>
        /// Order matters here. First the layout, then the capture form, the message filter, the
        /// Initialise action and the loop thread, and last the scenario. If building the scenario
        /// throws, an error is written and the application exits.
        /// </summary>
        private void InterviewHost_Load(object sender, EventArgs e)
        {
            Text = "";
            IndexText = "";
            TimerText = "";

            // Docking makes the overlapping panels fill the same area. Which one is seen is then
            // decided by z-order and Show/Hide calls.
            pMain.Dock = DockStyle.Fill;
            pBlackDisplay.Dock = DockStyle.Fill;
            pSnapIn.Dock = DockStyle.Fill;
            player.Dock = DockStyle.Fill;
            pFullScreenSnapIn.Location = new Point(0, 0);
            pFullScreenSnapIn.Dock = DockStyle.Fill;

            //Create capture form
            Rectangle screenRectangle = pBlackDisplay.RectangleToScreen(pBlackDisplay.Bounds);
            // Centres a 640x480 capture rectangle within the screen rectangle computed from
            // pBlackDisplay. For example, a 1024x768 area at (0,0) gives left (1024-640)/2=192 and
            // top (768-480)/2=144.
            captureForm = CaptureForm.CreateCaptureForm(
                new Rectangle(
                    screenRectangle.Left + (screenRectangle.Width - 640) / 2, 
                    screenRectangle.Top + (screenRectangle.Height - 480)/2, 
                    640, 
                    480));

                
            // Starts with the black cover over pMain and the full-screen snap-in panel behind the
            // other controls.
            pFullScreenSnapIn.SendToBack();
            pBlackDisplay.BringToFront();

            // The filter is registered for the whole application but only logs while
            // WaitForPlayState has Enabled set.
            Application.AddMessageFilter(messageFilter);

            //Enque an init action so that DisplayMainLoop
            //will advance at State to Stopped              
            EnqueueAction(DisplayActionEnum.Initialise);
            
            //start display main loop thread
            ApplicationHelper.DisplayMainLoopThread = new Thread(DisplayMainLoop);
            // As a background thread it does not keep the process alive on its own.
            ApplicationHelper.DisplayMainLoopThread.IsBackground = true;
            ApplicationHelper.DisplayMainLoopThread.Start();
                        
            try
            {   
                // The scenario gets interviewControl and this host. When it raises Finished, the
                // host is closed.
                scenario = Scenario.CreateScenario(scenarioFile, interviewControl, this);
                scenario.Finished += new EventHandler(scenario_Finished);
            }
            catch(Exception ex)
            {
                ErrorReport.WriteError("Nem sikerült az alapértelmezett szkenárió elindítása", ex);
                ApplicationHelper.Exit();
            }           
        }

        private void scenario_Finished(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Blocks the caller until the loop thread reaches Stopped, pumping the caller's messages
        /// and sleeping 250 ms between checks. There is no timeout.
        /// </summary>
        public void WaitForStoppedState()
        {
            while (State != DisplayState.Stopped)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(250);
            }
        }

        private Scenario scenario;

        /// <summary>
        /// Aborts the loop thread. DisplayMainLoop catches ThreadAbortException, so the thread
        /// simply ends, and any queued actions stay in the queue.
        /// </summary>
        public void Stop()
        {
            ApplicationHelper.DisplayMainLoopThread.Abort();
        }

        #endregion

        #region DisplayMainLoop

        /// <summary>
        /// Created in Load. The recording transitions and EncodingState use it.
        /// </summary>
        private CaptureForm captureForm;

        /// <summary>
        /// Runs on the loop thread until it is aborted. With an empty queue it sleeps 100 ms and
        /// pumps messages. Otherwise it peeks at the head and dispatches on action type and current
        /// State, and the handler's return value becomes the new State.
        /// </summary>
        public void DisplayMainLoop()
        {
            try
            {
                while (true)
                {
                    // Count is read without the lock. An action enqueued at that moment is simply
                    // picked up on the next pass.
                    if (actions.Count == 0)
                    {
                        Thread.Sleep(100);
                        Application.DoEvents();
                    }
                    else
                    {
                        DisplayActionEnum head;
                        lock (actions) { head = actions.Peek().Action; }
                        // While playback is paused, only a Resume may run, so any other head is
                        // moved to the back. For example, [Stop, Resume] becomes [Resume, Stop];
                        // Resume then runs, and Stop follows in Playing.
                        if(State == DisplayState.PlayingPaused && head != DisplayActionEnum.Resume)
                        {
                            StatusMonitor.Rotate();
                            StatusMonitor.WriteLine("Rotating actions");
                            lock (actions) { actions.Enqueue(actions.Dequeue()); }
                            // Keeps a paused queue that holds no Resume from spinning at full
                            // speed.
                            Thread.Sleep(100);
                        }
                        else
                        {
                            DisplayAction action = null;
                            lock (actions)
                            {
                                action = actions.Dequeue();
                                // Pairs with the StatusMonitor.Enqueue call in EnqueueAction.
                                StatusMonitor.Dequeue();
                            }
                            using (new DebugBlock(action + "(" + State + ")"))
                            {
                                switch (action.Action)
                                {
                                    // Play is accepted only from Stopped. Play itself returns
                                    // Playing, or Stopped if the clip is skipped or stops at once.
                                    case DisplayActionEnum.Play:
                                        if (State == DisplayState.Stopped)
                                            State = this.Play(action.Parameter);
                                        else
                                            InvalidTransition(action.Action);
                                        break;
                                    case DisplayActionEnum.Record:
                                        if (State == DisplayState.Stopped)
                                            State = this.Record(action.Parameter);
                                        else
                                            InvalidTransition(action.Action);
                                        break;
                                    case DisplayActionEnum.Stop:
                                        // A Stop while already Stopped is ignored: continue goes
                                        // straight to the next pass. A Stop during a snap-in or
                                        // any paused state goes to InvalidTransition.
                                        if (State == DisplayState.Stopped)
                                            continue;
                                        else if (State == DisplayState.Recording)
                                            State = StopRecording();
                                        else if (State == DisplayState.Playing)
                                            State = StopPlaying();
                                        else
                                            InvalidTransition(action.Action);
                                        break;

                                    case DisplayActionEnum.Pause:
                                        // Pause from Stopped pauses the queue itself. It runs
                                        // under lock(actions) so that no EnqueueAction can slip
                                        // between moving the queue and setting ProcessingPaused.
                                        if (State == DisplayState.Stopped)
                                            lock (actions) { State = PauseProcessing(); }
                                        else if (State == DisplayState.Recording)
                                            State = PauseRecording();
                                        else if (State == DisplayState.Playing)
                                            State = PausePlaying();
                                        else
                                            InvalidTransition(action.Action);
                                        break;
                                    // Unlike Stop, Abort discards a recording through
                                    // AbortRecording and can close a shown snap-in.
                                    case DisplayActionEnum.Abort:
                                        if (State == DisplayState.Stopped)
                                            continue;
                                        else if (State == DisplayState.Recording)
                                            State = AbortRecording();
                                        else if (State == DisplayState.Playing)
                                            State = StopPlaying();
                                        else if (State == DisplayState.SnapIn)
                                            State = StopSnapIn();
                                        else
                                            InvalidTransition(action.Action);
                                        break;
                                    case DisplayActionEnum.Resume:
                                        // Resume from ProcessingPaused puts the held actions back
                                        // into actions under the same lock, then returns Stopped.
                                        if (State == DisplayState.ProcessingPaused)
                                            lock (actions) { State = ResumeProcessing(); }
                                        else if (State == DisplayState.RecordingPaused)
                                            State = ResumeRecording();
                                        else if (State == DisplayState.PlayingPaused)
                                            State = ResumePlaying();
                                        else
                                            InvalidTransition(action.Action);
                                        break;
                                    // Blink is accepted in every state and leaves State unchanged.
                                    case DisplayActionEnum.Blink:
                                        Blink();
                                        break;
                                    case DisplayActionEnum.Initialise:
                                        if (State == DisplayState.Started)
                                            State = DisplayState.Stopped;
                                        else
                                            InvalidTransition(action.Action);
                                        break;
                                    // Enqueued by player_PlayStateChange. It sets Stopped whatever
                                    // the current State is, then raises PlaybackFinished.
                                    case DisplayActionEnum.MediaEnded:
                                        State = DisplayState.Stopped;
                                        OnPlaybackFinished();
                                        break;

                                    case DisplayActionEnum.SnapIn:
                                        // A new snap-in may replace a shown one. In any other
                                        // state it is an invalid transition.
                                        if (State == DisplayState.Stopped)
                                            State = ShowSnapIn(action.SnapIn);
                                        else if (State == DisplayState.SnapIn)
                                        {
                                            // The shown snap-in is deactivated and removed first.
                                            StopSnapIn();
                                            State = ShowSnapIn(action.SnapIn);
                                        }
                                        else
                                            InvalidTransition(action.Action);
                                        break;
                                    default:
                                        InvalidTransition(action.Action);
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
        }

        #endregion

        #region Enqueue interface

        public void EnqueueAction(DisplayActionEnum action)
        {
            EnqueueAction(new DisplayAction(action));
        }

        public void EnqueueAction(DisplayActionEnum action, string parameter)
        {
            EnqueueAction(new DisplayAction(action, parameter));
        }

        public void EnqueueAction(DisplayActionEnum action, SnapInBase snapIn)
        {
            EnqueueAction(new DisplayAction(action, snapIn));
        }

        /// <summary>
        /// Logs the action. Then, while processing is paused, it diverts anything but Resume or
        /// Blink into pauseActions so that it runs after the Resume. The State check happens inside
        /// the same lock that PauseProcessing and ResumeProcessing run under.
        /// </summary>
        public void EnqueueAction(DisplayAction action)
        {
            lock (actions)
            {
                StatusMonitor.Enqueue(action.Action);
                if (State == DisplayState.ProcessingPaused && action.Action != DisplayActionEnum.Resume && action.Action != DisplayActionEnum.Blink)
                {
                    pauseActions.Enqueue(action);
                    return;
                }
                actions.Enqueue(action);
            }
        }
        #endregion 

        #region StateMachine

        /// <summary>
        /// Writes the state, the action and the current stack trace as an error, then exits the
        /// application.
        /// </summary>
        private void InvalidTransition(DisplayActionEnum action)
        {
            ErrorReport.WriteError("Invalid transition state:" + State + " action:" + action + "\r\n\r\n" + Environment.StackTrace);
            ApplicationHelper.Exit();
        }

        /// <summary>
        /// Polls every 50 ms until player.playState equals one of the given states, with no
        /// timeout. Between polls it pumps messages with the filter enabled, so player events keep
        /// arriving and each dispatched message is logged. Its callers have already moved to the UI
        /// thread.
        /// </summary>
        private void WaitForPlayState(params WMPPlayState[] states)
        {
            if (states == null || states.Length == 0)
            {
                // An empty list could never match, so it is rejected up front.
                throw new System.NullReferenceException("WaitForPlayState called with null or empty params");
            }
            string[] statesString = Array.ConvertAll(states, state => state.ToString());
            using (new DebugBlock("WaitForPlayState (" + string.Join(",", statesString) + ")"))
            {
                while (true)
                {
                    StatusMonitor.WriteLine("waiting for player state");
                    for (int i = 0; i < states.Length; i++)
                    {
                        if (states[i] == player.playState)
                        {
                            return;
                        }
                    }
                    StatusMonitor.WriteLine("Sleep 50");
                    Thread.Sleep(50);
                    StatusMonitor.WriteLine("Display form:" + Handle.ToString());
                    // The filter is enabled only around this DoEvents, so only messages dispatched
                    // during a player wait are logged.
                    messageFilter.Enabled = true;                    
                    StatusMonitor.WriteLine("Do events");
                    Application.DoEvents();
                    messageFilter.Enabled = false;
                }
            }
        }

        /// <summary>
        /// While Enabled, logs each message except those for the StatusMonitor window.
        /// PreFilterMessage always returns false, so every message is still dispatched normally.
        /// </summary>
        public class MessageFilter : System.Windows.Forms.IMessageFilter
        {
            public bool Enabled = false;

            public bool PreFilterMessage(ref Message m)
            {
                if (Enabled && m.HWnd != StatusMonitor.HWnd)
                {
                    StatusMonitor.WriteLine(FindControl(m.HWnd) + " - " + m.ToString());
                }
                return false;
            }

            /// <summary>
            /// Caches one label per window handle. Later messages for the same handle reuse it,
            /// including "n/a" for handles that matched no control.
            /// </summary>
            private Dictionary<IntPtr, string> controlCache = new Dictionary<IntPtr, string>();

            /// <summary>
            /// Resolves a handle in order: Control.FromHandle, then a search through every open
            /// form's control tree, then Control.FromChildHandle, which is labelled "Child of" its
            /// owner's name.
            /// </summary>
            private string FindControl(IntPtr handle)
            {               
                if (!controlCache.ContainsKey(handle))
                {
                    Control result = null;
                    result = Control.FromHandle(handle);
                    if (result == null)
                    {                       
                        foreach (Form form in Application.OpenForms)
                        {
                            result = FindControl(form, handle);
                            if (result != null)
                            {
                                break;
                            }
                        }
                    }
                    if (result == null)
                    {
                        result = Control.FromChildHandle(handle);
                        if (result == null)
                        {
                            controlCache.Add(handle, "n/a");
                        }
                        else
                        {
                            controlCache.Add(handle, "Child of " + result.Name);
                        }
                    }
                    else
                    {
                        controlCache.Add(handle, result.Name);
                    }
                }
                return controlCache[handle];
            }

            /// <summary>
            /// A depth-first search that returns the first control in the tree whose Handle equals
            /// the given one.
            /// </summary>
            private Control FindControl(Control parent, IntPtr handle)
            {
                if (parent.Handle == handle)
                {
                    return parent;
                }
                if (parent.Controls == null)
                {
                    return null;
                }
                foreach (Control child in parent.Controls)
                {
                    Control result = FindControl(child, handle);
                    if (result != null)
                    {
                        return result;
                    }
                }
                return null;
            }
        }

        MessageFilter messageFilter = new MessageFilter();

        /// <summary>
        /// Delegates for Invoke that let the state handlers rerun themselves on the UI thread and
        /// still return the next State to the loop thread.
        /// </summary>
        private delegate DisplayState ControlMethod();
        private delegate DisplayState ControlMethodWithFileName(string fileName);
        private delegate DisplayState ControlMethodWithSnapIn(SnapInBase snapIn);

        #endregion

        #region UI text properties

        /// <summary>
        /// Sets the centre label of the bottom bar. Calls from other threads re-enter through
        /// Invoke. On the UI thread, DoEvents lets the new text paint at once.
        /// </summary>
        public string Text
        {
            get
            {
                return lText.Text;
            }
            set
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                            { Text = value; }
                        ));
                    return;
                }
                this.lText.Text = value;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Sets the timer label. An empty string also stops any blink and restores the left panel's
        /// normal colour.
        /// </summary>
        public string TimerText
        {
            get
            {
                return lTimer.Text;
            }
            set
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    { TimerText = value; }
                    ));
                    return;
                }
                if (value == "")
                {
                    timer.Enabled = false;
                    pLeftBottom.BackColor = Constants.ColorDisplayPanel2;
                }
                lTimer.Text = value;
            }
        }

        /// <summary>
        /// Sets the right label of the bottom bar, marshalled to the UI thread like the other text
        /// properties.
        /// </summary>
        public string IndexText
        {
            get
            {
                return lIndexText.Text;
            }
            set
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    { IndexText = value; }
                    ));
                    return;
                }
                lIndexText.Text = value;
            }
        }

        #endregion       

        #region On Display

        /// <summary>
        /// A full-screen snap-in goes into pFullScreenSnapIn over the whole host and hides the
        /// bottom bar. Any other snap-in goes into pSnapIn within pMain, with the black cover
        /// removed. Activate runs only after the snap-in is added and shown. Either way the result
        /// is SnapIn.
        /// </summary>
        private DisplayState ShowSnapIn(SnapInBase snapIn)
        {
            if (InvokeRequired)
            {
                return (DisplayState)Invoke(new ControlMethodWithSnapIn(ShowSnapIn), snapIn);
            }
            
            if (snapIn.IsFullScreen)
            {                
                pFullScreenSnapIn.Controls.Add(snapIn);
                snapIn.Dock = DockStyle.Fill;
                pFullScreenSnapIn.BringToFront();                
                pFullScreenSnapIn.Show();
                tableLayoutPanel1.Hide();
                snapIn.Activate();
            }
            else
            {
                pSnapIn.Controls.Add(snapIn);
                snapIn.Dock = DockStyle.Fill;                
                pSnapIn.Show();
                ShowDisplay();
                snapIn.Activate();
            }            
            return DisplayState.SnapIn;
        }

        /// <summary>
        /// Hides both snap-in panels, puts the black cover back and shows the bottom bar again.
        /// Then it deactivates the control at index 0 of each panel before clearing the panel. It
        /// returns Stopped.
        /// </summary>
        private DisplayState StopSnapIn()
        {
            if (this.InvokeRequired)
            {
                return (DisplayState)this.Invoke(new ControlMethod(this.StopSnapIn));
            }
            
            pFullScreenSnapIn.Hide();

            HideDisplay();
            pSnapIn.Hide();
            tableLayoutPanel1.Show();

            if (pFullScreenSnapIn.Controls.Count > 0)
            {
                ((SnapInBase)pFullScreenSnapIn.Controls[0]).DeActivate();
                pFullScreenSnapIn.Controls.Clear();
            }

            if (pSnapIn.Controls.Count > 0)
            {
                ((SnapInBase)pSnapIn.Controls[0]).DeActivate();
                pSnapIn.Controls.Clear();
            }

            pFullScreenSnapIn.Controls.Clear();
                        

            return DisplayState.Stopped;
        }

        /// <summary>
        /// Raised with a null sender, from the loop thread on MediaEnded and from the UI thread
        /// when Play skips a clip.
        /// </summary>
        public event EventHandler PlaybackFinished;
        /// <summary>
        /// Runs on the UI thread. A remote URL is downloaded first and replaced by the returned
        /// path. A missing file writes an error and exits. Otherwise it starts the player, removes
        /// the black cover and waits until the player is playing or stopped, returning Playing or
        /// Stopped to match.
        /// </summary>
        private DisplayState Play(string filename)
        {
            if (this.InvokeRequired)
            {
                return (DisplayState)this.Invoke(new ControlMethodWithFileName(this.Play), filename);
            }
            #region empty videos
            // Any name containing "empty" is skipped. For example, "intro_empty.wmv" matches, but
            // "Empty.wmv" does not, since Contains is case-sensitive.
            if (filename.Contains("empty"))
            {
                OnPlaybackFinished();
                return DisplayState.Stopped;
            }
            #endregion

            #region check if url
            if (FileHelper.IsRemoteUrl(filename))
            {
                filename = Downloader.Download(filename);
            }
            #endregion

            #region video file exists?
            if (!FileHelper.Exists(filename))
            {
                ErrorReport.WriteError("Nem találom a lejátszandó videót." + filename);
                ApplicationHelper.Exit();
            }
            #endregion

            player.URL = "";
            StatusMonitor.WriteLine("Url reseted");
            player.URL = filename;

            player.Ctlcontrols.play();

            player.Show();
            ShowDisplay();

            // Stopped also ends the wait, so a clip that never reaches playing returns Stopped
            // instead of hanging.
            WaitForPlayState(WMPLib.WMPPlayState.wmppsPlaying, WMPLib.WMPPlayState.wmppsStopped);
            if (player.playState == WMPLib.WMPPlayState.wmppsStopped)
            {
                return DisplayState.Stopped;
            }
            if (player.playState == WMPLib.WMPPlayState.wmppsPlaying)
            {
                return DisplayState.Playing;
            }
            throw new Exception("Unexpected player state after play: " + player.playState);
        }

        /// <summary>
        /// Runs on the loop thread without Invoke. The capture itself is left to captureForm.
        /// </summary>
        private DisplayState Record(string filename)
        {
            captureForm.Record(filename);
            return DisplayState.Recording;
            
        }

        private DisplayState StopRecording()
        {
            captureForm.StopRecording();
            return DisplayState.Stopped;
        }

        private DisplayState AbortRecording()
        {
            captureForm.AbortRecording();
            return DisplayState.Stopped;
        }


        /// <summary>
        /// Covers the display, closes and hides the player, then waits for wmppsReady before
        /// reporting Stopped. The first log line comes before the Invoke check, so it appears once
        /// per thread.
        /// </summary>
        private DisplayState StopPlaying()
        {
            StatusMonitor.WriteLine("Stop playing executed");
            if (this.InvokeRequired)
            {
                return (DisplayState)this.Invoke(new ControlMethod(this.StopPlaying));
            }
            StatusMonitor.WriteLine("Stop playing invoked");
            HideDisplay();

            StatusMonitor.WriteLine("Display hidden");

            player.close();

            StatusMonitor.WriteLine("player.Stop command issued");

            player.Hide();

            StatusMonitor.WriteLine("player hidden");

            WaitForPlayState(WMPLib.WMPPlayState.wmppsReady);
            return DisplayState.Stopped;
        }

        /// <summary>
        /// Moves all queued actions, in order, behind whatever pauseActions already holds. For
        /// example, actions [Play a, Blink] and pauseActions [] end up as actions [] and
        /// pauseActions [Play a, Blink]. The loop calls it inside lock(actions).
        /// </summary>
        private DisplayState PauseProcessing()
        {            
            while (actions.Count > 0)
            {
                pauseActions.Enqueue(actions.Dequeue());
            }
            return DisplayState.ProcessingPaused;
        }

        /// <summary>
        /// Pauses only a player that is actually playing. The result can be PlayingPaused, Stopped
        /// if the clip ended first, or Playing. In any other player state it logs and keeps the
        /// current State.
        /// </summary>
        private DisplayState PausePlaying()
        {
            if (this.InvokeRequired)
            {
                return (DisplayState)this.Invoke(new ControlMethod(this.PausePlaying));
            }
            if (player.playState == WMPLib.WMPPlayState.wmppsPlaying)
            {
                player.Ctlcontrols.pause();
                WaitForPlayState(WMPLib.WMPPlayState.wmppsPaused, WMPLib.WMPPlayState.wmppsStopped);
                if (player.playState == WMPLib.WMPPlayState.wmppsPaused)
                {
                    return DisplayState.PlayingPaused;
                }
                // The clip may end before the pause takes effect.
                if (player.playState == WMPLib.WMPPlayState.wmppsStopped)
                {
                    return DisplayState.Stopped;
                }
                if (player.playState == WMPLib.WMPPlayState.wmppsPlaying)
                {
                    return DisplayState.Playing;
                }
                throw new Exception("Unexpected player state after pause: " + player.playState);
            }
            else
            {
                StatusMonitor.WriteLine("Could not pause player in state: " + player.playState);
                return this.State;
            }
        }


        private DisplayState PauseRecording()
        {
            captureForm.PauseRecording();
            return DisplayState.RecordingPaused;   
        }

        /// <summary>
        /// Returns Stopped because the loop pauses processing only from Stopped.
        /// </summary>
        private DisplayState ResumeProcessing()
        {
            while (pauseActions.Count > 0)
            {
                actions.Enqueue(pauseActions.Dequeue());
            }
            return DisplayState.Stopped;
        }

        /// <summary>
        /// Mirrors Play's wait. A clip that stops instead of resuming returns Stopped.
        /// </summary>
        private DisplayState ResumePlaying()
        {
            if (this.InvokeRequired)
            {
                return (DisplayState)this.Invoke(new ControlMethod(this.ResumePlaying));
            }
            player.Ctlcontrols.play();
            WaitForPlayState(WMPLib.WMPPlayState.wmppsPlaying, WMPLib.WMPPlayState.wmppsStopped);
            if (player.playState == WMPLib.WMPPlayState.wmppsStopped)
            {
                return DisplayState.Stopped;
            }
            if (player.playState == WMPLib.WMPPlayState.wmppsPlaying)
            {
                return DisplayState.Playing;
            }
            throw new Exception("Unexpected player state after resume: " + player.playState);
        }

        private DisplayState ResumeRecording()
        {
            captureForm.ResumeRecording();
            return DisplayState.Recording;
        }

        /// <summary>
        /// A Blink that arrives while a blink is already running is ignored.
        /// </summary>
        private void Blink()
        {
            // The timer runs on the UI thread, where its ticks change the panel's colour.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(Blink));
                return;
            }
            if (timer.Enabled) return;
            // 40 ticks at the 300 ms interval set in InitializeComponent give 12 seconds of
            // blinking, 20 on/off cycles.
            blinkCounter = 40;
            timer.Enabled = true;
        }

        int blinkCounter = 0;

        /// <summary>
        /// Decrements first. The first tick sees 39 (odd, warning colour), and the last sees 0
        /// (even, normal colour), so the panel ends in its normal colour when the timer stops.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            blinkCounter--;
            if(blinkCounter %2 == 1)
                pLeftBottom.BackColor = Constants.ColorDisplayWarning;
            else
                pLeftBottom.BackColor = Constants.ColorDisplayPanel2;

            if (blinkCounter <= 0)
            {
                timer.Enabled = false;
            }
        }

        /// <summary>
        /// Uncovers pMain's content by sending the black panel back and hiding it.
        /// </summary>
        public void ShowDisplay()
        {
            ShowDisplaySync();
        }

        /// <summary>
        /// Covers pMain with the black panel. DoEvents lets the cover paint before the caller goes
        /// on.
        /// </summary>
        public void HideDisplay()
        {
            HideDisplaySync();
            Application.DoEvents();
        }

        public void HideDisplaySync()
        {
            pBlackDisplay.BringToFront();
            pBlackDisplay.Show();
        }

        public void ShowDisplaySync()
        {            
            pBlackDisplay.SendToBack();
            pBlackDisplay.Hide();
        }

        /// <summary>
        /// On media end, hides and closes the player and covers the display here on the UI thread.
        /// It then hands the change to the loop as a MediaEnded action instead of setting State
        /// directly.
        /// </summary>
        private void player_PlayStateChange(object sender, AxWMPLib._WMPOCXEvents_PlayStateChangeEvent e)
        {
            if (player.playState == WMPPlayState.wmppsMediaEnded)
            {                
                player.Hide();
                player.close();
                HideDisplay();
                EnqueueAction(DisplayActionEnum.MediaEnded);
            }
        }

        private void OnPlaybackFinished()
        {
            if (this.PlaybackFinished != null)
                PlaybackFinished(null, EventArgs.Empty);
        }
        #endregion

        #region ICloseable Members

        /// <summary>
        /// Only raises Closed with this host as sender. The scenario's Finished event calls it too.
        /// </summary>
        public void Close()
        {       
            if (Closed != null)
            {
                Closed(this, EventArgs.Empty);
            }            
        }
     
        public event EventHandler Closed;

        #endregion

        private void player_Enter(object sender, EventArgs e)
        {
            
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Drives Blink. Its 300 ms interval and Tick handler are set in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.Panel pCenterBottom;
        private System.Windows.Forms.Label lText;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private BravaTro.Client.InterviewControl interviewControl;
        private System.Windows.Forms.Panel pRightBottom;
        private System.Windows.Forms.Label lIndexText;
        private System.Windows.Forms.Panel pLeftBottom;
        private System.Windows.Forms.Label lTimer;
        private System.Windows.Forms.Panel pMain;
        private System.Windows.Forms.Panel pSnapIn;
        /// <summary>
        /// Black cover over pMain. When it is in front, the player and inline snap-ins are hidden.
        /// </summary>
        private System.Windows.Forms.Panel pBlackDisplay;
        private AxWMPLib.AxWindowsMediaPlayer player;
        /// <summary>
        /// Fills the whole host, above the bottom bar, for full-screen snap-ins.
        /// </summary>
        private System.Windows.Forms.Panel pFullScreenSnapIn;
        private System.Windows.Forms.Panel panel1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. There is a bottom bar of timer, text and index cells with fixed
        /// 89-pixel side columns, and pMain holds the snap-in panel, the player and the black
        /// cover. A one-pixel black divider and interviewControl are docked to the right, and the
        /// full-screen snap-in panel is added first so it sits on top.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InterviewHost));
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.pCenterBottom = new System.Windows.Forms.Panel();
            this.lText = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pRightBottom = new System.Windows.Forms.Panel();
            this.lIndexText = new System.Windows.Forms.Label();
            this.pLeftBottom = new System.Windows.Forms.Panel();
            this.lTimer = new System.Windows.Forms.Label();
            this.player = new AxWMPLib.AxWindowsMediaPlayer();
            this.pBlackDisplay = new System.Windows.Forms.Panel();
            this.pSnapIn = new System.Windows.Forms.Panel();
            this.pMain = new System.Windows.Forms.Panel();
            this.pFullScreenSnapIn = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.interviewControl = new BravaTro.Client.InterviewControl();
            this.pCenterBottom.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.pRightBottom.SuspendLayout();
            this.pLeftBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.player)).BeginInit();
            this.pMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer
            // 
            this.timer.Interval = 300;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // pCenterBottom
            // 
            this.pCenterBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.pCenterBottom.Controls.Add(this.lText);
            this.pCenterBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pCenterBottom.Location = new System.Drawing.Point(89, 1);
            this.pCenterBottom.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.pCenterBottom.Name = "pCenterBottom";
            this.pCenterBottom.Size = new System.Drawing.Size(755, 96);
            this.pCenterBottom.TabIndex = 10;
            // 
            // lText
            // 
            this.lText.BackColor = System.Drawing.Color.Transparent;
            this.lText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lText.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lText.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(62)))), ((int)(((byte)(35)))));
            this.lText.Location = new System.Drawing.Point(0, 0);
            this.lText.Margin = new System.Windows.Forms.Padding(0);
            this.lText.Name = "lText";
            this.lText.Size = new System.Drawing.Size(755, 96);
            this.lText.TabIndex = 4;
            this.lText.Text = "...";
            this.lText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Black;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 89F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 89F));
            this.tableLayoutPanel1.Controls.Add(this.pRightBottom, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.pCenterBottom, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.pLeftBottom, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 641);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(933, 97);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // pRightBottom
            // 
            this.pRightBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(198)))), ((int)(((byte)(161)))));
            this.pRightBottom.Controls.Add(this.lIndexText);
            this.pRightBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pRightBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.pRightBottom.Location = new System.Drawing.Point(845, 1);
            this.pRightBottom.Margin = new System.Windows.Forms.Padding(1, 1, 1, 0);
            this.pRightBottom.Name = "pRightBottom";
            this.pRightBottom.Size = new System.Drawing.Size(87, 96);
            this.pRightBottom.TabIndex = 11;
            // 
            // lIndexText
            // 
            this.lIndexText.BackColor = System.Drawing.Color.Transparent;
            this.lIndexText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lIndexText.Font = new System.Drawing.Font("Arial Narrow", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lIndexText.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(62)))), ((int)(((byte)(35)))));
            this.lIndexText.Location = new System.Drawing.Point(0, 0);
            this.lIndexText.Margin = new System.Windows.Forms.Padding(0);
            this.lIndexText.Name = "lIndexText";
            this.lIndexText.Size = new System.Drawing.Size(87, 96);
            this.lIndexText.TabIndex = 4;
            this.lIndexText.Text = "80/80";
            this.lIndexText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pLeftBottom
            // 
            this.pLeftBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(198)))), ((int)(((byte)(161)))));
            this.pLeftBottom.Controls.Add(this.lTimer);
            this.pLeftBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pLeftBottom.Location = new System.Drawing.Point(0, 1);
            this.pLeftBottom.Margin = new System.Windows.Forms.Padding(0, 1, 1, 0);
            this.pLeftBottom.Name = "pLeftBottom";
            this.pLeftBottom.Size = new System.Drawing.Size(88, 96);
            this.pLeftBottom.TabIndex = 9;
            // 
            // lTimer
            // 
            this.lTimer.BackColor = System.Drawing.Color.Transparent;
            this.lTimer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lTimer.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lTimer.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(62)))), ((int)(((byte)(35)))));
            this.lTimer.Location = new System.Drawing.Point(0, 0);
            this.lTimer.Margin = new System.Windows.Forms.Padding(0);
            this.lTimer.Name = "lTimer";
            this.lTimer.Size = new System.Drawing.Size(88, 96);
            this.lTimer.TabIndex = 5;
            this.lTimer.Text = "0:00";
            this.lTimer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // player
            // 
            this.player.Enabled = true;
            this.player.Location = new System.Drawing.Point(352, 12);
            this.player.Margin = new System.Windows.Forms.Padding(4);
            this.player.Name = "player";
            this.player.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("player.OcxState")));
            this.player.Size = new System.Drawing.Size(82, 81);
            this.player.TabIndex = 0;
            this.player.Visible = false;
            this.player.PlayStateChange += new AxWMPLib._WMPOCXEvents_PlayStateChangeEventHandler(this.player_PlayStateChange);
            this.player.Enter += new System.EventHandler(this.player_Enter);
            // 
            // pBlackDisplay
            // 
            this.pBlackDisplay.BackColor = System.Drawing.Color.Black;
            this.pBlackDisplay.Location = new System.Drawing.Point(332, 15);
            this.pBlackDisplay.Margin = new System.Windows.Forms.Padding(4);
            this.pBlackDisplay.Name = "pBlackDisplay";
            this.pBlackDisplay.Size = new System.Drawing.Size(125, 100);
            this.pBlackDisplay.TabIndex = 0;
            // 
            // pSnapIn
            // 
            this.pSnapIn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(234)))), ((int)(((byte)(221)))));
            this.pSnapIn.Location = new System.Drawing.Point(24, 15);
            this.pSnapIn.Margin = new System.Windows.Forms.Padding(4);
            this.pSnapIn.Name = "pSnapIn";
            this.pSnapIn.Size = new System.Drawing.Size(143, 100);
            this.pSnapIn.TabIndex = 0;
            this.pSnapIn.Visible = false;
            // 
            // pMain
            // 
            this.pMain.BackColor = System.Drawing.Color.BlanchedAlmond;
            this.pMain.Controls.Add(this.pSnapIn);
            this.pMain.Controls.Add(this.player);
            this.pMain.Controls.Add(this.pBlackDisplay);
            this.pMain.Location = new System.Drawing.Point(91, 235);
            this.pMain.Margin = new System.Windows.Forms.Padding(1);
            this.pMain.Name = "pMain";
            this.pMain.Size = new System.Drawing.Size(612, 140);
            this.pMain.TabIndex = 7;
            // 
            // pFullScreenSnapIn
            // 
            this.pFullScreenSnapIn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(234)))), ((int)(((byte)(221)))));
            this.pFullScreenSnapIn.Location = new System.Drawing.Point(152, 37);
            this.pFullScreenSnapIn.Margin = new System.Windows.Forms.Padding(4);
            this.pFullScreenSnapIn.Name = "pFullScreenSnapIn";
            this.pFullScreenSnapIn.Size = new System.Drawing.Size(143, 100);
            this.pFullScreenSnapIn.TabIndex = 14;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(932, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1, 641);
            this.panel1.TabIndex = 15;
            // 
            // interviewControl
            // 
            this.interviewControl.Dock = System.Windows.Forms.DockStyle.Right;
            this.interviewControl.Location = new System.Drawing.Point(933, 0);
            this.interviewControl.Margin = new System.Windows.Forms.Padding(5);
            this.interviewControl.Name = "interviewControl";
            this.interviewControl.Size = new System.Drawing.Size(400, 738);
            this.interviewControl.TabIndex = 13;
            // 
            // InterviewHost
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.pFullScreenSnapIn);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pMain);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.interviewControl);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "InterviewHost";
            this.Size = new System.Drawing.Size(1333, 738);
            this.Load += new System.EventHandler(this.InterviewHost_Load);
            this.pCenterBottom.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.pRightBottom.ResumeLayout(false);
            this.pLeftBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.player)).EndInit();
            this.pMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
