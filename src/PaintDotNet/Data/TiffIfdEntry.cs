using PaintDotNet.Imaging;

namespace PaintDotNet.Data;

/// <summary>
/// One 12-byte entry of a TIFF image file directory: the tag, the value's type, the number of
/// values, and the offset of the values (or the values themselves when they fit in 4 bytes).
/// </summary>
internal readonly struct TiffIfdEntry
{
    public ushort Tag { get; }

    public ExifValueType Type { get; }

    public uint Count { get; }

    public uint Offset { get; }

    /// <summary>
    /// Reads the entry at the reader's position and moves the reader past it.
    /// </summary>
    public TiffIfdEntry(EndianBinaryReader reader)
    {
        this.Tag = reader.ReadUInt16();
        this.Type = (ExifValueType)reader.ReadUInt16();
        this.Count = reader.ReadUInt32();
        this.Offset = reader.ReadUInt32();
    }
}
