/*
 * Exposes a managed IStrokeStyle to native Direct2D code as an ID2D1StrokeStyle1 COM object. Each
 * interface method gets the wrapped object through GetObject and reads one property, converting
 * managed enums to Direct2D enums by plain numeric cast. These COM methods return values, not
 * HRESULTs, so any exception is passed to ExceptionTunnel and a default value is returned instead
 * of letting it reach native code. A module initializer registers the wrapper with ComObject when
 * the module loads.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1StrokeStyle1, IStrokeStyle>]
internal unsafe partial struct CD2D1StrokeStyle1Ccw
    : ID2D1StrokeStyle1.Interface,
      IComCallableWrapper<IStrokeStyle>,
      IComGetObject<IStrokeStyle>
{
    private GeneratedFields generatedFields;

    public void GetFactory(ID2D1Factory** factory)
    {
        // Reuses the shared resource implementation, so this wrapper answers GetFactory exactly as
        // CD2D1ResourceCcw does.
        CD2D1ResourceCcw.GetFactoryImpl(ref this, factory);
    }

    public D2D1_CAP_STYLE GetStartCap()
    {
        try
        {
            // The numeric cast passes the managed cap value through unchanged; no mapping table is
            // involved.
            return (D2D1_CAP_STYLE)GetObject().StartCap;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            // The native caller receives the enum's zero value, so the failure is visible only
            // through the tunneled exception.
            return default;
        }
    }

    public D2D1_CAP_STYLE GetEndCap()
    {
        try
        {
            return (D2D1_CAP_STYLE)GetObject().EndCap;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return default;
        }
    }

    public D2D1_CAP_STYLE GetDashCap()
    {
        try
        {
            return (D2D1_CAP_STYLE)GetObject().DashCap;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return default;
        }
    }

    public float GetMiterLimit()
    {
        try
        {
            return GetObject().MiterLimit;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return default;
        }
    }

    public D2D1_LINE_JOIN GetLineJoin()
    {
        try
        {
            return (D2D1_LINE_JOIN)GetObject().LineJoin;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return default;
        }
    }

    public float GetDashOffset()
    {
        try
        {
            return GetObject().DashOffset;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return default;
        }
    }

    public D2D1_DASH_STYLE GetDashStyle()
    {
        try
        {
            return (D2D1_DASH_STYLE)GetObject().DashStyle;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return default;
        }
    }

    public uint GetDashesCount()
    {
        try
        {
            // Reports the length of the same managed list that GetDashes copies from.
            return (uint)GetObject().Dashes.Count;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return 0;
        }
    }

    public void GetDashes(float* dashes, uint dashesCount)
    {
        try
        {
            // Returning before the pointer check means a null buffer is accepted when dashesCount
            // is 0.
            if (dashesCount == 0)
            {
                return;
            }

            Validate.IsNotNull(dashes);
            IReadOnlyList<float> managedDashes = GetObject().Dashes;
            // A count above int.MaxValue throws OverflowException here and lands in the catch,
            // instead of becoming a negative loop bound.
            int count = checked((int)dashesCount);
            // Copies what both sides have and zero-fills the rest: 3 managed dashes with
            // dashesCount 5 fill slots 0–2 and zero slots 3–4, while a smaller buffer drops the
            // extra managed dashes.
            int min = Math.Min(count, managedDashes.Count);
            for (int i = 0; i < min; ++i)
            {
                dashes[i] = managedDashes[i];
            }

            for (int i = min; i < count; ++i)
            {
                dashes[i] = 0.0f;
            }
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public D2D1_STROKE_TRANSFORM_TYPE GetStrokeTransformType()
    {
        try
        {
            return (D2D1_STROKE_TRANSFORM_TYPE)GetObject().StrokeTransformType;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return default;
        }
    }

    /// <summary>
    /// Runs at module load and registers a factory keyed on the ID2D1StrokeStyle1 GUID, also
    /// listing ID2D1StrokeStyle and ID2D1Resource as factoryable interfaces.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        ReadOnlySpan<Guid> factoryableInterfaces = stackalloc Guid[]
        {
            typeof(ID2D1StrokeStyle).GUID,
            typeof(ID2D1Resource).GUID,
        };

        ComObject.RegisterCcwFactory<CD2D1StrokeStyle1Ccw, IStrokeStyle>(typeof(ID2D1StrokeStyle1).GUID, factoryableInterfaces);
    }
}
