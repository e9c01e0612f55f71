using System.IO;
using System.IO.Hashing;

namespace PaintDotNet.IO;

/// <summary>
/// The CRC-32 of a stream's bytes from its position to its end (the plugins' raw data cache keeps
/// one with each cached file to check it when read back).
/// </summary>
internal static class Crc32Util
{
    public static uint FromStream(Stream stream)
    {
        Crc32 crc = new();
        crc.Append(stream);
        return crc.GetCurrentHashAsUInt32();
    }
}
