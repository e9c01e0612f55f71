using System.Runtime.CompilerServices;
using PaintDotNet.Drawing;
using PaintDotNet.ObjectModel;
using PaintDotNet.UI.Media;

namespace PaintDotNet.Resources;

/// <summary>
/// Device bitmaps of image resources, for drawing them through a drawing context (the tabbed
/// dialog's section icons). Each resource's bitmap is made once, frozen, and kept while the
/// resource lives.
/// </summary>
internal static class ImageResourceUtil
{
    private static readonly ConditionalWeakTable<ImageResource, DeviceBitmap> deviceBitmaps = new();

    public static DeviceBitmap GetDeviceBitmap(ImageResource imageResource)
    {
        return deviceBitmaps.GetValue(
            imageResource,
            static ir => ir.Reference.ToDeviceBitmap().EnsureFrozen());
    }
}
