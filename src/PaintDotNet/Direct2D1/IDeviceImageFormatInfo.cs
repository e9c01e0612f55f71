/*
 * Describes a device image's format through its alpha mode and the color context it carries.
 */
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.DirectX;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    public interface IDeviceImageFormatInfo
        : IInternalImpl
    {
        AlphaMode AlphaMode { get; }

        IDeviceColorContext ColorContext { get; }
    }
}
