/*
 * Runs the encoder helpers and CaptureForm against one-line text files whose first line is
 * "STANDIN-MEDIA <ms>". Clip writes such files into a fresh directory from NewDir, and Ms reads
 * the millisecond count back from whatever file the helpers produce. Each test checks its result
 * only through that count and through the "part" and "device" lines the output carries. The tests
 * cover device lists and test recordings, the joined output and progress of StartEncodeAsync, its
 * thrown and stored errors, Abort, and capture with pause, resume and abort.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BravaTro.Common;
using BravaTro.Common.Encoder;
using BravaTro.Common.Properties;
using Xunit;

public class MediaTests
{
    /// <summary>
    /// Takes the second space-separated token of the first line as the duration, so "STANDIN-MEDIA
    /// 2000" gives 2000; an empty file makes First throw, and a non-numeric token makes long.Parse
    /// throw.
    /// </summary>
    static long Ms(string file) => long.Parse(File.ReadLines(file).First().Split(' ')[1]);

    static string NewDir()
    {
        // A GUID in "N" format gives each call its own directory, so tests running side by side
        // never see each other's clips or output.
        var dir = Path.Combine(Path.GetTempPath(), "mediatests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    static string Clip(string dir, string name, int ms)
    {
        var file = Path.Combine(dir, name);
        // The trailing newline ends the header line, so later lines such as "part" and "device"
        // entries stay separate from it.
        File.WriteAllText(file, "STANDIN-MEDIA " + ms + "\n");
        return file;
    }

    [Fact]
    public void DeviceTestsListDevicesAndRecordThroughLiveJobProxy()
    {
        // The comma-separated variable replaces the device list once Refresh is called; the
        // assertions expect the names split on the comma and trimmed of the space after it.
        Environment.SetEnvironmentVariable("STANDIN_AUDIO_DEVICES", "Mic A, Mic B");
        try
        {
            EncoderHelper.Refresh();
            Assert.Equal(new[] { "Mic A", "Mic B" }, EncoderHelper.GetAudioDevices());
            Assert.Equal(new[] { "Standin Camera" }, EncoderHelper.GetVideoDevices());
            // A name outside the overridden list is rejected with UserException before any
            // recording starts.
            Assert.Throws<UserException>(() => EncoderHelper.PrepareMicroTest("Standin Microphone"));
            using (var mic = EncoderHelper.PrepareMicroTest("Mic B"))
            {
                mic.Start();
                Thread.Sleep(300);
                mic.Stop();
            }
            // 300 ms of sleep between Start and Stop must give a recorded length of at least 300
            // ms, with up to 500 ms allowed for start and stop overhead.
            Assert.InRange(Ms(EncoderHelper.TempFile), 300, 800);
            Assert.Contains("device Mic B", File.ReadAllText(EncoderHelper.TempFile));
        }
        finally
        {
            // Clearing the variable and refreshing again in finally brings back the default list
            // even if an assertion fails, so the overridden names cannot leak into later tests.
            Environment.SetEnvironmentVariable("STANDIN_AUDIO_DEVICES", null);
            EncoderHelper.Refresh();
        }
        using (var panel = new Panel())
        using (var camera = EncoderHelper.PrepareCameraTest("Standin Camera", panel))
        {
            camera.Start();
            camera.Stop();
            camera.Stop(); // no longer capturing: nothing to stop
        }
        // The camera test writes to the same TempFile as the microphone test, so this line reading
        // the camera name shows the file was rewritten.
        Assert.Contains("device Standin Camera", File.ReadAllText(EncoderHelper.TempFile));
    }

    [Fact]
    public void StartEncodeAsyncJoinsFilesInOrderAndCutsLongAnswers()
    {
        var dir = NewDir();
        var files = new List<string> { Clip(dir, "Intro1.wmv", 2000), Clip(dir, "q001.wmv", 2500), Clip(dir, "a001.wmv", 10000),
            Clip(dir, "a002.wmv", 2500), Clip(dir, "Outro1.wmv", 3000) };
        var output = Path.Combine(dir, "Video.wmv");
        var progress = new List<int>();
        bool finished = false;
        // The job reports 100 percent before its Encode returns: the wait lasts until the end.
        using (var job = EncoderHelper.StartEncodeAsync(files, output, p => { progress.Add(p); if (p == 100) Thread.Sleep(600); }))
        {
            job.Finished += (s, e) => finished = true;
            job.WaitForFinished();
            Assert.True(finished);
            Assert.Null(job.ErrorMessage);
        }
        // The 10000 ms answer a001 is expected cut by 3000 ms to 7000, while the 2500 ms answer
        // a002 stays whole: 2000 + 2500 + 7000 + 2500 + 3000 = 17000 ms.
        Assert.Equal(2000 + 2500 + (10000 - 3000) + 2500 + 3000, Ms(output));
        // Each input adds one "part <name>" line, and their order must match the input list:
        // intro, question, answers, outro.
        Assert.Equal(files.Select(Path.GetFileName), File.ReadLines(output).Where(l => l.StartsWith("part ")).Select(l => l.Split(' ')[1]));
        // Comparing the list with its sorted copy checks that progress never goes down.
        Assert.Equal(progress.OrderBy(p => p), progress);
        Assert.Equal(100, progress.Last());
    }

    [Fact]
    public void EncodingErrorsAreThrownOrLeftInErrorMessage()
    {
        var dir = NewDir();
        // A missing input file fails at once in StartEncodeAsync rather than later in the job; a
        // null progress callback is accepted.
        Assert.Throws<FileNotFoundException>(() => EncoderHelper.StartEncodeAsync(new List<string> { Path.Combine(dir, "a001.wmv") }, Path.Combine(dir, "V.wmv"), null));
        File.WriteAllText(Path.Combine(dir, "bad.wmv"), "junk");
        // A file without a valid header is rejected while the job is being set up, with a message
        // beginning "Hibás fájl".
        Assert.StartsWith("Hibás fájl", Assert.ThrowsAny<Exception>(() => EncoderHelper.StartEncodeAsync(new List<string> { Path.Combine(dir, "bad.wmv") }, Path.Combine(dir, "V.wmv"), null)).Message);
        // An output path in a directory that does not exist still starts the job; the failure only
        // shows up in ErrorMessage, which names the missing directory.
        using (var job = EncoderHelper.StartEncodeAsync(new List<string> { Clip(dir, "Intro1.wmv", 2000) }, Path.Combine(dir, "missing", "V.wmv"), null))
        {
            job.WaitForFinished();
            Assert.Contains("missing", job.ErrorMessage);
        }
    }

    [Fact]
    public void AbortStopsEncodingWithoutOutput()
    {
        var dir = NewDir();
        var output = Path.Combine(dir, "Video.wmv");
        using (var job = EncoderHelper.StartEncodeAsync(new List<string> { Clip(dir, "Intro1.wmv", 60000) }, output, null))
        {
            // The job returned by StartEncodeAsync is already encoding, so a second EncodeAsync
            // call is refused.
            Assert.Throws<InvalidOperationException>(() => job.EncodeAsync());
            job.Abort();
            // The 60000 ms clip gives Abort something to interrupt; the thread must end within 2 s
            // and still report 100 percent, with no error and no output file.
            Assert.True(job.encodingThread.Join(2000));
            Assert.Equal(100, job.Progress);
            Assert.Null(job.ErrorMessage);
        }
        Assert.False(File.Exists(output));
    }

    [Fact]
    public void CaptureFormRecordsAnAnswerWithoutItsPauseAndAbortsAnother()
    {
        var dir = NewDir();
        Settings.Default.WorkingDirectory = dir;
        Settings.Default.VideoDevice = "Standin Camera";
        Settings.Default.AudioDevice = "Standin Microphone";
        // Called from this (non-UI) thread like the display main loop does.
        var form = CaptureForm.CreateCaptureForm(new Rectangle(0, 0, 640, 480));
        // The 1 ms answer file is overwritten by the recording, so its count afterwards comes only
        // from the capture.
        var answer = Clip(dir, "a001.wmv", 1);
        form.Record(answer);
        Assert.True(File.Exists(CaptureForm.TempFileName));
        // Recording 400 ms, pausing 400 ms and recording 400 more gives about 800 ms of content;
        // the range 800 to 1500 allows for overhead but not for the paused 400 ms.
        Thread.Sleep(400);
        form.PauseRecording();
        Assert.Equal(EncodingState.Paused, form.EncodingState);
        Thread.Sleep(400);
        form.ResumeRecording();
        Thread.Sleep(400);
        form.StopRecording();
        Assert.Equal(EncodingState.Stopped, form.EncodingState);
        Assert.InRange(Ms(answer), 800, 1500);
        // The temporary capture file must be gone after Stop, once its content has been moved into
        // the answer file.
        Assert.False(File.Exists(CaptureForm.TempFileName));

        form.Record(Path.Combine(dir, "a002.wmv"));
        Assert.Equal(EncodingState.Recording, form.EncodingState);
        form.AbortRecording();
        // After the abort, a002 must not exist and the temporary file must be removed, so only the
        // first answer is left in the directory.
        Assert.Equal(new[] { answer }, Directory.GetFiles(dir));
    }
}
