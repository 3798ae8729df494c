using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using NLog;
using Jaltelio.Common.CommonCore.Consts;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments;
using Jaltelio.Common.Hardware.Interfaces.Ports.SerialPorts;
using Jaltelio.Common.Hardware.Interfaces.Protocols.ProtocolCore;
using Jaltelio.Common.Hardware.Interfaces.Protocols.ProtocolCore.EventArguments;
using Jaltelio.Common.Hardware.Interfaces.Protocols.TransmitProtocol;
using Jaltelio.Common.Hardware.WaterMeter.ERegister.DataPackages;
using Jaltelio.Common.Hardware.WaterMeter.ERegister.DataPackages.MeasurementRecords;
using Jaltelio.Common.Hardware.WaterMeter.eRegister.Protocols.StreamingProtocol;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore.Consts;
using Jaltelio.Common.Metrology.Measurements;
using Jaltelio.Common.Metrology.Measurements.Consts;
using Jaltelio.Common.Utils.Logging;


namespace Jaltelio.Common.Hardware.WaterMeter.eRegister.eRegisterCore
{
  public class eRegisterMeter : IMeter, IDisposable, IMeterEvents //Hier ist die Core
  {

    


    public eRegisterMeter() { }
    #region Properties and fields
    /// <summary>
    /// This stays null until setup or CurrentActionText runs SetLogger, and ConnectMeter, Dispose
    /// and the measurement methods use it without a check.
    /// </summary>
    private ILogger _logger;



    // FOR PROTOCOLS
    private StreamingProtocol StreamingProtocol;

    // Info
    private bool _enableRawDataLogging;

    private List<IMeasurement> _listOfIMeasurement = new List<IMeasurement>();



    public string SerialNumber { get; set; }
    public int Slot { get; set; }

    /// <summary>
    /// The value is in seconds and is read only when StartMeasurement creates the measurements.
    /// Changing it later affects only the next run.
    /// </summary>
    public int IntermediateUpdateTimeS { get; set; } = 10;        // applicationUpdateTimeInS for measurement class
    public bool SkipPreparationForTestBench { get; set; }


    // Communication Ports



    #region ActionText

    // Info: The CurrentActionText has effects on:
    // - UserText
    // - Log filename
    private string _currentActionText = "";

    public string CurrentActionText
    {
      get { return _currentActionText; }
      set
      {
        _currentActionText = value;
        // Only a new action text renames the logger. Changing SerialNumber alone has no effect
        // until the next SetLogger call.
        SetLogger();    // Set new logger  including CurrentActionText  
      }
    }
    #endregion


    #region Port configuration
    private IPort StreamingPort { get; set; }
    #endregion

    #region PROCESSSTATE
    private ProcessState _myProcessStatus;
    public ProcessState ProcessStatus
    {
      get { return _myProcessStatus; }
      private set { 
                    // Events fire only on a real change. Setting the same state twice, such as a
                    // second StopMeasurement, raises neither OnProcessStatusChanged nor the
                    // matching completion event.
                    if (_myProcessStatus == value)
                      return;      // Eigentlich nicht loesen, da wena im Pruefstand, vermutlich ein Fehler vorliegt
                    _myProcessStatus = value;
                    Invoker(OnProcessStatusChanged, this);

                    switch (value)
                    {
                      case ProcessState.Idle:
                        Invoker(OnInitCompleted, this);
                        break;
                      case ProcessState.StartMeasurement:
                        Invoker(OnMeasurementInitCompleted, this);
                        break;
                      case ProcessState.StopMeasurement:
                        Invoker(OnMeasurementCompleted, this);
                        break;
                      case ProcessState.InitCalibration:
                        Invoker(OnCalibInitCompleted, this);
                        break;
                      case ProcessState.StopCalibration:
                        Invoker(OnCalibCompleted, this);
                        break;
                      default:
                        // Defined states without a case, such as InitMeasurement, raise only
                        // OnProcessStatusChanged. Only a value outside ProcessState throws, and by
                        // then it is already stored and the change event has run.
                        if (!Enum.IsDefined(typeof(ProcessState), value))
                          throw new OverflowException("MagFlux measurement unknown process status");
                        break;
                    }
                 }
    }

