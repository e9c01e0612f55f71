/*
 * Wraps a native Direct2D ink style, which holds a nib shape and a nib transform, behind
 * IDeviceInkStyle. Each accessor acquires a self handle and forwards to the matching ID2D1InkStyle
 * getter or setter.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.IO;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using DX = TerraFX.Interop.DirectX;

#pragma warning disable IDE0059 // Unnecessary expression value

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl<ID2D1InkStyle>]
internal partial class D2D1InkStyle
    : D2D1Resource,
      IDeviceInkStyle
{
    public unsafe D2D1InkStyle(ID2D1InkStyle* pObject)
        : base((ID2D1Resource*)(PID2D1InkStyle)pObject)
    {
    }

    public unsafe InkNibShape NibShape
    {
        get
        {
            using var self = AcquireSelfHandle();
            // InkNibShape must keep the numeric values of D2D1_INK_NIB_SHAPE, since the cast maps
            // by number.
            return (InkNibShape)self.pD2D1InkStyle->GetNibShape();
        }

        set
        {
            using var self = AcquireSelfHandle();
            self.pD2D1InkStyle->SetNibShape((D2D1_INK_NIB_SHAPE)value);
        }
    }

    public unsafe Rendering.Matrix3x2Float NibTransform
    {
        get
        {
            using var self = AcquireSelfHandle();
            Rendering.Matrix3x2Float matrix;
            // Direct2D writes straight into the managed matrix through a cast pointer, so
            // Matrix3x2Float must match D2D_MATRIX_3X2_F in layout.
            self.pD2D1InkStyle->GetNibTransform((DX.D2D_MATRIX_3X2_F*)&matrix);
            return matrix;
        }

        set
        {
            using var self = AcquireSelfHandle();
            self.pD2D1InkStyle->SetNibTransform((DX.D2D_MATRIX_3X2_F*)&value);
        }
    }
}
