namespace PaintDotNet.Interop;

/// <summary>
/// Reads null-terminated strings held in fixed-size character buffers (LOGFONTW's face name and
/// the like).
/// </summary>
internal static class CharSpanExtensions
{
    /// <summary>
    /// The number of characters before the first null, or the span's length when it holds no null.
    /// </summary>
    public static int GetStringLength(this ReadOnlySpan<char> span)
    {
        int index = span.IndexOf('\0');
        return index < 0 ? span.Length : index;
    }
}