    public event EventHandler OnProcessStatusChanged;
    public event EventHandler OnErrorStatusChanged;
    public event EventHandler OnInitCompleted;
    public event EventHandler OnMeasurementInitCompleted;
    public event EventHandler OnMeasurementCompleted;
    public event EventHandler OnCalibInitCompleted;
    public event EventHandler OnCalibCompleted;
    public event EventHandler OnDisposeCompleted;


    #endregion

    #endregion



    #region Methods
    #region Public Methods for the measurements

    public void BuildAndCheckCalibFactorsAllChannels(double refVolumeCm, double? refTimeS = null, double reqDeviationPercent = 0, double maxCalibFactorTolerancePercent = 0)
    {
    }
    public bool CheckStateAfterMeasurement()
    {
      return true;  // Not available
    }

    #region Event handling
    private void Invoker(EventHandler handler, object sender = null, EventArgs e = null)
    {
      if (handler != null)
      {
        // A null sender is replaced by this and null args by a new EventArgs, so handlers never
        // receive either as null.
        if (sender == null)
          sender = this;
        if (e == null)
          e = new EventArgs();
        handler(sender, e);
      }
    }
    #endregion

    #region Connect Comports for Meterless Meters
    /// <summary>
    /// Connect physical (and logical ports to the protocols)
    /// This method is mandatory to be implemented, because for every protocol there will be
    /// different port settings (baudrate)
    /// </summary>
    public void ConnectMeter()
    {
      // If streaming port is defined an will be used

      if ((StreamingPort != null) && (StreamingPort.GetPortName() != "NA"))
      {
        LinkPortToProtocol(StreamingPort, StreamingProtocol);
        _logger.Trace($"Slot:{Slot} - StreamingPort and StreamingProtocol linked");
        StreamingProtocol.OnRecordIsDecoded += StreamingProtocol_ApplyDecodedRecord;
      }

      _logger.Debug($"Slot:{Slot} - Connected and communication started");
    }

    /// <summary>
    /// Things can be added:
    /// - Port specific features like encapsulation
    /// </summary>
    /// <param name="port"></param>
    /// <param name="protocol"></param>
    public void LinkPortToProtocol(IPort port, IProtocol protocol)
    {
      if (port == null)
        return;

      // Link port to decoder to feed the fifo and process for decoding
      port.OnRawRecordReceived += (object o, BasePortDataEventArgs rawMsg) => protocol.FillDecodingBuffer(rawMsg);

      try
      {
        if (port.IsOpen() == false)
        {
          port.Open();
        }
      }
      catch (Exception ex)
      {
        throw new ApplicationException("Cannot Open Comport. Check TaskManager for other Genesis relevant programs and close them. Also check if the comport is valid! " + Environment.NewLine + ex.Message);
      }
      // Link decoded response to port to transmit the encoder response
      protocol.OnRecordReadyToSend += (object o, BasePortDataEventArgs dataToSend) =>
      {
        port.PortWrite(dataToSend.GetData().ToArray());
      };

    }

    /// <summary>
    /// Record received and decoded. Will be sorted by sub classes
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void StreamingProtocol_ApplyDecodedRecord(object sender, BaseDataEventArgs e)
    {
      // An invalid ERegisterRecord is logged and then dropped. Other IMeasurementRecord types are
      // added without a validity check.
      if (e.GetEventData() is IMeasurementRecord newRecord)
      {
        if (newRecord is ERegisterRecord rec)
        {
          WriteLog(rec.ToString());
          if (!rec.IsValid)
            return;
        }

        AddData(newRecord);
      }
    }

    /// <summary>
    /// Clean up
    /// </summary>
    public void Dispose()
    {

      _logger.Trace($"Slot:{Slot} - Start to dispose");

      // Dispose evnet handler
      if (StreamingProtocol != null)
        StreamingProtocol.OnRecordIsDecoded -= StreamingProtocol_ApplyDecodedRecord;

      // The handler is removed first, so no decoded record reaches AddData during teardown. Raw
      // logging is stopped and flushed before the port and protocol are disposed.
      LogRawData(false);  // Stop raw data logging
      LogManager.Flush(); // Flush all NLog targets and raw data

      StreamingPort?.Dispose();
      StreamingProtocol?.Dispose();
      _logger.Trace($"Slot:{Slot} - Dispose is finished");

    }


