using System;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments;

namespace Jaltelio.Common.Hardware.Interfaces.Protocols.ProtocolCore
{
  /// <summary>
  /// Decodes the bytes of a port into records
  /// </summary>
  public interface IProtocol
  {
    /// <summary>
    /// Raised with bytes the protocol sends to the port
    /// </summary>
    event EventHandler<BasePortDataEventArgs> OnRecordReadyToSend;

    /// <summary>
    /// Append received bytes and decode the records they complete
    /// </summary>
    void FillDecodingBuffer(BasePortDataEventArgs rawData);
  }
}
