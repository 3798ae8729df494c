using System.IO.Ports;

namespace Jaltelio.Common.Hardware.Interfaces.Protocols.TransmitProtocol
{
  /// <summary>
  /// Transmission through the LED head of the meter
  /// </summary>
  public class LedTransmitProtocol
  {
    private readonly string _portName;

    public LedTransmitProtocol(string portName)
    {
      _portName = portName;
    }

    /// <summary>
    /// Port settings of the LED head: 8 data bits, no parity, one stop bit
    /// </summary>
    public TransmitPortSettings GetTransmitPortSettings(int baudRate)
    {
      // The port name is fixed by the constructor; only the baud rate varies per call.
      return new TransmitPortSettings
      {
        PortName = _portName,
        BaudRate = baudRate,
        DataBits = 8,
        Parity = Parity.None,
        StopBits = StopBits.One
      };
    }
  }
}