    /// <summary>
    /// Is still used within TestBenchDll and TestBenchDll.App
    /// New comments it only calls dispose
    /// </summary>
    public void DisposeMeter()
    {
      Dispose();
    }
    #endregion

    #region GetMeasurementResult
    public List<MeasurementResults> GetAllMeasurementResults(double? refVolume, double? refTimeS
                                                              , bool intermediateMeasurement = false
                                                              , int? channel = null
                                                              , MeasurementDirection dir = MeasurementDirection.FORWARD)
    {

      // For a final result with channel null, every channel must have reached StopMeasurement,
      // because the state is the minimum over all channels.
      if ((!intermediateMeasurement) && (GetMeasurementState(channel) != MeasurementStates.StopMeasurement))
      {
        throw new ApplicationException("Measurement is not completed");
      }

      // Matching uses the exact runtime type, so types derived from ERegisterRecord are not picked
      // as the main channel.
      IMeasurement mainChannelMeasurement = _listOfIMeasurement.FirstOrDefault(m => m.GetType() == typeof(ERegisterRecord));
      if (mainChannelMeasurement == null)
      {
        throw new ApplicationException("Can not find an ongoing measurement");
      }
      mainChannelMeasurement.FlowDirectionforCalculatingVol = MeasurementDirection.FORWARD;
      var listResults = new List<MeasurementResults>();
      var mainMeasurementResults = intermediateMeasurement ? mainChannelMeasurement.GetIntermediateMeasurementResult(refVolume, refTimeS) :
                                                               mainChannelMeasurement.GetFinalMeasurementResult(refVolume, refTimeS);
      listResults.Add(mainMeasurementResults);
      _logger.Info($"Slot:{Slot}, Channel:{ mainChannelMeasurement .GetChannel()} - MeasuredTime({mainMeasurementResults.DutTimeS}s), "
                     + $"MeasuredVolume({mainMeasurementResults.DutVolumeCm}Qm)");
      // Debug only 
      foreach (var iMeasurement in _listOfIMeasurement.Where(m => m.GetType() != typeof(ERegisterRecord)))
      {
        try
        {
          MeasurementResults measurementResults = intermediateMeasurement ? iMeasurement.GetIntermediateMeasurementResult(refVolume, refTimeS) : iMeasurement.GetFinalMeasurementResult(refVolume, refTimeS);
          _logger.Info($"Slot:{Slot}, Channel:{iMeasurement.GetChannel()} - ChannelTime({measurementResults.DutTimeS}s), " + $"ChannelVolume({ measurementResults.DutVolumeCm}Qm)");
          listResults.Add(measurementResults);
        }
        catch (Exception ex)
        {
          _logger.Warn($"Slot:{Slot}, No Results for channel:{iMeasurement.GetChannel()} Ex: {ex.Message}");
          // With an explicit channel, failures on the other channels are only logged. With channel
          // null, any failing channel aborts the whole call.
          if (channel == null)    // Otherwise results should exist
          {
            throw new ApplicationException($"Can not read result from channel:{iMeasurement.GetChannel()}  Ex: {ex.Message}");
          }
        }
      }
      return listResults;
    }

    public MeasurementStates GetCalibrationState()
    {
      return GetMeasurementState();
    }
    public DisplayCodes GetLastProcessState()
    {
      throw new NotImplementedException();
    }
    public MeasurementResults GetMainMeasurementResult(double? refVolume, double? refTimeS
                                                              , bool intermediateMeasurement = false
                                                              , MeasurementDirection dir = MeasurementDirection.FORWARD)
    {
      // GetMeasurementState(0) uses First(), so a missing channel 0 throws
      // InvalidOperationException here instead of the ApplicationException.
      if ((!intermediateMeasurement) && 
          (GetMeasurementState(0) != MeasurementStates.StopMeasurement))
      {
        throw new ApplicationException("Measurement is not completed");
      }

      if (dir != MeasurementDirection.FORWARD)
      {
        _logger.Info($"Slot:{Slot} - Wrong MeasurementDirection no backwards volume for eRegister");        // Not an error
      }

      // Channel 0 keeps failures on other channels from throwing. First() returns the main channel
      // because it is always added to the list before the others.
      return GetAllMeasurementResults(refVolume, refTimeS, intermediateMeasurement, 0, MeasurementDirection.FORWARD).First();
    }

