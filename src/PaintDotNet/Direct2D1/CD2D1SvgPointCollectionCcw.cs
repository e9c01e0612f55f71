/*
 * Exposes a managed ISvgPointCollection to native Direct2D callers as an ID2D1SvgPointCollection
 * COM callable wrapper. Each collection method forwards to the object from GetObject(), converting
 * uint counts and indices to int under checked arithmetic. Any exception is stored with
 * ExceptionTunnel and reported as its HResult. A module initializer registers the wrapper factory
 * with the interface IDs it answers to.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1SvgPointCollection, ISvgPointCollection>]
internal unsafe partial struct CD2D1SvgPointCollectionCcw
    : ID2D1SvgPointCollection.Interface
{
    /// <summary>
    /// The inherited resource and attribute methods delegate to shared helpers, passing this struct
    /// by reference.
    /// </summary>
    public void GetFactory(ID2D1Factory** factory) =>
        CD2D1ResourceCcw.GetFactoryImpl<CD2D1SvgPointCollectionCcw>(ref this, factory);

    public void GetElement(ID2D1SvgElement** element) =>
        CD2D1SvgAttributeCcw.GetElementImpl<CD2D1SvgPointCollectionCcw>(ref this, element);

    public HRESULT Clone(ID2D1SvgAttribute** attribute) =>
        CD2D1SvgAttributeCcw.CloneImpl<CD2D1SvgPointCollectionCcw>(ref this, attribute);

    public HRESULT RemovePointsAtEnd(uint pointsCount)
    {
        try
        {
            // A count above int.MaxValue throws OverflowException, which the catch reports as an
            // error HRESULT rather than passing on a negative count.
            GetObject().RemovePointsAtEnd(checked((int)pointsCount));
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT UpdatePoints(D2D_POINT_2F* points, uint pointsCount, uint startIndex)
    {
        try
        {
            // A null buffer is accepted only with a zero count, which yields an empty span.
            if (pointsCount > 0)
            {
                Validate.IsNotNull(points, nameof(points));
            }

            // Both casts are checked, so a startIndex of 3000000000 fails instead of wrapping to a
            // negative int.
            checked
            {
                GetObject().UpdatePoints(new ReadOnlySpan<Point2Float>(points, (int)pointsCount), (int)startIndex);
            }
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT GetPoints(D2D_POINT_2F* points, uint pointsCount, uint startIndex)
    {
        try
        {
            if (pointsCount > 0)
            {
                Validate.IsNotNull(points, nameof(points));
            }

            ISvgPointCollection self = GetObject();

            checked
            {
                // The span writes straight into the caller's buffer of pointsCount points.
                self.GetPoints(new Span<Point2Float>(points, (int)pointsCount), (int)startIndex);
            }

            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public uint GetPointsCount()
    {
        try
        {
            // The checked cast fails instead of wrapping if the count does not fit in a uint.
            return checked((uint)GetObject().PointsCount);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            // This method cannot return an HRESULT, so 0 signals failure and the exception stays
            // available through ExceptionTunnel.
            return 0;
        }
    }

    [ModuleInitializer]
    internal static void Register()
    {
        // These are the base interfaces of ID2D1SvgPointCollection, so the wrapper is also
        // registered under them.
        ReadOnlySpan<Guid> iids =
        [
            __uuidof<ID2D1SvgAttribute>(),
            __uuidof<ID2D1Resource>()
        ];
        ComObject.RegisterCcwFactory<CD2D1SvgPointCollectionCcw, ISvgPointCollection>(__uuidof<ID2D1SvgPointCollection>(), iids);
    }
}
