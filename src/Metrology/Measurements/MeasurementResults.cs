namespace Jaltelio.Common.Metrology.Measurements
{
  /// <summary>
  /// Volume and time measured by the device under test, beside the reference
  /// </summary>
  public class MeasurementResults
  {
    /// <summary>
    /// Measured volume in m³
    /// </summary>
    public double DutVolumeCm { get; set; }

    /// <summary>
    /// Measured time in s
    /// </summary>
    public double DutTimeS { get; set; }

    /// <summary>
    /// The reference values as passed in; null when the caller gave none.
    /// </summary>
    public double? RefVolumeCm { get; set; }
    public double? RefTimeS { get; set; }

    /// <summary>
    /// Deviation of the measured volume from the reference volume in percent
    /// </summary>
    public double? DeviationPercent { get; set; }
  }
}
