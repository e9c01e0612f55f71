/*
 * Wraps a native Direct2D image brush behind IImageBrush. Each property accessor and method
 * acquires a self handle for the length of the call, reaches the native ID2D1ImageBrush through
 * it, and converts between managed and Direct2D types on the way in and out. Extend and
 * interpolation modes pass as plain enum casts, the source rectangle goes through CastOperators,
 * and images cross as COM pointers held in ComPtr locals.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.IO;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System.Numerics;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

using DX = TerraFX.Interop.DirectX;
using Windows = TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl<ID2D1ImageBrush>]
internal partial class D2D1ImageBrush
    : D2D1Brush,
      IImageBrush
{
    /// <summary>
    /// ID2D1ImageBrush derives from ID2D1Brush in Direct2D, so the base class gets the same object
    /// seen through its brush interface.
    /// </summary>
    public unsafe D2D1ImageBrush(ID2D1ImageBrush* pObject)
        : base((ID2D1Brush*)(PID2D1ImageBrush)pObject)
    {
    }

    public unsafe ExtendMode ExtendModeX
    {
        get
        {
            using var self = AcquireSelfHandle();
            // The enum cast maps by number, so ExtendMode must keep the same numeric values as
            // D2D1_EXTEND_MODE; the same holds for the Y axis and for InterpolationMode.
            return (ExtendMode)self.pD2D1ImageBrush->GetExtendModeX();
        }

        set
        {
            using var self = AcquireSelfHandle();
            self.pD2D1ImageBrush->SetExtendModeX((D2D1_EXTEND_MODE)value);
        }
    }

    public unsafe ExtendMode ExtendModeY
    {
        get
        {
            using var self = AcquireSelfHandle();
            return (ExtendMode)self.pD2D1ImageBrush->GetExtendModeY();
        }

        set
        {
            using var self = AcquireSelfHandle();
            self.pD2D1ImageBrush->SetExtendModeY((D2D1_EXTEND_MODE)value);
        }
    }

    public unsafe InterpolationMode InterpolationMode
    {
        get
        {
            using var self = AcquireSelfHandle();
            return (InterpolationMode)self.pD2D1ImageBrush->GetInterpolationMode();
        }

        set
        {
            using var self = AcquireSelfHandle();
            self.pD2D1ImageBrush->SetInterpolationMode((D2D1_INTERPOLATION_MODE)value);
        }
    }

    public unsafe RectFloat SourceRectangle
    {
        get
        {
            using var self = AcquireSelfHandle();
            D2D_RECT_F rect;
            self.pD2D1ImageBrush->GetSourceRectangle(&rect);
            return (RectFloat)CastOperators.__cast(in rect);
        }

        set
        {
            using var self = AcquireSelfHandle();
            D2D_RECT_F rect = (D2D_RECT_F)CastOperators.__cast(in value);
            self.pD2D1ImageBrush->SetSourceRectangle(&rect);
        }
    }

    public unsafe IDeviceImage GetImage()
    {
        using var self = AcquireSelfHandle();
        using ComPtr<ID2D1Image> image = default;
        // GetImage writes an owned reference into the ComPtr, and the using declaration releases
        // that reference when the method returns.
        self.pD2D1ImageBrush->GetImage(image.GetAddressOf());
        return ComObjectRef.CreateRef<IDeviceImage>(image.Get());
    }

    public unsafe void SetImage(IDeviceImage image)
    {
        using var self = AcquireSelfHandle();
        {
            ComPtr<ID2D1Image> d2d1Image = default;

            // The try/finally releases the reference taken from the managed image even when
            // ThrowOnError throws.
            try
            {
                ComObject.GetIUnknown(image, &d2d1Image)
                         .ThrowOnError();
                self.pD2D1ImageBrush->SetImage(d2d1Image);
            }
            finally
            {
                d2d1Image.Dispose();
            }
        }
    }
}