    /// <summary>
    /// Get state of meter object. Generic state. Will be decoded by the object that asks
    /// </summary>
    /// <param name="onlyChannelNr"></param>
    /// <returns>MeasStateValues 0...5</returns>
    public MeasurementStates GetMeasurementState(int? onlyChannelNr = null)
    {
      _logger.Trace($"Slot:{Slot} - Get measurement state");

      if (_listOfIMeasurement.Any() == false)
      {
        return MeasurementStates.Invalid;
      }

      if (onlyChannelNr.HasValue)
      {
        // First() throws InvalidOperationException when no measurement has that channel.
        var result = _listOfIMeasurement.First(f => f.GetChannel() == onlyChannelNr.Value);
        return result.GetMeasurementState();
      }

      // The overall state is the lowest MeasurementState across channels, so it depends on the
      // enum's ordering: the least advanced channel decides.
      return _listOfIMeasurement.Min(m => m.MeasurementState);
    }

    #endregion
    public string GetPcbId()
    {
      return "1";
    }
    #region CalibrationRegion
    public void InitCalibration()
    {
      _logger.Info($"Slot:{Slot} - Init measurement");
      PreMeasurement();
    }



    public void InitMeasurement()
    {
      _logger.Info($"Slot:{Slot} - Init measurement");
      PreMeasurement();
    }

    /// <summary>
    /// Is the general preparation phase with will be reached 
    /// with InitMeasurement and InitCalibration method
    /// </summary>
    private void PreMeasurement()
    {
      if (!SkipPreparationForTestBench)
      {
        // Setting the flag to true beforehand makes even the first call log and wait.
        SkipPreparationForTestBench = true;    // just one time, because TestBench raed register after communication has been established
      }
      else
      {
        WriteLog("Wait on measurement start");
      }

      // InitMeasurement has no case in the setter, so only OnProcessStatusChanged is raised here.
      ProcessStatus = ProcessState.InitMeasurement;
    }
    #endregion

    public bool Login()
    {
      return true;
    }

    public bool Login(string password, bool runImmediately = true, bool skipReadMeterFwAndAssignRegisters = false)
    {
      return true;
    }

    public bool Logout()
    {
      return true;
    }

    /// <summary>
    /// Switch raw data logging on or off
    /// Store all raw bytes between DUT and application SW.
    /// In the first step, this will work for LED streaming protocol
    /// </summary>
    /// <param name="on"></param>
    public void LogRawData(bool on)
    {
      _enableRawDataLogging = on;

      // Store flag within LedSerialPort class
      if (StreamingPort is LedSerialPort ledSerialPort)
      {
        // The flag only takes effect for an LedSerialPort. Other port types keep it only in this
        // class.
        ledSerialPort.RecordStreamingRawData = _enableRawDataLogging;
      }

    }

    private void Measurement_ActionStateHasChanged(object sender, EventArgs e)
    {
      // Every action state change of a measurement writes an Intermediate sync mark into the port
      // receive buffer.
      SyncStreamingBuffer(SyncMarkRecord.Intermediate);
    }
    /// <summary>
    /// Request an intermediate measurement results i.e. on MQTT request every minute
    /// Will be requested always from streaming data and not from register 
    /// </summary>
    public bool RequestIntermediateMeasurementState(int? onlyChannelNr = null)
    {
      _logger.Trace($"Slot:{Slot} - Get measurement state");

      if (_listOfIMeasurement.Any() == false)
      {
        return false;
      }

      // This is tri-state. null means no channel matched yet, and a single non-valid matching
      // channel makes the result false for good. Valid channels still get
      // RequestIntermediateRecord even when another channel turns the result false.
      bool? returnValue = null;
      foreach (var iMeasurement in _listOfIMeasurement)
      {
        if (!(onlyChannelNr.HasValue &&
              (iMeasurement.GetChannel() != onlyChannelNr.Value)))   //  When channel null or only one channel and no match
        {
          if ((iMeasurement.MeasurementState == MeasurementStates.ValidStateMeasurement) ||
              (iMeasurement.MeasurementState == MeasurementStates.ValidStateMeasurementCalc))
          {                                                                              // Wait for valid state
            iMeasurement.RequestIntermediateRecord();
            if (returnValue == null)
            {
              returnValue = true;
            }
          }
          else
          {
            returnValue = false;
          }
        }
      }
      // Reached when onlyChannelNr matches no channel; this is reported as false, the same as a
      // non-valid state.
      if (returnValue == null)
      {
        return false;
      }
      return returnValue.Value;
    }
    #region


