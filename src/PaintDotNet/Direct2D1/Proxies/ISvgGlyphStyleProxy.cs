/*
 * Wraps glyph style objects so that none can be used after disposal. The factory casts an incoming
 * object reference and builds the wrapper. Each wrapper member then runs VerifyNotDisposed before
 * forwarding to the inner glyph style that the base class holds as InnerRef. The wrapper declares
 * no fields of its own, so every read and write lands on the inner object.
 */
using PaintDotNet.Rendering;
using PaintDotNet.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// Builds the glyph style wrapper; the cast throws if the object is not an ISvgGlyphStyle.
    /// </summary>
    internal sealed class ISvgGlyphStyleProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The proxy options are passed unchanged to the base constructor.
            return new ISvgGlyphStyleProxy((ISvgGlyphStyle)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Wraps a glyph style; brushes that come back through it are returned unwrapped.
    /// </summary>
    internal sealed class ISvgGlyphStyleProxy
        : ObjectRefProxy<ISvgGlyphStyle>,
        ISvgGlyphStyle
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgGlyphStyleProxy(ISvgGlyphStyle objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // A disposed glyph style cannot be wrapped.
            objectRef.VerifyNotDisposed();
        }

        public int StrokeDashesCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Use this count to size the span passed to GetStrokeDashes.
                return InnerRef.StrokeDashesCount;
            }
        }

        public float StrokeDashOffset
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.StrokeDashOffset;
            }
        }

        public float StrokeWidth
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.StrokeWidth;
            }
        }

        /// <summary>
        /// Each member checks disposal first, so a disposed wrapper throws before the inner object
        /// is touched.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBrush GetFill()
        {
            VerifyNotDisposed();
            return InnerRef.GetFill();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBrush GetStrokeBrush()
        {
            VerifyNotDisposed();
            return InnerRef.GetStrokeBrush();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void GetStrokeDashes(Span<float> dashes)
        {
            VerifyNotDisposed();
            // The caller's span is filled by the wrapped object and should be at least
            // StrokeDashesCount long.
            InnerRef.GetStrokeDashes(dashes);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetFill(IDeviceBrush? brush)
        {
            VerifyNotDisposed();
            // A null brush is forwarded as is.
            InnerRef.SetFill(brush);
        }

        /// <summary>
        /// The defaults pass through as the caller sees them. A call with only a brush forwards a
        /// width of 1, an empty dashes span and a dash offset of 1 to the inner object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetStroke(IDeviceBrush? brush, float strokeWidth = 1, ReadOnlySpan<float> dashes = default, float dashOffset = 1)
        {
            VerifyNotDisposed();
            InnerRef.SetStroke(brush, strokeWidth, dashes, dashOffset);
        }

        /// <summary>
        /// Reads the inner object's factory, because the wrapper has no factory of its own.
        /// </summary>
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
        /// The pointer goes straight through, and the inner object's HRESULT comes back unchanged.
        /// A failure here therefore shows up as a return code, not as an exception raised by this
        /// wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe TerraFX.Interop.Windows.HRESULT GetFactory(TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            return InnerRef.GetFactory(ppFactory7);
        }

        /// <summary>
        /// Marked obsolete as an error, so compiled callers cannot reach it. The body still checks
        /// disposal and then forwards through the inner object's IInternalImpl.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
