namespace PaintDotNet.Imaging;

internal sealed partial class ColorProfile
{
}
