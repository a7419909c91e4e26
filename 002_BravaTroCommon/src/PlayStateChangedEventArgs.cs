/*
 * Carries the PlayState that a play-state change moved to; it is set once at construction and is
 * read-only afterwards.
 */
namespace BravaTro.Common
{
    public class PlayStateChangedEventArgs
    {
        public PlayState NewState { get; private set; }

        public PlayStateChangedEventArgs(PlayState newState)
        {
            NewState = newState;
        }
    }
}
