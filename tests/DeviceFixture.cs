/*
 * Starts an external device process on a temporary port path for the meter tests, blocks until
 * that path exists, and on dispose kills the process and deletes the path.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Jaltelio.Common.Tests
{
  /// <summary>
  /// Runs the eRegister device stand-in (stubs/eregister-device) for the meter's tests
  /// </summary>
  public class DeviceFixture : IDisposable
  {
    public const double FlowM3h = 3.6;
    /// <summary>
    /// The process id in the name keeps concurrent test runs apart.
    /// </summary>
    public static readonly string PortPath = Path.Combine(Path.GetTempPath(), $"eregister-test-{Environment.ProcessId}");
    private readonly Process _device;

    public DeviceFixture()
    {
      _device = Process.Start("python3", $"{Path.Combine(AppContext.BaseDirectory, "eregister-device")} {PortPath} {FlowM3h} 0.1");
      while (!File.Exists(PortPath))
      {
        Thread.Sleep(20);
      }
    }

    public void Dispose()
    {
      _device.Kill();
      File.Delete(PortPath);
    }
  }
}
