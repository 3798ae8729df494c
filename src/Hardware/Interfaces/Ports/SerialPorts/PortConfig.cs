using System.IO.Ports;

namespace Jaltelio.Common.Hardware.Interfaces.Ports.SerialPorts
{
  /// <summary>
  /// Serial port of a slot as given in SerialConfig.json
  /// </summary>
  public struct PortConfig
  {
    public string PortName { get; set; }

    public SerialPort GetSerialPort()
    {
      // Only the name is set here; LedSerialPort's constructor sets baud rate and framing.
      return new SerialPort(PortName);
    }
  }
}
