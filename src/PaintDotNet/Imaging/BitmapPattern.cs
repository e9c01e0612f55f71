namespace PaintDotNet.Imaging;

/// <summary>
/// A signature by which a decoder recognizes its files: the bytes at <see cref="Position"/> (from
/// the start of the stream, or from its end when <see cref="EndOfStream"/> is set), masked
/// bitwise with <see cref="Mask"/> before the comparison. Pattern and Mask have the same length.
/// </summary>
public sealed class BitmapPattern
{
    private readonly byte[] pattern;
    private readonly byte[] mask;

    public long Position { get; }

    public IReadOnlyList<byte> Pattern => this.pattern;

    public IReadOnlyList<byte> Mask => this.mask;

    public bool EndOfStream { get; }

    /// <summary>
    /// Copies <paramref name="length"/> bytes from each of the two buffers, which need not outlive
    /// this call.
    /// </summary>
    public unsafe BitmapPattern(long position, byte* pattern, byte* mask, int length, bool endOfStream)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(length);
        this.Position = position;
        this.pattern = new ReadOnlySpan<byte>(pattern, length).ToArray();
        this.mask = new ReadOnlySpan<byte>(mask, length).ToArray();
        this.EndOfStream = endOfStream;
    }
}
