using System;
using Jaltelio.Common.Metrology.Measurements.Consts;

namespace Jaltelio.Common.Metrology.Measurements
{
  /// <summary>
  /// Measurement of one channel between a start and an end record
  /// </summary>
  public interface IMeasurement
  {
    /// <summary>
    /// Set from outside to StartMeasurement and Finish; AddData moves it on from there.
    /// </summary>
    MeasurementStates MeasurementState { get; set; }
    MeasurementDirection FlowDirectionforCalculatingVol { get; set; }

    /// <summary>
    /// Raised when the measurement needs a synchronized record, i.e. an intermediate record
    /// </summary>
    event EventHandler OnActionStateHasChanged;

    /// <summary>
    /// Type of the records the measurement takes
    /// </summary>
    Type GetType();

    int GetChannel();
    MeasurementStates GetMeasurementState();
    /// <summary>
    /// What a record becomes depends on MeasurementState at the time it arrives.
    /// </summary>
    void AddData(IMeasurementRecord record);
    void RequestIntermediateRecord();
    MeasurementResults GetIntermediateMeasurementResult(double? refVolume, double? refTimeS);
    MeasurementResults GetFinalMeasurementResult(double? refVolume, double? refTimeS);
  }
}
