/*
 * Lists three placement modes for an animation; Custom, listed first, is value 0.
 */
namespace BravaTro.RemoteClient
{
    public enum AnimationLocation
    {
        Custom,
        Center,
        Fill
    }
}