    /// <summary>
    /// Calculate calibration factor with prepared data and set it to the meter object
    /// </summary>
    public void SetCalibFactorsAllChannels(bool justLog = false)
    {
      throw new NotImplementedException();
    }
    /// <summary>
    /// Set Text to LCD 
    /// </summary>
    /// <param name="release"></param>
    /// <param name="textInHex"></param>
    public void SetLcdText(bool release, byte[] textInHex)
    {

    }
    /// <summary>
    /// Set process state. Will be used i.e test infrastructure to show python that application will start or is running
    /// </summary>
    /// <param name="newState"></param>
    /// <param name="webRequest"></param>
    public void SetProcessState(DisplayCodes newState, bool webRequest = true)
    {

    }

    public void SetupFromConfigFile(int slot, bool ignoreCorruptedData = true, bool useRequest = true, bool useStreaming = true)
    {
      Slot = slot;

      // Default location that will be set with Init script
      String strFilepathFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"eRegister\SerialConfig.json");
      // The file under the user's ApplicationData folder takes priority. The fallback is
      // SerialConfig.json relative to the current working directory.
      if (File.Exists(strFilepathFile) == false)
      {
        strFilepathFile = System.IO.Path.Combine(@"SerialConfig.json");
        if (File.Exists(strFilepathFile) == false)
        {
          throw new ApplicationException("Configuration file " + strFilepathFile + " not found ");
        }
      }

      var sr = new StreamReader(strFilepathFile);
      var slotConfigs = JsonConvert.DeserializeObject<SlotConfig[]>(sr.ReadToEnd());
      // If the file deserializes to null, as with empty content, setup is skipped without an error
      // and no port is created.
      if (slotConfigs != null)
      {
        var slotConfig = slotConfigs.FirstOrDefault(t => t.Slot == slot);
        if (slotConfig == null)
          throw new ApplicationException($"Slot:{slot} - File " + "SerialConfig.json does not contain valid configuration");

        SetupMagFluxMeter(slot: slot, requestPort: null, streamingPort: slotConfig.Streaming, ignoreCorruptedData: ignoreCorruptedData);
      }

      _logger.Debug($"Slot:{slot} - Configuration loaded");
    }

    private void SetupMagFluxMeter(int slot, PortConfig? requestPort, PortConfig? streamingPort, bool ignoreCorruptedData = true, string password = "")
    {
      Slot = slot;

      if (streamingPort != null)
      {
        // A slot whose Streaming entry is null gets no port and no protocol. Later sync calls then
        // throw.
        var ledTransmitProtocol = new LedTransmitProtocol(streamingPort.Value.PortName);
        string streamingIdent = $"Slot:{Slot}, Port:{streamingPort.Value.PortName}, Protocol:LED";
        // 9600 is the baud rate handed to the LED transmit protocol's port settings.
        StreamingPort = new LedSerialPort(identity: streamingIdent,
          streamingPort.Value.GetSerialPort(), ledTransmitProtocol.GetTransmitPortSettings(9600));

        StreamingProtocol = new StreamingProtocol(instanceIdent: streamingIdent, ignoreCorruptedData);

      }

      // Use updated CurrentActionText  
      SetLogger();

      _logger.Debug($"Slot:{Slot} - Setup done");
    }


    public void StartCalibration()
    {
      StartMeasurement();
    }

