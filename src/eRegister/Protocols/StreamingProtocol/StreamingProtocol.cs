using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments;
using Jaltelio.Common.Hardware.Interfaces.Protocols.ProtocolCore;
using Jaltelio.Common.Hardware.Interfaces.Protocols.ProtocolCore.EventArguments;
using Jaltelio.Common.Hardware.WaterMeter.ERegister.DataPackages.MeasurementRecords;

namespace Jaltelio.Common.Hardware.WaterMeter.eRegister.Protocols.StreamingProtocol
{
  /// <summary>
  /// Decodes the records the eRegister streams through its LED:
  /// one ASCII line "time in ms;volume in m³;checksum" per record
  /// </summary>
  public class StreamingProtocol : IProtocol, IDisposable
  {
    private readonly bool _ignoreCorruptedData;
    /// <summary>
    /// Keeps the bytes of an unfinished line between calls, so a line split over chunks is decoded
    /// once complete.
    /// </summary>
    private readonly List<byte> _decodingBuffer = new List<byte>();

    /// <summary>
    /// Never raised: the streaming protocol sends nothing
    /// </summary>
    public event EventHandler<BasePortDataEventArgs> OnRecordReadyToSend;

    /// <summary>
    /// Raised with every decoded ERegisterRecord
    /// </summary>
    public event EventHandler<BaseDataEventArgs> OnRecordIsDecoded;

    /// <param name="ignoreCorruptedData">Drop corrupted records instead of raising them as not valid</param>
    public StreamingProtocol(string instanceIdent, bool ignoreCorruptedData = true)
    {
      _ignoreCorruptedData = ignoreCorruptedData;
    }

    public void FillDecodingBuffer(BasePortDataEventArgs rawData)
    {
      _decodingBuffer.AddRange(rawData.GetData());

      int lineEnd;
      // Every complete line is decoded; bytes after the last '\n' wait for the next chunk.
      while ((lineEnd = _decodingBuffer.IndexOf((byte)'\n')) >= 0)
      {
        // Trimming '\r' accepts both "\r\n" and "\n" line ends.
        var line = Encoding.ASCII.GetString(_decodingBuffer.GetRange(0, lineEnd).ToArray()).TrimEnd('\r');
        // Removed before decoding, so a corrupted line is dealt with once and never blocks the
        // buffer.
        _decodingBuffer.RemoveRange(0, lineEnd + 1);

        var record = DecodeLine(line);
        // With ignoreCorruptedData false, a corrupted line is raised with IsValid false and zero
        // values.
        if (record.IsValid || !_ignoreCorruptedData)
          OnRecordIsDecoded?.Invoke(this, new BaseDataEventArgs(record));
      }
    }

    /// <summary>
    /// Checksum is the XOR of every byte before the last ';' as two upper-case hex digits
    /// </summary>
    private static ERegisterRecord DecodeLine(string line)
    {
      var fields = line.Split(';');
      long timeMs;
      double volumeCm;
      // Time must be digits only, with no sign or spaces; volume allows a decimal point but no
      // sign or exponent.
      if ((fields.Length == 3) &&
          long.TryParse(fields[0], NumberStyles.None, CultureInfo.InvariantCulture, out timeMs) &&
          double.TryParse(fields[1], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out volumeCm))
      {
        byte checksum = 0;
        // Rebuilt from the fields, giving the same bytes as the line up to its last ';'.
        foreach (var b in Encoding.ASCII.GetBytes(fields[0] + ";" + fields[1]))
        {
          checksum ^= b;
        }
        // Compared as text: lower-case hex or a single digit does not match.
        if (fields[2] == checksum.ToString("X2"))
          return new ERegisterRecord(timeMs / 1000.0, volumeCm, true);
      }
      return new ERegisterRecord(0, 0, false);
    }

    /// <summary>
    /// Clear the decoding buffer
    /// </summary>
    public void Dispose()
    {
      _decodingBuffer.Clear();
    }
  }
}
