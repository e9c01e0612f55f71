/*
 * Exposes a managed ISvgDocument to native callers as a Direct2D ID2D1SvgDocument. Each method
 * fetches the wrapped object through GetObject, turns raw pointers and counts into managed
 * strings, spans, streams or element references, calls the matching managed member, and writes any
 * result object back through an out-pointer. Exceptions never cross the boundary: each one is
 * stored with ExceptionTunnel, and its HResult is returned. Methods whose native signature has no
 * HRESULT (GetViewportSize, GetRoot) can only report a failure through the tunnel. Register runs
 * at module load, so the factory exists before any document is wrapped.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

#nullable disable

[ComCallableWrapperImpl<ID2D1SvgDocument, ISvgDocument>]
internal unsafe partial struct CD2D1SvgDocumentCcw : ID2D1SvgDocument.Interface, IComCallableWrapper<ISvgDocument>
{
    public void GetFactory(ID2D1Factory** factory)
        => CD2D1ResourceCcw.GetFactoryImpl<CD2D1SvgDocumentCcw>(ref this, factory);

    public HRESULT SetViewportSize(D2D_SIZE_F viewportSize)
    {
        try
        {
            // BitCast reinterprets the bits, so this depends on D2D_SIZE_F and SizeFloat having
            // the same size and field order (width, then height).
            GetObject().ViewportSize = Unsafe.BitCast<D2D_SIZE_F, SizeFloat>(viewportSize);
            return HRESULT.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    public D2D_SIZE_F GetViewportSize()
    {
        try
        {
            return Unsafe.BitCast<SizeFloat, D2D_SIZE_F>(GetObject().ViewportSize);
        }
        catch (Exception e)
        {
            // There is no status to return, so a failure yields a zero size and the caller must
            // look for the exception in the tunnel.
            ExceptionTunnel.SetException(e);
            return default;
        }
    }

    public HRESULT SetRoot(ID2D1SvgElement* root)
    {
        try
        {
            using ISvgElement svgElement = ComObjectRef.CreateRef<ISvgElement>(root);
            // The managed reference made from the native root is disposed when the method returns,
            // whether SetRoot succeeds or throws.
            GetObject().SetRoot(svgElement);
            return HRESULT.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    public void GetRoot(ID2D1SvgElement** root)
    {
        try
        {
            // If GetObject or GetRoot throws, ReturnElement never runs and *root is left as the
            // caller set it.
            CD2D1SvgCcwUtil.ReturnElement(GetObject().GetRoot(), root);
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
        }
    }

    public HRESULT FindElementById(char* id, ID2D1SvgElement** svgElement)
    {
        try
        {
            string id2 = CD2D1SvgCcwUtil.ReadString(id, nameof(id));
            // If the lookup yields null, ReturnElement leaves *svgElement null and the method
            // still returns S_OK.
            CD2D1SvgCcwUtil.ReturnElement(GetObject().FindElementByID(id2), svgElement);
            return HRESULT.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    public HRESULT Serialize(IStream* outputXmlStream, ID2D1SvgElement* subtree)
    {
        try
        {
            // Only the stream is checked here. The ComStream wrapper and the subtree reference are
            // both disposed when the method exits.
            Validate.IsNotNull(outputXmlStream);
            using Stream outputStream = new ComStream(outputXmlStream);
            using ISvgElement subtreeElement = ComObjectRef.CreateRef<ISvgElement>(subtree);
            GetObject().Serialize(outputStream, subtreeElement);
            return HRESULT.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    public HRESULT Deserialize(IStream* inputXmlStream, ID2D1SvgElement** subtree)
    {
        try
        {
            // Both pointers are checked before *subtree is cleared, so nothing is written through
            // a null out-pointer.
            Validate.Begin().IsNotNull(inputXmlStream).IsNotNull(subtree).Check();

            *subtree = null;
            using Stream sourceStream = new ComStream(inputXmlStream);
            // The source stream stays open until Deserialize returns, because its using scope
            // covers this call.
            CD2D1SvgCcwUtil.ReturnElement(GetObject().Deserialize(sourceStream), subtree);
            return HRESULT.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    public HRESULT CreatePaint(
        D2D1_SVG_PAINT_TYPE paintType,
        DXGI_RGBA* color,
        char* id,
        ID2D1SvgPaint** paint)
    {
        try
        {
            Validate.IsNotNull(paint);

            *paint = null;

            // Null color and id are optional: a null color becomes the all-default color, and a
            // null id becomes a null string.
            ColorRgba128Float colorValue = color is not null ? Unsafe.BitCast<DXGI_RGBA, ColorRgba128Float>(*color) : default;
            string? idValue = id is not null ? new(id) : null;

            using ISvgPaint? paintObj = GetObject().CreatePaint((SvgPaintType)paintType, colorValue, idValue);
            paintObj.GetIUnknown<ID2D1SvgPaint>(paint).ThrowOnError();
            return HRESULT.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    public HRESULT CreateStrokeDashArray(D2D1_SVG_LENGTH* dashes, uint dashesCount, ID2D1SvgStrokeDashArray** strokeDashArray)
    {
        try
        {
            Validate.IsNotNull(strokeDashArray);

            *strokeDashArray = null;

            // A zero count may come with a null pointer, which gives an empty span. A nonzero
            // count needs real data.
            if (dashesCount > 0)
            {
                Validate.IsNotNull(dashes);
            }

            using ISvgStrokeDashArray dashArray = GetObject().CreateStrokeDashArray(
                new(dashes, checked((int)dashesCount)));

            dashArray.GetIUnknown<ID2D1SvgStrokeDashArray>(strokeDashArray).ThrowOnError();
            return HRESULT.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    public HRESULT CreatePointCollection(D2D_POINT_2F* points, uint pointsCount, ID2D1SvgPointCollection** pointCollection)
    {
        try
        {
            Validate.IsNotNull(pointCollection);

            *pointCollection = null;

            if (pointsCount > 0)
            {
                Validate.IsNotNull(points);
            }

            using ISvgPointCollection obj = GetObject().CreatePointCollection(
                new(points, checked((int)pointsCount)));

            obj.GetIUnknown<ID2D1SvgPointCollection>(pointCollection).ThrowOnError();
            return HRESULT.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// Segment data and commands are separate arrays, and each is checked against its own count.
    /// Either one may be empty and null while the other has data.
    /// </summary>
    public HRESULT CreatePathData(
        float* segmentData,
        uint segmentDataCount,
        D2D1_SVG_PATH_COMMAND* commands,
        uint commandsCount,
        ID2D1SvgPathData** pathData)
    {
        try
        {
            Validate.IsNotNull(pathData);

            *pathData = null;

            if (segmentDataCount > 0)
            {
                Validate.IsNotNull(segmentData);
            }

            if (commandsCount > 0)
            {
                Validate.IsNotNull(commands);
            }

            using ISvgPathData obj = GetObject().CreatePathData(
                new(segmentData, checked((int)segmentDataCount)),
                new(commands, checked((int)commandsCount)));

            obj.GetIUnknown<ID2D1SvgPathData>(pathData).ThrowOnError();
            return HRESULT.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// The interface is registered under the ID2D1SvgDocument IID, with ID2D1Resource listed as an
    /// extra interface the wrapper also answers to.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        Guid iid = __uuidof<ID2D1SvgDocument>();
        ReadOnlySpan<Guid> ccwTypes = stackalloc Guid[] { __uuidof<ID2D1Resource>() };
        ComObject.RegisterCcwFactory<CD2D1SvgDocumentCcw, ISvgDocument>(iid, ccwTypes);
    }
}
