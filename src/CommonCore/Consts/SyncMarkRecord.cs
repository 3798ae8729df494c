namespace Jaltelio.Common.CommonCore.Consts
{
  /// <summary>
  /// Marks set into the receive stream of a port to synchronize it with the measurement
  /// </summary>
  public enum SyncMarkRecord
  {
    Start,
    Intermediate,
    End,
    /// <summary>
    /// Streaming only writes the mark to the raw data log: LedSerialPort discards nothing for it.
    /// </summary>
    Streaming
  }
}
