using System;
using Jaltelio.Common.CommonCore.Consts;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments;

namespace Jaltelio.Common.Hardware.Interfaces.Ports.PortCore
{
  /// <summary>
  /// Physical port between the device and the protocol
  /// </summary>
  public interface IPort : IDisposable
  {
    /// <summary>
    /// Raised with every chunk of bytes received
    /// </summary>
    event EventHandler<BasePortDataEventArgs> OnRawRecordReceived;

    string GetPortName();
    bool IsOpen();
    /// <summary>
    /// LedSerialPort raises OnRawRecordReceived from Open on, on its own thread.
    /// </summary>
    void Open();
    void PortWrite(byte[] data);

    /// <summary>
    /// Synchronize the receive buffer with the measurement, so that the next record is younger than the call
    /// </summary>
    void SynchronizeReceiveBuffer(SyncMarkRecord markRecord);
  }
}
