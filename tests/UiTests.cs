/*
 * Exercises the configuration wizard, image buttons, animation and notification dialog in-process,
 * each test body running on an STA thread through Sta.Run. The helpers walk the control tree, find
 * the page in front and fire a named button's protected OnClick by reflection, so no real input is
 * needed. Wizard hosts a ConfigurationWizard in a shown form and hands the body a counter of its
 * Closed events. Device tests set the STANDIN_* variables and call EncoderHelper.Refresh before
 * building a wizard, then reset both in finally. Settings.Default is saved before a run and
 * reloaded after it, so assertions see what the wizard persisted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BravaTro.Common;
using BravaTro.Common.Properties;
using BravaTro.RemoteClient;
using BravaTro.RemoteClient.Wizard;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The configuration wizard's page flow and saved devices, the image buttons and the
    /// notification dialog.
    /// </summary>
    public class UiTests
    {
        /// <summary>
        /// Yields every descendant depth-first, each control before its own children; c itself is
        /// not yielded.
        /// </summary>
        static IEnumerable<Control> All(Control c)
        {
            foreach (Control x in c.Controls)
            {
                yield return x;
                foreach (Control y in All(x)) yield return y;
            }
        }

        /// <summary>The page shown: the active one is brought to the front.</summary>
        static WizardPage Page(ConfigurationWizard w) { return All(w).OfType<WizardPage>().First(); }

        /// <summary>
        /// Only the page shown is searched, so a button with the same name on a hidden page is
        /// never hit. Visible is asserted first because invoking OnClick would fire even on a
        /// hidden button.
        /// </summary>
        static void Press(ConfigurationWizard w, string button)
        {
            Control b = All(Page(w)).First(c => c.Name == button);
            Assert.True(b.Visible, button);
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(b, new object[] { EventArgs.Empty });
        }

        /// <summary>Runs the body with a shown wizard; counts its Closed events.</summary>
        static void Wizard(Action<ConfigurationWizard, Func<int>> body)
        {
            // The wizard is a control, not a form, so it needs a shown host form to get its
            // handles; disposing the host ends the wizard once the body returns.
            using (var form = new Form())
            {
                var w = new ConfigurationWizard();
                int closed = 0;
                w.Closed += (s, e) => closed++;
                form.Controls.Add(w);
                form.Show();
                body(w, () => closed);
            }
        }

        [Fact]
        public void WizardStepsAndFinishSaves() => Sta.Run(() =>
        {
            // Saving false first means the final Reload can only read true if Finish wrote it to
            // the store.
            Settings.Default.IsConfigured = false;
            Settings.Default.Save();
            Wizard((w, closed) =>
            {
                Assert.Equal(0, w.ActivePage);
                // Next, Next, Prev from page 0 ends on page 1, so both directions are checked.
                Press(w, "bNext"); Press(w, "bNext"); Press(w, "bPrev");
                Assert.Equal(1, w.ActivePage);
                string sound = Path.Combine(Path.GetTempPath(), "ui-tests-sound.wav");
                File.Delete(sound);
                Environment.SetEnvironmentVariable("STANDIN_SOUND_OUT", sound);
                Press(w, "bTest");
                var wav = new MemoryStream();
                ResourceHelper.GetStream(SpeakerSetupPage.SoundResource).CopyTo(wav);
                // The sound is compared only once the file has the resource's full length, since
                // the file may still be growing after the click returns.
                Assert.True(Sta.WaitFor(() => File.Exists(sound) && new FileInfo(sound).Length == wav.Length, 5000));
                Assert.Equal(wav.ToArray(), File.ReadAllBytes(sound));
                Environment.SetEnvironmentVariable("STANDIN_SOUND_OUT", null);
                // The four step labels sit in the step table; with page 1 active, only the second
                // takes the selected colour, as does only the second arrow.
                var labels = All(w).OfType<Label>().Where(l => l.Parent is TableLayoutPanel).ToList();
                Assert.Equal(new[] { "ÜDVÖZÖLJÜK", "HANGSZÓRÓ", "MIKROFON", "KAMERA" }, labels.Select(l => l.Text));
                Assert.Equal(new[] { Constants.ColorWizardFont, Constants.ColorWizardSelectedFont, Constants.ColorWizardFont, Constants.ColorWizardFont },
                    labels.Select(l => l.ForeColor));
                var arrows = All(w).OfType<PictureBox>().ToList();
                Assert.Same(ResourceHelper.Images["wizard_SelectedArrow.png"], arrows[1].Image);
                Assert.Same(ResourceHelper.Images["wizard_Arrow.png"], arrows[0].Image);
                // Pages 1 to 3; the last page hides Next and leaves Finish.
                Press(w, "bNext"); Press(w, "bNext");
                Assert.Equal(3, w.ActivePage);
                Assert.False(All(Page(w)).First(c => c.Name == "bNext").Visible);
                Press(w, "bFinish");
                Assert.Equal(1, closed());
            });
            Settings.Default.Reload();
            Assert.True(Settings.Default.IsConfigured);
        });

        /// <summary>
        /// The saved camera stays chosen while it is listed, a microphone no longer listed gives
        /// way to the first; the test recording uses the picked microphone; Cancel saves nothing,
        /// Finish saves the picks.
        /// </summary>
        [Fact]
        public void DevicePicksAreTestedAndSavedOnlyOnFinish() => Sta.Run(() =>
        {
            Environment.SetEnvironmentVariable("STANDIN_VIDEO_DEVICES", "Cam A,Cam B");
            Environment.SetEnvironmentVariable("STANDIN_AUDIO_DEVICES", "Mic A,Mic B");
            EncoderHelper.Refresh();
            try
            {
                Settings.Default.IsConfigured = false;
                // "Cam B" is listed and "Gone" is not, so the camera should stay chosen while the
                // microphone falls back to the first entry, "Mic A".
                Settings.Default.VideoDevice = "Cam B";
                Settings.Default.AudioDevice = "Gone";
                Settings.Default.Save();
                // Run 0 cancels and run 1 finishes; each builds a new wizard from the saved
                // settings, so run 1 again finds "Mic A", which shows Cancel saved nothing.
                for (int run = 0; run < 2; run++)
                    Wizard((w, closed) =>
                    {
                        Press(w, "bNext"); Press(w, "bNext");
                        var mic = All(Page(w)).OfType<ComboBox>().Single();
                        Assert.Equal("Mic A", mic.SelectedItem);
                        mic.SelectedItem = "Mic B";
                        // The temp file is deleted first so the assertion can only see what these
                        // presses wrote.
                        File.Delete(EncoderHelper.TempFile);
                        Press(w, "bTest"); Press(w, "bTest");
                        Assert.Contains("device Mic B", File.ReadAllText(EncoderHelper.TempFile));
                        Assert.Contains(All(Page(w)).OfType<Label>(), l => l.Text.Contains("elkészült"));
                        Press(w, "bNext");
                        Assert.Equal("Cam B", All(Page(w)).OfType<ComboBox>().Single().SelectedItem);
                        Press(w, run == 0 ? "bCancel" : "bFinish");
                        Assert.Equal(1, closed());
                        Settings.Default.Reload();
                        Assert.Equal(run == 0 ? "Gone" : "Mic B", Settings.Default.AudioDevice);
                        Assert.Equal(run == 1, Settings.Default.IsConfigured);
                    });
                // After both runs the camera is still "Cam B": neither Cancel nor Finish changed
                // it.
                Assert.Equal("Cam B", Settings.Default.VideoDevice);
            }
            finally
            {
                Environment.SetEnvironmentVariable("STANDIN_VIDEO_DEVICES", null);
                Environment.SetEnvironmentVariable("STANDIN_AUDIO_DEVICES", null);
                EncoderHelper.Refresh();
            }
        });

        [Fact]
        public void ImageButtonTakesItsImageSizeUnlessTheDesignerFixesIt() => Sta.Run(() =>
        {
            // An unfixed button takes the size of its image; a missing resource throws
            // FileNotFoundException.
            Assert.Equal(new Size(120, 40), ImageButton.GetButton("Folytatas.png").Size);
            Assert.Throws<FileNotFoundException>(() => ImageButton.GetButton("nincs ilyen.png"));
            // In the designers' order: Image, then the fixed sizes.
            var b = new ImageButton { Image = new ImageButtonType("wizard_Logo.PNG"), MaximumSize = new Size(100, 30), MinimumSize = new Size(100, 30), Size = new Size(100, 30) };
            // Image is set before the fixed sizes, so the explicit 100 by 30 wins over the image's
            // size.
            Assert.Equal(new Size(100, 30), b.Size);
        });

        [Fact]
        public void AnimationStartedAgainEndsOnceOnItsTarget() => Sta.Run(() =>
        {
            using (var form = new Form { Width = 400, Height = 300 })
            {
                // Starts as an empty panel at (100, 100); Fill should leave it covering the form's
                // whole bounds.
                var cover = new Panel { Bounds = new Rectangle(100, 100, 0, 0) };
                form.Controls.Add(cover);
                form.Show();
                var animation = new Animation { Control = cover, TargetLocation = AnimationLocation.Fill, StepCount = 10, Interval = 25 };
                int finished = 0;
                animation.Finished += (s, e) => finished++;
                animation.Start();
                // A condition that never holds just pumps messages for 100 ms, letting the first
                // run take a few steps before Start is called again.
                Sta.WaitFor(() => false, 100);
                animation.Start();
                Assert.True(Sta.WaitFor(() => finished > 0));
                // A further 500 ms of pumping gives a leftover first run time to raise a second
                // Finished.
                Sta.WaitFor(() => false, 500);
                Assert.Equal(1, finished);
                Assert.Equal(new Rectangle(0, 0, form.Width, form.Height), cover.Bounds);
            }
        });

        [Fact]
        public void NotificationAnswersYesOnTheUiThreadAndNoFromAWorker() => Sta.Run(() =>
        {
            using (var dialogs = new Dialogs { Answer = f => DialogResult.Yes })
            {
                // Called on this thread, the dialog's modal loop runs here, where the Dialogs
                // timer answers Yes.
                Assert.Equal(DialogResult.Yes, NotificationForm.ShowDialog("Folytatja?", true));
                dialogs.Answer = f => DialogResult.No;
                DialogResult fromWorker = DialogResult.None;
                var worker = new Thread(() => fromWorker = NotificationForm.ShowDialog("Megszakítja?", true));
                worker.Start();
                // WaitFor keeps pumping this thread's messages while the worker waits, so its
                // dialog can be shown and answered No.
                Assert.True(Sta.WaitFor(() => !worker.IsAlive));
                Assert.Equal(DialogResult.No, fromWorker);
                // The recorded texts hold the message followed by the Igen and Nem button
                // captions.
                Assert.Contains("Megszakítja?\nIgen\nNem", dialogs.All);
            }
        });
    }
}
