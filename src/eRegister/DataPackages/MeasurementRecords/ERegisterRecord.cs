using System.Globalization;
using Jaltelio.Common.Metrology.Measurements;

namespace Jaltelio.Common.Hardware.WaterMeter.ERegister.DataPackages.MeasurementRecords
{
  /// <summary>
  /// One record streamed by the eRegister
  /// </summary>
  public class ERegisterRecord : IMeasurementRecord
  {
    public double TimeS { get; }

    public double VolumeCm { get; }

    /// <summary>
    /// False when the record is corrupted
    /// </summary>
    public bool IsValid { get; }

    public ERegisterRecord(double timeS, double volumeCm, bool isValid)
    {
      TimeS = timeS;
      VolumeCm = volumeCm;
      // StreamingProtocol builds not valid records with time and volume 0.
      IsValid = isValid;
    }

    /// <summary>
    /// The eRegister streams one channel
    /// </summary>
    public int GetChannel()
    {
      return 0;
    }

    public override string ToString()
    {
      // Invariant culture, so the decimal separator is "." on every locale.
      return string.Format(CultureInfo.InvariantCulture, "eRegister record Time:{0}s, Volume:{1}Qm, Valid:{2}", TimeS, VolumeCm, IsValid);
    }
  }
}
