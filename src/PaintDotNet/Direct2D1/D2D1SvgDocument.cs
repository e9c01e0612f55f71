/*
 * Wraps a native Direct2D SVG document so managed callers can read and set its viewport, get or
 * replace its root element, look up elements by id, write it to or read it from XML streams, and
 * create paint, dash-array, point and path-data objects owned by it. Each member takes a self
 * handle for the length of the call and reaches the native document through it. Managed inputs are
 * turned into COM pointers or pinned buffers before the native call. Failing HRESULTs become
 * exceptions, and returned native objects come back wrapped as managed references.
 */
using System;
using System.IO;
using System.Runtime;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.D2D1_COMPOSITE_MODE;
using static TerraFX.Interop.DirectX.DXGI_RGBA;
using static TerraFX.Interop.Windows.HRESULT;
using static TerraFX.Interop.Windows.Windows;

#nullable enable

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1SvgDocument>]
    internal unsafe partial class D2D1SvgDocument
        : D2D1Resource,
        ISvgDocument
    {
        /// <summary>
        /// The pointer goes to the base as an ID2D1Resource, which ID2D1SvgDocument derives from.
        /// </summary>
        public D2D1SvgDocument(ID2D1SvgDocument* pObject)
            : base((ID2D1Resource*)pObject)
        {
        }

        public SizeFloat ViewportSize
        {
            get
            {
                using SelfHandle self = AcquireSelfHandle();
                // BitCast reinterprets the native size's bits as SizeFloat, so both structs must
                // have the same size.
                return global::System.Runtime.CompilerServices.Unsafe.BitCast<D2D_SIZE_F, SizeFloat>(self.pD2D1SvgDocument->GetViewportSize());
            }
            set
            {
                using SelfHandle self = AcquireSelfHandle();
                // The value is reinterpreted back to the native size, and a failing HRESULT is
                // thrown as an exception.
                self.pD2D1SvgDocument->SetViewportSize(global::System.Runtime.CompilerServices.Unsafe.BitCast<SizeFloat, D2D_SIZE_F>(value)).ThrowOnError();
            }
        }

        public ISvgElement GetRoot()
        {
            using SelfHandle self = AcquireSelfHandle();

            // Disposing at scope exit releases this method's own reference once the managed
            // wrapper has been created from it.
            using var result = default(ComPtr<ID2D1SvgElement>);
            self.pD2D1SvgDocument->GetRoot(result.GetAddressOf());

            return ComObjectRef.CreateRef<ISvgElement>(result);
        }

        public void SetRoot(ISvgElement? root)
        {
            using SelfHandle self = AcquireSelfHandle();

            ComPtr<ID2D1SvgElement> pD2D1Root = default;
            try
            {
                // GetIUnknown gets the native element behind the managed wrapper, and the finally
                // block releases it even if SetRoot fails.
                ComObject.GetIUnknown<ID2D1SvgElement>(root, &pD2D1Root).ThrowOnError();

                self.pD2D1SvgDocument->SetRoot(pD2D1Root).ThrowOnError();
            }
            finally
            {
                pD2D1Root.Dispose();
            }
        }

        public ISvgElement? FindElementByID(string id)
        {
            using SelfHandle self = AcquireSelfHandle();

            using ComPtr<ID2D1SvgElement> pElem = default;
            // Pinning the string gives the native call a pointer to its null-terminated UTF-16
            // characters, valid only inside this block.
            fixed (char* pId = id)
            {
                self.pD2D1SvgDocument->FindElementById(pId, pElem.GetAddressOf()).ThrowOnError();
            }

            // Unlike the creation methods, this result is not passed through NotNull, so callers
            // must handle a null element.
            return ComObjectRef.CreateRef<ISvgElement>(pElem);
        }

        public void Serialize(Stream outputXmlStream, ISvgElement? subtree)
        {
            using SelfHandle self = AcquireSelfHandle();

            ComPtr<IStream> pOutputXmlStream = default;
            try
            {
                // The managed Stream is exposed to native code as an IStream, and the outer
                // finally releases it.
                ComObject.GetIUnknown(outputXmlStream, &pOutputXmlStream).ThrowOnError();

                ComPtr<ID2D1SvgElement> pSubtree = default;
                try
                {
                    // The subtree may be null, and whatever pointer results is passed to Serialize
                    // unchanged.
                    ComObject.GetIUnknown(subtree, &pSubtree).ThrowOnError();

                    HRESULT hr;

                    using ExceptionTunnel tunnel = new();
                    hr = self.pD2D1SvgDocument->Serialize(pOutputXmlStream, pSubtree);
                    tunnel.ThrowOnError(hr);
                }
                finally
                {
                    // Releases the subtree pointer before the outer finally releases the stream,
                    // the reverse of the order they were acquired.
                    pSubtree.Dispose();
                }
            }
            finally
            {
                pOutputXmlStream.Dispose();
            }
        }

        public ISvgElement Deserialize(Stream inputXmlStream)
        {
            using SelfHandle self = AcquireSelfHandle();

            ComPtr<IStream> pInputXmlStream = default;
            try
            {
                ComObject.GetIUnknown(inputXmlStream, &pInputXmlStream).ThrowOnError();

                using var pD2DSubtree = default(ComPtr<ID2D1SvgElement>);
                using ExceptionTunnel tunnel = new();
                // Deserialize parses XML read through the stream wrapper and returns the root of a
                // new element subtree through the out pointer.
                var hr = self.pD2D1SvgDocument->Deserialize(pInputXmlStream, pD2DSubtree.GetAddressOf());
                tunnel.ThrowOnError(hr);

                // NotNull asserts that a successful parse produced an element.
                return ComObjectRef.CreateRef<ISvgElement>(pD2DSubtree).NotNull();
            }
            finally
            {
                pInputXmlStream.Dispose();
            }
        }

        public ISvgPaint CreatePaint(
            SvgPaintType paintType,
            ColorRgba128Float color,
            string? id)
        {
            using SelfHandle self = AcquireSelfHandle();

            using var spPaint = default(ComPtr<ID2D1SvgPaint>);
            // A null id gives a null pointer here, so the paint is created without an id.
            fixed (char* pId = id)
            {
                // Taking the color's address and casting it to DXGI_RGBA relies on
                // ColorRgba128Float having the same four-float layout.
                self.pD2D1SvgDocument->CreatePaint((D2D1_SVG_PAINT_TYPE)paintType, (DXGI_RGBA*)&color, pId, spPaint.GetAddressOf()).ThrowOnError();
            }

            return ComObjectRef.CreateRef<ISvgPaint>(spPaint).NotNull();
        }

        public ISvgStrokeDashArray CreateStrokeDashArray(ReadOnlySpan<SvgLength> dashes)
        {
            using SelfHandle self = AcquireSelfHandle();

            using var spStrokeDashArray = default(ComPtr<ID2D1SvgStrokeDashArray>);
            // For an empty span, GetPinnableReference yields a null reference. For example, zero
            // dashes pass a null pointer with a count of 0.
            fixed (SvgLength* pDashes = &dashes.GetPinnableReference())
            {
                self.pD2D1SvgDocument->CreateStrokeDashArray((D2D1_SVG_LENGTH*)pDashes, (uint)dashes.Length, spStrokeDashArray.GetAddressOf()).ThrowOnError();
            }

            return ComObjectRef.CreateRef<ISvgStrokeDashArray>(spStrokeDashArray).NotNull();
        }

        public ISvgPointCollection CreatePointCollection(ReadOnlySpan<Point2Float> points)
        {
            using SelfHandle self = AcquireSelfHandle();

            using var spPointCollection = default(ComPtr<ID2D1SvgPointCollection>);
            fixed (Point2Float* pPoints = &points.GetPinnableReference())
            {
                // Point2Float is reinterpreted as D2D_POINT_2F, so the two types' layouts must
                // match.
                self.pD2D1SvgDocument->CreatePointCollection((D2D_POINT_2F*)pPoints, (uint)points.Length, spPointCollection.GetAddressOf()).ThrowOnError();
            }

            return ComObjectRef.CreateRef<ISvgPointCollection>(spPointCollection).NotNull();
        }

        public ISvgPathData CreatePathData(ReadOnlySpan<float> segmentData, ReadOnlySpan<SvgPathCommand> commands)
        {
            using SelfHandle self = AcquireSelfHandle();

            using var spPathData = default(ComPtr<ID2D1SvgPathData>);
            // Both spans are pinned together, and each is passed with its own length because the
            // float count and the command count are independent.
            fixed (float* pSegmentData = &segmentData.GetPinnableReference())
            fixed (SvgPathCommand* pCommands = &commands.GetPinnableReference())
            {
                self.pD2D1SvgDocument->CreatePathData(
                    pSegmentData,
                    (uint)segmentData.Length,
                    (D2D1_SVG_PATH_COMMAND*)pCommands,
                    (uint)commands.Length,
                    spPathData.GetAddressOf()).ThrowOnError();
            }

            return ComObjectRef.CreateRef<ISvgPathData>(spPathData).NotNull();
        }
    }
}
