namespace BravaTro.Common.Encoder
{
  /// <summary>
  /// What the CaptureForm is doing with the current answer.
  /// </summary>
  public enum EncodingState
  {
    Stopped,
    Recording,
    Paused
  }
}
