/*
 * Declares the events a meter raises to the test bench, all plain EventHandler with no event data
 * beyond the sender.
 */
using System;

namespace Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore
{
  /// <summary>
  /// Events a meter raises to the test bench
  /// </summary>
  public interface IMeterEvents
  {
    event EventHandler OnProcessStatusChanged;
    event EventHandler OnErrorStatusChanged;
    event EventHandler OnInitCompleted;
    event EventHandler OnMeasurementInitCompleted;
    event EventHandler OnMeasurementCompleted;
    event EventHandler OnCalibInitCompleted;
    event EventHandler OnCalibCompleted;
    event EventHandler OnDisposeCompleted;
  }
}
