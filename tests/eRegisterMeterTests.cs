/*
 * Integration tests that drive an eRegisterMeter against the streaming serial device supplied by
 * DeviceFixture. The constructor writes SerialConfig.json so that slot 1 streams from the
 * fixture's port, and ConnectedMeter sets a meter up from that file and connects it. The tests
 * poll the measurement state with WaitFor, check results against the fixture's fixed flow rate,
 * and read log files found by pattern under "logs".
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Jaltelio.Common.Hardware.WaterMeter.eRegister.eRegisterCore;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;
using Jaltelio.Common.Metrology.Measurements.Consts;
using Xunit;

namespace Jaltelio.Common.Tests
{
  public class eRegisterMeterTests : IClassFixture<DeviceFixture>
  {
    public eRegisterMeterTests()
    {
      // xUnit builds a new instance for each test, so every test starts from this config even if
      // an earlier test overwrote the file.
      File.WriteAllText("SerialConfig.json", $"[ {{ \"Slot\": 1, \"Streaming\": {{ \"PortName\": \"{DeviceFixture.PortPath}\" }} }} ]");
    }

    private static eRegisterMeter ConnectedMeter(string actionText, bool ignoreCorruptedData = true)
    {
      var meter = new eRegisterMeter { CurrentActionText = actionText };
      // Setup reads the slot's settings from the config file and has to run before ConnectMeter.
      meter.SetupFromConfigFile(1, ignoreCorruptedData);
      meter.ConnectMeter();
      return meter;
    }

    /// <summary>
    /// Polls every 20 ms and fails the test if the state is not reached within 5 seconds.
    /// </summary>
    private static void WaitFor(IMeter meter, MeasurementStates state)
    {
      var watch = Stopwatch.StartNew();
      while (meter.GetMeasurementState() != state)
      {
        Assert.True(watch.ElapsedMilliseconds < 5000, $"{state} not reached");
        Thread.Sleep(20);
      }
    }

    private static string ReadLog(string pattern)
    {
      // Single throws unless exactly one log matches, which is why the tests make their action
      // texts unique with a GUID.
      return File.ReadAllText(Directory.GetFiles("logs", pattern, SearchOption.AllDirectories).Single());
    }

    [Fact]
    public void SetupFailsWithoutFileOrSlot()
    {
      File.Delete("SerialConfig.json");
      // With no config file at all, setup throws.
      Assert.Throws<ApplicationException>(() => new eRegisterMeter().SetupFromConfigFile(1));

      File.WriteAllText("SerialConfig.json", "[ { \"Slot\": 1 } ]");
      // The file exists but lists no slot 2, so setup throws.
      Assert.Throws<ApplicationException>(() => new eRegisterMeter().SetupFromConfigFile(2));
    }

    [Fact]
    public void MeasuresVolumeAndTimeBetweenStartAndStop()
    {
      var actionText = "Measure" + Guid.NewGuid().ToString("N");
      Thread.Sleep(1000);     // the device streams while the port is closed
      var meter = ConnectedMeter(actionText, ignoreCorruptedData: false);
      var events = "";
      meter.OnMeasurementInitCompleted += (o, e) => events += "Start ";
      meter.OnMeasurementCompleted += (o, e) => events += "Stop";

      meter.InitMeasurement();
      meter.StartMeasurement();
      var watch = Stopwatch.StartNew();
      WaitFor(meter, MeasurementStates.ValidStateMeasurement);
      // Until the measurement is stopped, asking for the main result throws with this fixed
      // message.
      var ex = Assert.Throws<ApplicationException>(() => meter.GetMainMeasurementResult(null, null));
      Assert.Equal("Measurement is not completed", ex.Message);
      Thread.Sleep(1500);     // more than ten records, a corrupted one among them
      meter.StopMeasurement();
      // Wall time is taken right after stop, and the device-reported time must land within 0.25 s
      // of it.
      var elapsedS = watch.Elapsed.TotalSeconds;
      WaitFor(meter, MeasurementStates.StopMeasurement);
      var results = meter.GetMainMeasurementResult(null, null);
      meter.Dispose();

      Assert.Equal("Start Stop", events);
      Assert.InRange(results.DutTimeS, elapsedS - 0.25, elapsedS + 0.25);
      // Volume must equal flow times seconds over 3600; for example, 3.6 m³/h for 2 s gives 0.002,
      // within 2e-7.
      Assert.Equal(DeviceFixture.FlowM3h * results.DutTimeS / 3600, results.DutVolumeCm, 2e-7);
      // ignoreCorruptedData is false here, so the corrupted record has to show up in the log as
      // invalid.
      Assert.Contains("Valid:False", ReadLog($"Slot_1_*_{actionText}.log"));
    }

    [Fact]
    public void GivesAnIntermediateResultOnRequest()
    {
      var meter = ConnectedMeter("Intermediate");
      // With no measurement running, the intermediate request is refused.
      Assert.False(meter.RequestIntermediateMeasurementState());
      meter.StartMeasurement();
      WaitFor(meter, MeasurementStates.ValidStateMeasurement);
      Thread.Sleep(500);

      Assert.True(meter.RequestIntermediateMeasurementState());
      WaitFor(meter, MeasurementStates.ValidStateMeasurement);
      var results = meter.GetMainMeasurementResult(null, null, intermediateMeasurement: true);
      meter.Dispose();

      // The result covers roughly the 500 ms slept after the valid state was reached.
      Assert.InRange(results.DutTimeS, 0.4, 0.8);
      Assert.Equal(DeviceFixture.FlowM3h * results.DutTimeS / 3600, results.DutVolumeCm, 2e-7);
    }

    [Fact]
    public void LogsRawDataUnderTheActionText()
    {
      var actionText = "RawData" + Guid.NewGuid().ToString("N");
      var meter = ConnectedMeter(actionText);
      meter.LogRawData(true);
      meter.StartMeasurement();
      WaitFor(meter, MeasurementStates.ValidStateMeasurement);
      meter.StopMeasurement();
      WaitFor(meter, MeasurementStates.StopMeasurement);
      meter.Dispose();

      var rawData = ReadLog($"LedRawData_Slot_1_*_{actionText}.log");
      Assert.Contains("SyncMark:Start", rawData);
      Assert.Contains("SyncMark:End", rawData);
      // Each raw record is an integer, a number with seven decimals and a two-digit hex byte,
      // separated by semicolons.
      Assert.Matches(@"\d+;\d+\.\d{7};[0-9A-F]{2}", rawData);
      Assert.Contains("Start measurement", ReadLog($"Slot_1_*_{actionText}.log"));
    }

    [Fact]
    public void DisposeReleasesThePort()
    {
      var device = File.ResolveLinkTarget(DeviceFixture.PortPath, true).FullName;
      ConnectedMeter("Dispose").Dispose();

      // Resolves every open descriptor of this process and checks that none still points at the
      // device behind the port link.
      Assert.DoesNotContain(device, Directory.GetFiles("/proc/self/fd").Select(fd => new FileInfo(fd).LinkTarget));
      var meter = ConnectedMeter("Dispose");
      meter.StartMeasurement();
      WaitFor(meter, MeasurementStates.ValidStateMeasurement);
      meter.Dispose();

      File.WriteAllText("SerialConfig.json", "[ { \"Slot\": 1 } ]");
      meter = new eRegisterMeter();
      meter.SetupFromConfigFile(1);
      // Disposing a meter whose slot has no streaming section must not throw.
      meter.Dispose();    // a slot without streaming port
    }
  }
}
