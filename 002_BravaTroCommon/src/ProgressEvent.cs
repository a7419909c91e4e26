namespace BravaTro.Common
{
    /// <summary>
    /// Reports the progress of a long job in whole percents.
    /// </summary>
    public delegate void ProgressEvent(int percent);
}
