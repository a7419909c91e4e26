/*
 * Lets the user check the speakers by playing an embedded test sound and reporting the outcome in
 * a status label.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BravaTro.Common;

namespace BravaTro.RemoteClient.Wizard
{
    /// <summary>
    /// Plays a test sound, so the user can check the speakers.
    /// </summary>
    public class SpeakerSetupPage : WizardPage
    {
        public const string SoundResource = "BravaTro.RemoteClient.Sounds.hangproba.wav";

        private Label lStatus;
        // Played asynchronously from memory: the sound's bytes must live while it plays.
        private SoundHelper sound;

        public SpeakerSetupPage()
        {
            Title = "Hangszóró";
            AddText("Kattintson a Hangpróba gombra! Ha hallja a hangjelzést, hangszórója megfelelően működik.\r\n\r\n" +
                "Ha nem hallja, ellenőrizze, hogy a hangszóró be van-e kapcsolva és a hangerő fel van-e hangosítva, " +
                "majd próbálja újra!", 100, 120);
            AddButton("wizard_proba.PNG", "Hangpróba", new Point(30, 240), bTest_Click).Name = "bTest";
            lStatus = AddText("", 290, 60);
        }

        private void bTest_Click(object sender, EventArgs e)
        {
            try
            {
                // The sound is loaded from the manifest resource on the first click only and kept
                // in the field for later clicks; the resource stream is closed as soon as
                // SoundHelper is built.
                if (sound == null)
                    using (Stream stream = ResourceHelper.GetStream(SoundResource))
                        sound = new SoundHelper(stream);
                sound.Play();
                lStatus.Text = "Szól a hangjelzés.";
            }
            catch (Exception ex)
            {
                // Any failure, whether loading the resource or playing it, is shown in the status
                // label instead of leaving the handler.
                lStatus.Text = "A hangjelzést nem sikerült lejátszani: " + ex.Message;
            }
        }
    }
}
