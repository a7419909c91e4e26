namespace BravaTro.Common
{
    /// <summary>
    /// The states a player goes through.
    /// </summary>
    public enum PlayState
    {
        Undefined,
        Stopped,
        Paused,
        Playing,
        MediaEnded,
        Ready
    }
}
