namespace Jaltelio.Common.Metrology.Measurements.Consts
{
  /// <summary>
  /// Flow direction used to calculate the volume
  /// </summary>
  public enum MeasurementDirection
  {
    FORWARD,
    /// <summary>
    /// BACKWARD only negates the volume; the time is the same.
    /// </summary>
    BACKWARD
  }
}
