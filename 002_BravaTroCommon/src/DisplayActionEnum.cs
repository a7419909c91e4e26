/*
 * Kinds of display action; DisplayAction pairs one with a file name or snap-in.
 */
namespace BravaTro.Common
{
    public enum DisplayActionEnum
    {
        Play,
        Record,
        Stop,
        Pause,
        Abort,
        Resume,
        Blink,
        Initialise,
        MediaEnded,
        SnapIn
    }
}
