namespace Jaltelio.Common.Metrology.Measurements.Consts
{
  /// <summary>
  /// Measurement states in order of progress, so that the lowest is the channel furthest behind
  /// </summary>
  public enum MeasurementStates
  {
    Invalid = 0,
    StartMeasurement = 1,
    ValidStateMeasurement = 2,
    /// <summary>
    /// The next record becomes the intermediate record, then the state returns to
    /// ValidStateMeasurement.
    /// </summary>
    ValidStateMeasurementCalc = 3,
    Finish = 4,
    StopMeasurement = 5
  }
}
