using System;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using NLog;
using Jaltelio.Common.CommonCore.Consts;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments;
using Jaltelio.Common.Hardware.Interfaces.Protocols.TransmitProtocol;
using Jaltelio.Common.Utils.Logging;

namespace Jaltelio.Common.Hardware.Interfaces.Ports.SerialPorts
{
  /// <summary>
  /// Serial port of the LED head; can log all raw data it receives
  /// </summary>
  public class LedSerialPort : IPort
  {
    #region Properties and fields
    private readonly SerialPort _serialPort;
    private ILogger _rawDataLogger;
    private readonly object _syncLock = new object();
    private int _syncCount;             // Start, Intermediate and End marks so far

    /// <summary>
    /// Name of the raw data log
    /// </summary>
    public string Ident { get; set; }

    /// <summary>
    /// Write every received chunk and every sync mark to the raw data log
    /// </summary>
    public bool RecordStreamingRawData { get; set; }

    public event EventHandler<BasePortDataEventArgs> OnRawRecordReceived;
    #endregion

    public LedSerialPort(string identity, SerialPort serialPort, TransmitPortSettings settings)
    {
      Ident = identity;
      _serialPort = serialPort;
      _serialPort.PortName = settings.PortName;
      _serialPort.BaudRate = settings.BaudRate;
      _serialPort.DataBits = settings.DataBits;
      _serialPort.Parity = settings.Parity;
      _serialPort.StopBits = settings.StopBits;
      // The logger is named after Ident. After changing Ident, call RefreshLogger again or raw
      // data keeps going to the old log.
      RefreshLogger();
    }

    #region Methods
    /// <summary>
    /// Raw data logger named after Ident
    /// </summary>
    public void RefreshLogger()
    {
      _rawDataLogger = NLogHelper.CreateOrGetMultiLogger(Ident, "");
    }

    public string GetPortName()
    {
      return _serialPort.PortName;
    }

    public bool IsOpen()
    {
      return _serialPort.IsOpen;
    }

    /// <summary>
    /// Open the port and raise every chunk it receives until it is closed
    /// </summary>
    public void Open()
    {
      _serialPort.Open();
      _serialPort.DiscardInBuffer();    // Nothing streamed before the port was opened
      // Background thread, so it does not keep the process alive. It ends when a read throws, e.g.
      // after Dispose.
      new Thread(ReadLoop) { IsBackground = true }.Start();
    }

    public void PortWrite(byte[] data)
    {
      _serialPort.Write(data, 0, data.Length);
    }

    /// <summary>
    /// Start, Intermediate and End discard the unread bytes and the bytes read but not yet raised,
    /// so that the next record is younger than the call
    /// </summary>
    public void SynchronizeReceiveBuffer(SyncMarkRecord markRecord)
    {
      lock (_syncLock)
      {
        if (RecordStreamingRawData)
          _rawDataLogger.Info($"SyncMark:{markRecord}");

        if (markRecord != SyncMarkRecord.Streaming)
        {
          // Counting the mark lets ReadLoop drop a chunk that was read before the mark but not yet
          // raised.
          _serialPort.DiscardInBuffer();
          _syncCount++;
        }
      }
    }

    private void ReadLoop()
    {
      var buffer = new byte[4096];
      try
      {
        while (true)
        {
          var count = _serialPort.BaseStream.Read(buffer, 0, buffer.Length);
          // Taken before the lock: if a mark gets the lock first, the counts differ and the chunk
          // is dropped as older than the mark.
          var syncCount = _syncCount;

          lock (_syncLock)
          {
            if (syncCount != _syncCount)
              continue;     // Read before a mark: older than it

            if (RecordStreamingRawData)
              _rawDataLogger.Info(Encoding.ASCII.GetString(buffer, 0, count).TrimEnd('\r', '\n'));

            // A new list per chunk, because buffer is overwritten by the next Read.
            OnRawRecordReceived?.Invoke(this, new BasePortDataEventArgs(buffer.Take(count).ToList()));
          }
        }
      }
      catch (Exception ex)
      {
        // Port closed with Dispose or lost
        _rawDataLogger.Debug($"Reading stopped: {ex.Message}");
      }
    }

    public void Dispose()
    {
      // Closing the port makes the pending Read throw, which ends ReadLoop.
      _serialPort.Dispose();
    }
    #endregion
  }
}
