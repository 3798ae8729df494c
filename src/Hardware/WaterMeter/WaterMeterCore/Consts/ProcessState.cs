namespace Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore.Consts
{
  /// <summary>
  /// Process state of a meter on the test bench
  /// </summary>
  public enum ProcessState
  {
    /// <summary>
    /// Idle is the default value of the enum.
    /// </summary>
    Idle,
    InitMeasurement,
    StartMeasurement,
    StopMeasurement,
    InitCalibration,
    StopCalibration
  }
}
