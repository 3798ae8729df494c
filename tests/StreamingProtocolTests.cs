/*
 * Feeds ASCII chunks into StreamingProtocol and collects the records it raises, checking line
 * reassembly and how ignoreCorruptedData filters records.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments;
using Jaltelio.Common.Hardware.WaterMeter.ERegister.DataPackages.MeasurementRecords;
using Jaltelio.Common.Hardware.WaterMeter.eRegister.Protocols.StreamingProtocol;
using Xunit;

namespace Jaltelio.Common.Tests
{
  public class StreamingProtocolTests
  {
    private static List<ERegisterRecord> Decode(bool ignoreCorruptedData, params string[] chunks)
    {
      var records = new List<ERegisterRecord>();
      var protocol = new StreamingProtocol("Test", ignoreCorruptedData);
      protocol.OnRecordIsDecoded += (o, e) => records.Add((ERegisterRecord)e.GetEventData());
      foreach (var chunk in chunks)
      {
        protocol.FillDecodingBuffer(new BasePortDataEventArgs(Encoding.ASCII.GetBytes(chunk).ToList()));
      }
      return records;
    }

    [Fact]
    public void DecodesLinesSplitOverChunksAndSeveralInOneChunk()
    {
      // The first line is split over two chunks and the third over the last two; the second chunk
      // completes two lines, and both \r\n and \n end a line.
      var records = Decode(true, "1000;0.00041", "67;10\r\n2000;0.0008333;1C\n3000;0.0012500;", "10\r\n");

      Assert.Equal(new[] { 1.0, 2.0, 3.0 }, records.Select(r => r.TimeS));
      Assert.Equal(new[] { 0.0004167, 0.0008333, 0.00125 }, records.Select(r => r.VolumeCm));
    }

    [Theory]
    [InlineData(true, new[] { true })]
    [InlineData(false, new[] { false, false, true })]
    public void CorruptedLinesAreDroppedOrRaisedNotValid(bool ignoreCorruptedData, bool[] valid)
    {
      // The first line carries a checksum that does not match, the second lacks the checksum
      // field, only the third is valid; with ignoreCorruptedData only that one is raised.
      var records = Decode(ignoreCorruptedData, "2000;0.0008333;1D\n", "2000;0.0008333\n", "2000;0.0008333;1C\n");

      Assert.Equal(valid, records.Select(r => r.IsValid));
    }
  }
}
