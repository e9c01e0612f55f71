namespace PaintDotNet;

internal static partial class Int32Util
{
    /// <summary>
    /// The largest of four values (PaddingExtensions.Max takes it over a padding's four sides).
    /// </summary>
    public static int Max(int a, int b, int c, int d)
    {
        return Math.Max(Math.Max(a, b), Math.Max(c, d));
    }
}