    public void StartMeasurement()
    {
      // This replaces the list, so data and results of any earlier run are gone once a new
      // measurement starts.
      _listOfIMeasurement = new List<IMeasurement>
            {
                new BaseMeasurement(Slot: Slot, measurementType: typeof(ERegisterRecord)
                                                       , IntermediateUpdateTimeS: IntermediateUpdateTimeS)
                ,
            };
      foreach (var iMeasurement in _listOfIMeasurement)
      {
        iMeasurement.OnActionStateHasChanged += Measurement_ActionStateHasChanged;
      }

      _logger.Info($"Slot:{Slot} - Start measurement");

      // Status events run before the channels are set to StartMeasurement, so handlers still see
      // the previous channel states. The Start mark is written last.
      ProcessStatus = ProcessState.StartMeasurement;        // OnComms started
      _listOfIMeasurement.ForEach(m => m.MeasurementState = MeasurementStates.StartMeasurement);
      SyncStreamingBuffer(SyncMarkRecord.Start);
    }

    public void StopCalibration()
    {
      StopMeasurement();
    }

    public void StopMeasurement()
    {
      _logger.Info($"Slot:{Slot} - Stop measurement");

      ProcessStatus = ProcessState.StopMeasurement;
      // Channels are set to Finish here, while the final-result check in GetAllMeasurementResults
      // compares against StopMeasurement.
      _listOfIMeasurement.ForEach(m => m.MeasurementState = MeasurementStates.Finish);

      SyncStreamingBuffer(SyncMarkRecord.End);
    }

    #endregion

    #region Internal functions 
    private void AddData(IMeasurementRecord newRecord)
    {
      // Add data to suitable instances
      foreach (var iMeasurement in _listOfIMeasurement)
      {
        // dont add in IMeasurement allowed 
        if ((iMeasurement.GetType() == newRecord.GetType()) && 
            (iMeasurement.GetChannel() == newRecord.GetChannel()))
        {
          iMeasurement.AddData(newRecord);
        }
      }

      // another record during streaming and not intermediately on request
      if (_listOfIMeasurement.All(m => (m.MeasurementState == MeasurementStates.ValidStateMeasurement)) ||
        _listOfIMeasurement.All(m => (m.MeasurementState == MeasurementStates.StopMeasurement)))
      {
        SyncStreamingBuffer(SyncMarkRecord.Streaming);     // No special signalling
      }


    }

    private void SyncStreamingBuffer(SyncMarkRecord markRecord)
    {

      // StartMeasurement, StopMeasurement and AddData end up here, so a slot configured without a
      // streaming port throws on those calls.
      if (StreamingPort == null)
        throw new ApplicationException($"Synchronization not possible due to undefined streaming port");

      StreamingPort.SynchronizeReceiveBuffer(markRecord);
    }

    

    public void TestBenchDispose()
    {
    }
    /// <summary>
    /// Writes common log with NLog
    /// </summary>
    /// <param name="text"></param>
    public void WriteLog(string text)
    {
      _logger.Info($"Slot:{Slot} - {text}");
    }

    /// <summary>
    /// Sets the real logger instance based on changing parameter like ActionText; Will already be set with control activation
    /// </summary>
    private void SetLogger()
    {
      if (_logger != null)
      {
        // Flushing before the swap sends pending entries to the old log target and not to the file
        // of the new name.
        LogManager.Flush();
      }

      var strSerialNumberInfo = string.IsNullOrEmpty(SerialNumber) ? "?" : "_SN" + SerialNumber;

      if (string.IsNullOrEmpty(CurrentActionText))
      {
        // With no action text the name is just "Slot:3", and the raw data log name of the port
        // stays unchanged.
        _logger = NLogHelper.CreateOrGetMultiLogger($"Slot:{Slot}"
                                                        , "", "Meter", "MeterBase", "MeterBase");
      }
      else
      {
        // Example: with Slot 3, SerialNumber "123" and action "Cal", the name is
        // "Slot:3__SN123_Cal". Without a serial number it is "Slot:3_?_Cal".
        _logger = NLogHelper.CreateOrGetMultiLogger($"Slot:{Slot}_{strSerialNumberInfo}_{CurrentActionText}"
                                                        , "Slot", "Meter", "MeterBase", "MeterBase");


        // Special 
        if (StreamingPort is LedSerialPort ledSerialPort)
        {
          var ledRawDataLogFileName = $"LedRawData_Slot_{Slot}_{strSerialNumberInfo}_{CurrentActionText}";
          ledSerialPort.Ident = ledRawDataLogFileName;
          ledSerialPort.RefreshLogger();
        }


      }
    }
    #endregion
    #endregion
    #endregion
  }
}
