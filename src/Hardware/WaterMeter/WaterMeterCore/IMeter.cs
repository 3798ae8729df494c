/*
 * Declares what the test bench calls on a meter: setup from the slot's configuration, connection,
 * login, logging and LCD text, then a measurement cycle and a calibration cycle, each driven by
 * init, start and stop calls and polled for its state. The example program calls
 * SetupFromConfigFile, ConnectMeter, InitMeasurement and StartMeasurement in that order, polls
 * GetMeasurementState until the wanted state and reads results before Dispose.
 */
using System;
using System.Collections.Generic;
using Jaltelio.Common.CommonCore.Consts;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore;
using Jaltelio.Common.Hardware.Interfaces.Protocols.ProtocolCore;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore.Consts;
using Jaltelio.Common.Metrology.Measurements;
using Jaltelio.Common.Metrology.Measurements.Consts;

namespace Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore
{
  /// <summary>
  /// A meter as the test bench drives it
  /// </summary>
  public interface IMeter : IDisposable
  {
    string SerialNumber { get; set; }
    int Slot { get; set; }
    int IntermediateUpdateTimeS { get; set; }
    bool SkipPreparationForTestBench { get; set; }

    /// <summary>
    /// Text of the current action, part of the log file names
    /// </summary>
    string CurrentActionText { get; set; }

    ProcessState ProcessStatus { get; }

    void SetupFromConfigFile(int slot, bool ignoreCorruptedData = true, bool useRequest = true, bool useStreaming = true);
    void ConnectMeter();
    void LinkPortToProtocol(IPort port, IProtocol protocol);
    bool Login();
    bool Login(string password, bool runImmediately = true, bool skipReadMeterFwAndAssignRegisters = false);
    bool Logout();
    string GetPcbId();
    void LogRawData(bool on);
    void WriteLog(string text);
    void SetLcdText(bool release, byte[] textInHex);
    void SetProcessState(DisplayCodes newState, bool webRequest = true);
    DisplayCodes GetLastProcessState();

    void InitMeasurement();
    void StartMeasurement();
    void StopMeasurement();
    /// <summary>
    /// Returns whether the request was taken; the example waits for ValidStateMeasurement only when
    /// it is true.
    /// </summary>
    bool RequestIntermediateMeasurementState(int? onlyChannelNr = null);
    MeasurementStates GetMeasurementState(int? onlyChannelNr = null);
    bool CheckStateAfterMeasurement();
    /// <summary>
    /// refVolume and refTimeS may be null; the example passes null for the time and sets
    /// intermediateMeasurement for the result it reads before the stop.
    /// </summary>
    MeasurementResults GetMainMeasurementResult(double? refVolume, double? refTimeS, bool intermediateMeasurement = false, MeasurementDirection dir = MeasurementDirection.FORWARD);
    List<MeasurementResults> GetAllMeasurementResults(double? refVolume, double? refTimeS, bool intermediateMeasurement = false, int? channel = null, MeasurementDirection dir = MeasurementDirection.FORWARD);

    void InitCalibration();
    void StartCalibration();
    void StopCalibration();
    MeasurementStates GetCalibrationState();
    /// <summary>
    /// refVolumeCm is required here, unlike the nullable reference of the result methods.
    /// </summary>
    void BuildAndCheckCalibFactorsAllChannels(double refVolumeCm, double? refTimeS = null, double reqDeviationPercent = 0, double maxCalibFactorTolerancePercent = 0);
    void SetCalibFactorsAllChannels(bool justLog = false);

    void DisposeMeter();
    void TestBenchDispose();
  }
}
