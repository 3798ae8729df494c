using System;
using Jaltelio.Common.Metrology.Measurements.Consts;

namespace Jaltelio.Common.Metrology.Measurements
{
  /// <summary>
  /// Measures volume and time of one channel from its start record to its end record
  /// </summary>
  public class BaseMeasurement : IMeasurement
  {
    #region Properties and fields
    private readonly int _slot;
    private readonly Type _measurementType;
    private readonly int _intermediateUpdateTimeS;
    private readonly int _channel;

    private IMeasurementRecord _startRecord;
    private IMeasurementRecord _intermediateRecord;
    private IMeasurementRecord _endRecord;

    /// <summary>
    /// Starts Invalid: AddData ignores records until the state is set to StartMeasurement from
    /// outside.
    /// </summary>
    public MeasurementStates MeasurementState { get; set; } = MeasurementStates.Invalid;

    /// <summary>
    /// FORWARD: volume is end - start, BACKWARD: start - end
    /// </summary>
    public MeasurementDirection FlowDirectionforCalculatingVol { get; set; } = MeasurementDirection.FORWARD;

    public event EventHandler OnActionStateHasChanged;
    #endregion

    /// <param name="IntermediateUpdateTimeS">Device time in s after which an intermediate record is requested</param>
    public BaseMeasurement(int Slot, Type measurementType, int IntermediateUpdateTimeS, int channel = 0)
    {
      _slot = Slot;
      _measurementType = measurementType;
      _intermediateUpdateTimeS = IntermediateUpdateTimeS;
      _channel = channel;
    }

    #region Methods
    /// <summary>
    /// Hides object.GetType with new. Through a BaseMeasurement or IMeasurement reference it
    /// returns the record type, through object the runtime type.
    /// </summary>
    public new Type GetType()
    {
      return _measurementType;
    }

    public int GetChannel()
    {
      return _channel;
    }

    public MeasurementStates GetMeasurementState()
    {
      return MeasurementState;
    }

    /// <summary>
    /// Take a record as start, intermediate or end record, depending on the state
    /// </summary>
    public void AddData(IMeasurementRecord record)
    {
      // Invalid and StopMeasurement take no record, so records before the start or after the end
      // record change nothing.
      switch (MeasurementState)
      {
        case MeasurementStates.StartMeasurement:
          _startRecord = record;
          MeasurementState = MeasurementStates.ValidStateMeasurement;
          break;
        case MeasurementStates.ValidStateMeasurement:
          // Time for the next intermediate record
          var lastRecord = _intermediateRecord ?? _startRecord;
          // With an update time of 10 s and the last record at 2 s, a record at 11.9 s requests
          // nothing, one at 12 s requests.
          if (record.TimeS - lastRecord.TimeS >= _intermediateUpdateTimeS)
            RequestIntermediateRecord();
          break;
        case MeasurementStates.ValidStateMeasurementCalc:
          _intermediateRecord = record;
          MeasurementState = MeasurementStates.ValidStateMeasurement;
          break;
        // Finish is set from outside; the first record after it becomes the end record.
        case MeasurementStates.Finish:
          _endRecord = record;
          MeasurementState = MeasurementStates.StopMeasurement;
          break;
      }
    }

    /// <summary>
    /// The next record will be the intermediate record
    /// </summary>
    public void RequestIntermediateRecord()
    {
      MeasurementState = MeasurementStates.ValidStateMeasurementCalc;
      // Raised on every switch to ValidStateMeasurementCalc, whether from AddData or from an
      // outside call.
      OnActionStateHasChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Results from the start to the last intermediate record
    /// </summary>
    public MeasurementResults GetIntermediateMeasurementResult(double? refVolume, double? refTimeS)
    {
      if (_intermediateRecord == null)
        throw new ApplicationException($"Slot:{_slot}, Channel:{_channel} - No intermediate record");

      return CalculateResults(_intermediateRecord, refVolume, refTimeS);
    }

    /// <summary>
    /// Results from the start to the end record
    /// </summary>
    public MeasurementResults GetFinalMeasurementResult(double? refVolume, double? refTimeS)
    {
      if (MeasurementState != MeasurementStates.StopMeasurement)
        throw new ApplicationException($"Slot:{_slot}, Channel:{_channel} - Measurement is not completed");

      return CalculateResults(_endRecord, refVolume, refTimeS);
    }

    private MeasurementResults CalculateResults(IMeasurementRecord record, double? refVolume, double? refTimeS)
    {
      // Volumes are totals, so the difference is the volume between the records; start 5, end 3
      // with BACKWARD gives 2.
      var volume = record.VolumeCm - _startRecord.VolumeCm;
      if (FlowDirectionforCalculatingVol == MeasurementDirection.BACKWARD)
        volume = -volume;

      var results = new MeasurementResults
      {
        DutVolumeCm = volume,
        DutTimeS = record.TimeS - _startRecord.TimeS,
        RefVolumeCm = refVolume,
        RefTimeS = refTimeS
      };
      // Without a reference volume, or with zero, DeviationPercent stays null. Measured 2 against
      // 2.5 gives (2 - 2.5) / 2.5 * 100 = -20 %.
      if (refVolume.HasValue && refVolume.Value != 0)
        results.DeviationPercent = (volume - refVolume.Value) / refVolume.Value * 100;
      return results;
    }
    #endregion
  }
}
