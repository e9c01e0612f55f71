/*
 * Implements the ID2D1SvgGlyphStyle methods by translating native arguments into calls on the
 * wrapped ISvgGlyphStyle. Incoming brush pointers are wrapped as IDeviceBrush references that last
 * only for the call, and outgoing managed brushes are converted back to ID2D1Brush pointers.
 * Managed exceptions go to ExceptionTunnel; methods with an HRESULT return its code, and the
 * others return nothing or 0. A module initializer registers the wrapper factory for
 * ID2D1SvgGlyphStyle together with ID2D1Resource.
 */
using System;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System.Runtime.InteropServices;

// Auto-generated COM Callable Wrapper (CCW) implementation
namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<TerraFX.Interop.DirectX.ID2D1SvgGlyphStyle, ISvgGlyphStyle>]
internal unsafe partial struct CD2D1SvgGlyphStyleCcw
    : TerraFX.Interop.DirectX.ID2D1SvgGlyphStyle.Interface,
      TerraFX.Interop.DirectX.ID2D1Resource.Interface,
      TerraFX.Interop.Windows.IUnknown.Interface,
      TerraFX.Interop.INativeGuid,
      IComCallableWrapper<ISvgGlyphStyle>,
      IComGetObject<ISvgGlyphStyle>
{
    public void GetFactory(TerraFX.Interop.DirectX.ID2D1Factory** factory)
        => CD2D1ResourceCcw.GetFactoryImpl<CD2D1SvgGlyphStyleCcw>(ref this, factory);

    public TerraFX.Interop.Windows.HRESULT SetFill(TerraFX.Interop.DirectX.ID2D1Brush* brush)
    {
        try
        {
            // brush2 is disposed when the method returns, whether SetFill succeeds or throws.
            using var brush2 = ComObjectRef.CreateRef<IDeviceBrush>(brush);
            GetObject().SetFill(brush2);
            return TerraFX.Interop.Windows.HRESULT.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (TerraFX.Interop.Windows.HRESULT)e.HResult;
        }
    }

    public void GetFill(TerraFX.Interop.DirectX.ID2D1Brush** brush)
    {
        try
        {
            // *brush is cleared before the lookup, so a null fill or a failure during conversion
            // leaves the caller holding null.
            Validate.IsNotNull(brush);
            *brush = null;
            using var fill = GetObject().GetFill();
            if (fill is not null)
            {
                // The local fill reference is disposed on exit, while GetIUnknown writes the
                // ID2D1Brush pointer for it into *brush.
                ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID2D1Brush>(fill, brush).ThrowOnError();
            }
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
        }
    }

    public TerraFX.Interop.Windows.HRESULT SetStroke(
        TerraFX.Interop.DirectX.ID2D1Brush* brush,
        float strokeWidth,
        float* dashes,
        uint dashesCount,
        float dashOffset)
    {
        try
        {
            // A null dashes pointer is allowed only with a zero count. For example, (null, 0)
            // gives an empty span, while (null, 3) fails validation and its HResult is returned.
            if (dashesCount > 0)
            {
                Validate.IsNotNull(dashes);
            }

            using var brush2 = ComObjectRef.CreateRef<IDeviceBrush>(brush);
            // The checked cast makes a count above int.MaxValue throw OverflowException, which is
            // returned as an HRESULT.
            GetObject().SetStroke(brush2, strokeWidth, new ReadOnlySpan<float>(dashes, checked((int)dashesCount)), dashOffset);
            return TerraFX.Interop.Windows.HRESULT.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (TerraFX.Interop.Windows.HRESULT)e.HResult;
        }
    }

    public uint GetStrokeDashesCount()
    {
        try
        {
            // Any failure, including a negative count that the checked cast rejects, returns 0,
            // the same value as having no dashes.
            return checked((uint)GetObject().StrokeDashesCount);
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return 0;
        }
    }

    public void GetStroke(
        TerraFX.Interop.DirectX.ID2D1Brush** brush,
        float* strokeWidth,
        float* dashes,
        uint dashesCount,
        float* dashOffset)
    {
        try
        {
            var glyphStyle = GetObject();

            // Each out parameter is optional, and a null pointer skips that value.
            if (brush is not null)
            {
                *brush = null;
                using var fill = glyphStyle.GetStrokeBrush();
                if (fill is not null)
                {
                    ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID2D1Brush>(fill, brush).ThrowOnError();
                }
            }

            if (strokeWidth is not null)
            {
                *strokeWidth = glyphStyle.StrokeWidth;
            }

            if (dashes is not null)
            {
                // dashesCount sets the span length, so the managed object sees exactly the buffer
                // size the caller declared.
                glyphStyle.GetStrokeDashes(new Span<float>(dashes, checked((int)dashesCount)));
            }

            if (dashOffset is not null)
            {
                *dashOffset = glyphStyle.StrokeDashOffset;
            }
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
        }
    }

    /// <summary>
    /// Registering at module load puts the factory in place before any code in the module can ask
    /// for this wrapper. ID2D1Resource is registered as an additional IID, which matches the base
    /// interface the struct also implements.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        ReadOnlySpan<Guid> additionalInterfaceIids = [TerraFX.Interop.Windows.Windows.__uuidof<TerraFX.Interop.DirectX.ID2D1Resource>()];

        ComObject.RegisterCcwFactory<
            CD2D1SvgGlyphStyleCcw,
            ISvgGlyphStyle>(TerraFX.Interop.Windows.Windows.__uuidof<TerraFX.Interop.DirectX.ID2D1SvgGlyphStyle>(), additionalInterfaceIids);
    }

    static Guid* TerraFX.Interop.INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1SvgGlyphStyleCcw>();

}
