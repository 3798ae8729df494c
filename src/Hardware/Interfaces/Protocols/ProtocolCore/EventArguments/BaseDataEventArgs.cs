/*
 * Carries one decoded record as an untyped object; receivers cast it, as the streaming protocol
 * tests cast it to ERegisterRecord.
 */
using System;

namespace Jaltelio.Common.Hardware.Interfaces.Protocols.ProtocolCore.EventArguments
{
  /// <summary>
  /// Record decoded by a protocol
  /// </summary>
  public class BaseDataEventArgs : EventArgs
  {
    private readonly object _eventData;

    public BaseDataEventArgs(object eventData)
    {
      _eventData = eventData;
    }

    public object GetEventData()
    {
      return _eventData;
    }
  }
}
