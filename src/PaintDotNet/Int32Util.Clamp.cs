namespace PaintDotNet;

internal static partial class Int32Util
{
    /// <summary>
    /// The value limited to 0..255: below 0 gives 0, above 255 gives 255.
    /// </summary>
    public static byte ClampToByte(int value)
    {
        if (value < 0)
        {
            return 0;
        }
        else if (value > 255)
        {
            return 255;
        }
        else
        {
            return (byte)value;
        }
    }
}
