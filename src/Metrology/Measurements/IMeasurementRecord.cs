namespace Jaltelio.Common.Metrology.Measurements
{
  /// <summary>
  /// One record of a channel with the values a measurement subtracts
  /// </summary>
  public interface IMeasurementRecord
  {
    /// <summary>
    /// Device time in s
    /// </summary>
    double TimeS { get; }

    /// <summary>
    /// Volume total in m³
    /// </summary>
    double VolumeCm { get; }

    /// <summary>
    /// ERegisterRecord always returns 0.
    /// </summary>
    int GetChannel();
  }
}
