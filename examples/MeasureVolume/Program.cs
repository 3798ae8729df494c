/*
 * Drives one measurement on slot 1: sets up, connects and starts the meter, reads an intermediate
 * result after about 3 s if the meter grants one, then stops, waits for the stop state and prints
 * the final result before disposing the meter.
 */
using System;
using System.Globalization;
using System.Threading;
using Jaltelio.Common.Hardware.WaterMeter.eRegister.eRegisterCore;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;
using Jaltelio.Common.Metrology.Measurements;
using Jaltelio.Common.Metrology.Measurements.Consts;

namespace MeasureVolume
{
  /// <summary>
  /// Measures a volume on slot 1 as the test bench does: dotnet run -- [reference volume in m³]
  /// </summary>
  public static class Program
  {
    public static void Main(string[] args)
    {
      // Invariant culture so "0.5" parses the same on every locale; without an argument the
      // reference volume stays null.
      double? refVolume = args.Length > 0 ? double.Parse(args[0], CultureInfo.InvariantCulture) : (double?)null;

      IMeter meter = new eRegisterMeter();
      meter.CurrentActionText = "MeasureVolume";
      meter.SetupFromConfigFile(1);
      meter.ConnectMeter();
      meter.LogRawData(true);
      meter.InitMeasurement();
      meter.StartMeasurement();

      Thread.Sleep(3000);
      if (meter.RequestIntermediateMeasurementState())
      {
        WaitFor(meter, MeasurementStates.ValidStateMeasurement);
        Print("Intermediate", meter.GetMainMeasurementResult(refVolume, null, intermediateMeasurement: true));
      }

      Thread.Sleep(3000);
      meter.StopMeasurement();
      WaitFor(meter, MeasurementStates.StopMeasurement);
      Print("Final", meter.GetMainMeasurementResult(refVolume, null));
      meter.Dispose();
    }

    private static void WaitFor(IMeter meter, MeasurementStates state)
    {
      // Polls every 50 ms with no timeout, so it blocks for good if this exact state is never
      // reached.
      while (meter.GetMeasurementState() != state)
      {
        Thread.Sleep(50);
      }
    }

    private static void Print(string name, MeasurementResults results)
    {
      Console.WriteLine($"{name}: volume {results.DutVolumeCm} m³, time {results.DutTimeS} s, deviation {results.DeviationPercent} %");
    }
  }
}
