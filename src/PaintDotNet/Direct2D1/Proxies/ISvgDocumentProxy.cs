/*
 * Exposes an SVG document through a proxy. ISvgDocumentProxyFactory casts a general IObjectRef to
 * ISvgDocument and builds an ISvgDocumentProxy around it, and the proxy forwards each call to
 * InnerRef after calling its own VerifyNotDisposed. The calls cover the viewport size, creating
 * paint, path, point and dash-array values, reading and writing XML streams, and getting or
 * replacing the root element. Results from the inner document are returned without being wrapped.
 * The proxy keeps no state beyond what its base holds.
 */
using PaintDotNet.Rendering;
using PaintDotNet.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class ISvgDocumentProxyFactory
        : ObjectRefProxyFactory
    {
        /// <summary>
        /// The cast throws InvalidCastException when objectRef does not implement ISvgDocument. The
        /// options pass unchanged to the proxy's constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new ISvgDocumentProxy((ISvgDocument)objectRef, proxyOptions);
        }
    }

    internal sealed class ISvgDocumentProxy
        : ObjectRefProxy<ISvgDocument>,
        ISvgDocument
    {
        /// <summary>
        /// The check here runs on the incoming document after the base has stored it, whereas every
        /// member below checks the proxy itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgDocumentProxy(ISvgDocument objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public SizeFloat ViewportSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ViewportSize;
            }
            // VerifyNotDisposed runs before the assignment, so a set on a disposed proxy leaves
            // the inner document's viewport unchanged.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.ViewportSize = value;
            }
        }

        /// <summary>
        /// The color and the nullable id are forwarded as given. A null id is allowed by the
        /// signature and is not replaced here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgPaint CreatePaint(SvgPaintType paintType, ColorRgba128Float color, string? id)
        {
            VerifyNotDisposed();
            return InnerRef.CreatePaint(paintType, color, id);
        }

        /// <summary>
        /// Both spans go straight to the inner document. The proxy does not compare their lengths
        /// or check the commands against the segment data.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgPathData CreatePathData(ReadOnlySpan<float> segmentData, ReadOnlySpan<SvgPathCommand> commands)
        {
            VerifyNotDisposed();
            return InnerRef.CreatePathData(segmentData, commands);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgPointCollection CreatePointCollection(ReadOnlySpan<Point2Float> points)
        {
            VerifyNotDisposed();
            return InnerRef.CreatePointCollection(points);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgStrokeDashArray CreateStrokeDashArray(ReadOnlySpan<SvgLength> dashes)
        {
            VerifyNotDisposed();
            return InnerRef.CreateStrokeDashArray(dashes);
        }

        /// <summary>
        /// The stream is handed over unread; all reading and parsing happen in the inner document.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgElement Deserialize(Stream inputXmlStream)
        {
            VerifyNotDisposed();
            return InnerRef.Deserialize(inputXmlStream);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgElement? FindElementByID(string id)
        {
            VerifyNotDisposed();
            return InnerRef.FindElementByID(id);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgElement? GetRoot()
        {
            VerifyNotDisposed();
            return InnerRef.GetRoot();
        }

        /// <summary>
        /// The null default for subtree is filled in at this call site and forwarded explicitly, so
        /// any default declared by the inner implementation is never used.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Serialize(Stream outputXmlStream, ISvgElement? subtree = null)
        {
            VerifyNotDisposed();
            InnerRef.Serialize(outputXmlStream, subtree);
        }

        /// <summary>
        /// A null root is accepted by the signature and forwarded unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetRoot(ISvgElement? root)
        {
            VerifyNotDisposed();
            InnerRef.SetRoot(root);
        }

        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Factory;
            }
        }

        /// <summary>
        /// The native factory pointer and the returned HRESULT pass through unchanged; this proxy
        /// does not act on failure codes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe TerraFX.Interop.Windows.HRESULT GetFactory(TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            return InnerRef.GetFactory(ppFactory7);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
