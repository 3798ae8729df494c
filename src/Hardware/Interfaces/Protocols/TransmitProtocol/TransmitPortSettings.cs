using System.IO.Ports;

namespace Jaltelio.Common.Hardware.Interfaces.Protocols.TransmitProtocol
{
  /// <summary>
  /// Serial settings a transmit protocol needs on its port
  /// </summary>
  public struct TransmitPortSettings
  {
    /// <summary>
    /// LedSerialPort copies these into its SerialPort once, in its constructor; as a struct, later
    /// changes do not reach the port.
    /// </summary>
    public string PortName { get; set; }
    public int BaudRate { get; set; }
    public int DataBits { get; set; }
    public Parity Parity { get; set; }
    public StopBits StopBits { get; set; }
  }
}
