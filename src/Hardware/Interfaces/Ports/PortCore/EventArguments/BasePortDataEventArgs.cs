using System;
using System.Collections.Generic;

namespace Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments
{
  /// <summary>
  /// Bytes received from or to be sent to a port
  /// </summary>
  public class BasePortDataEventArgs : EventArgs
  {
    private readonly List<byte> _data;

    public BasePortDataEventArgs(List<byte> data)
    {
      // The list is kept, not copied, so a change by the sender or a handler shows in every
      // GetData call.
      _data = data;
    }

    public List<byte> GetData()
    {
      return _data;
    }
  }
}
