/*
 * Exposes one float-typed property bag key, created once and named after its property, for an
 * image quality setting.
 */
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System.Runtime;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

public static class HeifEncoderOptions
{
    public static PropertyBagKey<float> ImageQuality
    {
        get;
    }
        = PropertyBagKey.Create<float>(nameof(ImageQuality));
}
