using Jaltelio.Common.Hardware.Interfaces.Ports.SerialPorts;

namespace Jaltelio.Common.Hardware.WaterMeter.ERegister.DataPackages
{
  /// <summary>
  /// Ports of one test bench slot, read from SerialConfig.json
  /// </summary>
  public class SlotConfig
  {
    public int Slot { get; set; }
    /// <summary>
    /// Null when the slot has no streaming port in the file.
    /// </summary>
    public PortConfig? Streaming { get; set; }
  }
}
