using System;
using System.Buffers.Binary;
using System.IO;

namespace PaintDotNet.Data;

/// <summary>
/// Reads integers from a stream in a given byte order (a TIFF/EXIF blob's "II" or "MM"), at a
/// position that the caller may move.
/// </summary>
internal sealed class EndianBinaryReader
    : IDisposable
{
    private readonly Stream stream;
    private readonly bool leaveOpen;

    public Endianness Endianness { get; }

    public long Length => this.stream.Length;

    public long Position
    {
        get => this.stream.Position;
        set => this.stream.Position = value;
    }

    public EndianBinaryReader(Stream stream, Endianness endianness, bool leaveOpen = false)
    {
        ArgumentNullException.ThrowIfNull(stream);
        this.stream = stream;
        this.Endianness = endianness;
        this.leaveOpen = leaveOpen;
    }

    public ushort ReadUInt16()
    {
        Span<byte> bytes = stackalloc byte[2];
        this.stream.ReadExactly(bytes);
        return this.Endianness == Endianness.Big ? BinaryPrimitives.ReadUInt16BigEndian(bytes) : BinaryPrimitives.ReadUInt16LittleEndian(bytes);
    }

    public uint ReadUInt32()
    {
        Span<byte> bytes = stackalloc byte[4];
        this.stream.ReadExactly(bytes);
        return this.Endianness == Endianness.Big ? BinaryPrimitives.ReadUInt32BigEndian(bytes) : BinaryPrimitives.ReadUInt32LittleEndian(bytes);
    }

    /// <summary>
    /// Reads count bytes as they stand in the stream (no byte order applies to them).
    /// </summary>
    public byte[] ReadBytes(int count)
    {
        byte[] bytes = new byte[count];
        this.stream.ReadExactly(bytes);
        return bytes;
    }

    public void Dispose()
    {
        if (!this.leaveOpen)
        {
            this.stream.Dispose();
        }
    }
}
