namespace PaintDotNet;

/// <summary>
/// Helpers for 32-bit integers; here, shared boxes for the small values (-1 to 255) that indices,
/// counts and flags mostly take.
/// </summary>
internal static partial class Int32Util
{
    private const int minCachedBox = -1;
    private const int maxCachedBox = 255;

    private static readonly object[] boxes = CreateBoxes();

    private static object[] CreateBoxes()
    {
        object[] result = new object[maxCachedBox - minCachedBox + 1];

        for (int i = 0; i < result.Length; ++i)
        {
            result[i] = minCachedBox + i;
        }

        return result;
    }

    public static object GetBoxed(int value)
    {
        return value is >= minCachedBox and <= maxCachedBox
            ? boxes[value - minCachedBox]
            : value;
    }
}
