/*
 * Drives BaseMeasurement by hand, setting MeasurementState where the meter would and feeding
 * ERegisterRecords, and checks which records AddData takes, when it raises requests and how
 * results are calculated.
 */
using System;
using Jaltelio.Common.Hardware.WaterMeter.ERegister.DataPackages.MeasurementRecords;
using Jaltelio.Common.Metrology.Measurements;
using Jaltelio.Common.Metrology.Measurements.Consts;
using Xunit;

namespace Jaltelio.Common.Tests
{
  public class BaseMeasurementTests
  {
    /// <summary>
    /// Returns a measurement in ValidStateMeasurement whose start record has the given time and
    /// volume, with an intermediate update time of 10 s.
    /// </summary>
    private static BaseMeasurement Started(double startTimeS, double startVolumeCm)
    {
      var measurement = new BaseMeasurement(Slot: 1, measurementType: typeof(ERegisterRecord), IntermediateUpdateTimeS: 10);
      // A new measurement is Invalid, a state AddData has no case for.
      measurement.AddData(new ERegisterRecord(0, 0, true));     // Invalid: ignored
      measurement.MeasurementState = MeasurementStates.StartMeasurement;
      measurement.AddData(new ERegisterRecord(startTimeS, startVolumeCm, true));
      return measurement;
    }

    [Fact]
    public void StateMovesFromStartToStopByRecords()
    {
      var measurement = Started(1, 1);
      Assert.Equal(MeasurementStates.ValidStateMeasurement, measurement.GetMeasurementState());
      measurement.AddData(new ERegisterRecord(2, 1.5, true));
      Assert.Throws<ApplicationException>(() => measurement.GetFinalMeasurementResult(null, null));

      measurement.MeasurementState = MeasurementStates.Finish;
      measurement.AddData(new ERegisterRecord(3, 2, true));
      // StopMeasurement has no case in AddData, so the end record stays at time 3 and volume 2:
      // volume 2 - 1 = 1, time 3 - 1 = 2.
      measurement.AddData(new ERegisterRecord(4, 9, true));     // after the end record: ignored

      Assert.Equal(MeasurementStates.StopMeasurement, measurement.GetMeasurementState());
      var results = measurement.GetFinalMeasurementResult(null, null);
      Assert.Equal(1, results.DutVolumeCm);
      Assert.Equal(2, results.DutTimeS);
      Assert.Null(results.DeviationPercent);
    }

    [Fact]
    public void IntermediateRecordOnRequestAndAfterUpdateTime()
    {
      var measurement = Started(0, 0);
      var requests = 0;
      measurement.OnActionStateHasChanged += (o, e) => requests++;
      // No intermediate record has been taken yet.
      Assert.Throws<ApplicationException>(() => measurement.GetIntermediateMeasurementResult(null, null));

      measurement.RequestIntermediateRecord();
      Assert.Equal(MeasurementStates.ValidStateMeasurementCalc, measurement.GetMeasurementState());
      measurement.AddData(new ERegisterRecord(2, 0.5, true));
      Assert.Equal(MeasurementStates.ValidStateMeasurement, measurement.GetMeasurementState());
      Assert.Equal(0.5, measurement.GetIntermediateMeasurementResult(null, null).DutVolumeCm);

      // 11.9 - 2 = 9.9 s is below 10, so no request; at 12 s the gap is 10 and a second request
      // follows the explicit one.
      measurement.AddData(new ERegisterRecord(11.9, 2, true));  // less than 10 s after the intermediate record
      Assert.Equal(1, requests);
      measurement.AddData(new ERegisterRecord(12, 3, true));
      Assert.Equal(2, requests);
      Assert.Equal(MeasurementStates.ValidStateMeasurementCalc, measurement.GetMeasurementState());
    }

    [Fact]
    public void BackwardVolumeAndDeviationFromReference()
    {
      var measurement = Started(0, 5);
      measurement.FlowDirectionforCalculatingVol = MeasurementDirection.BACKWARD;
      measurement.MeasurementState = MeasurementStates.Finish;
      measurement.AddData(new ERegisterRecord(10, 3, true));

      var results = measurement.GetFinalMeasurementResult(2.5, 10);
      Assert.Equal(2, results.DutVolumeCm);
      // Backward volume is -(3 - 5) = 2; deviation is (2 - 2.5) / 2.5 * 100 = -20, compared to 9
      // decimal places.
      Assert.Equal(-20, results.DeviationPercent.Value, 9);
    }
  }
}
