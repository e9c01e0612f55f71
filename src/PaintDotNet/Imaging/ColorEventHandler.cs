/*
 * Generic handler for color events whose color type is an unmanaged pixel-info struct.
 */
namespace PaintDotNet.Imaging;

internal delegate void ColorEventHandler<TColor>(object sender, ColorEventArgs<TColor> ce)
    where TColor : unmanaged, INaturalPixelInfo;
