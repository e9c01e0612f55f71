namespace PaintDotNet.Direct2D1;

internal static unsafe partial class CD2D1SvgCcwUtil
{
    /// <summary>
    /// The form the SVG element wrapper uses: a null string fails validation under the name of
    /// this parameter.
    /// </summary>
    public static string ReadString(char* value)
    {
        return ReadString(value, nameof(value));
    }
}
