/*
 * Exposes a managed IDeviceInkStyle to native Direct2D callers as an ID2D1InkStyle COM callable
 * wrapper, with each call forwarded to the object returned by GetObject. The nib transform crosses
 * over as reinterpreted bits and the nib shape as an enum cast by numeric value. Each call catches
 * any exception and hands it to ExceptionTunnel rather than letting it unwind into native code. A
 * module initializer registers the wrapper factory when the module loads.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Windows;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1InkStyle, IDeviceInkStyle>]
internal partial struct CD2D1InkStyleCcw : ID2D1InkStyle.Interface
{
    public unsafe void GetFactory(ID2D1Factory** factory)
    {
        CD2D1ResourceCcw.GetFactoryImpl<CD2D1InkStyleCcw>(ref this, factory);
    }

    public unsafe void SetNibTransform(D2D_MATRIX_3X2_F* transform)
    {
        try
        {
            Validate.IsNotNull(transform);
            // The pointer cast reads the native matrix directly as a Matrix3x2Float, so both
            // matrix types must keep the same layout.
            GetObject().NibTransform = *(Matrix3x2Float*)transform;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public unsafe void GetNibTransform(D2D_MATRIX_3X2_F* transform)
    {
        try
        {
            Validate.IsNotNull(transform);
            *transform = Unsafe.BitCast<Matrix3x2Float, D2D_MATRIX_3X2_F>(GetObject().NibTransform);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public void SetNibShape(D2D1_INK_NIB_SHAPE nibShape)
    {
        try
        {
            GetObject().NibShape = (InkNibShape)nibShape;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public D2D1_INK_NIB_SHAPE GetNibShape()
    {
        try
        {
            return (D2D1_INK_NIB_SHAPE)GetObject().NibShape;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            // On failure the native caller gets the zero value of D2D1_INK_NIB_SHAPE, and the
            // exception is kept only in ExceptionTunnel.
            return default;
        }
    }


    /// <summary>
    /// Runs when the module loads, so the factory is registered before any wrapper is requested.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        Guid iid = __uuidof<ID2D1InkStyle>();
        Guid resourceIid = __uuidof<ID2D1Resource>();
        ComObject.RegisterCcwFactory<CD2D1InkStyleCcw, IDeviceInkStyle>(iid, resourceIid);
    }
}
