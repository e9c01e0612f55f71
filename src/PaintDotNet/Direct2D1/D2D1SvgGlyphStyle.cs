/*
 * Wraps a native Direct2D SVG glyph style behind ISvgGlyphStyle, exposing its fill and stroke
 * through properties and methods. Each member first takes a SelfHandle, which checks that the
 * wrapper is not disposed and gives the raw native pointer. It then makes one native call through
 * that pointer, and disposing the handle at the end of the scope keeps the wrapper alive until the
 * call returns. Brushes cross the boundary as IDeviceBrush: reads wrap the returned native brush
 * with ComObjectRef.CreateRef, and writes first pull the native ID2D1Brush out of the given
 * wrapper. The static Create, TryCreate and proxy factories build wrappers from native pointers,
 * and the Try forms return null when QueryInterface fails.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
// using PaintDotNet.Rendering.Imaging;  (no such namespace here: it would hide PaintDotNet.Imaging from the Rendering files that name Imaging.X)
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1SvgGlyphStyle>]
    internal class D2D1SvgGlyphStyle
        : D2D1Resource, ISvgGlyphStyle
    {
        public unsafe D2D1SvgGlyphStyle(ID2D1SvgGlyphStyle* pObject)
            : base((ID2D1Resource*)(PID2D1SvgGlyphStyle)pObject)
        {
        }

        public unsafe int StrokeDashesCount
        {
            get
            {
                using var self = AcquireSelfHandle();

                // checked turns a native count above int.MaxValue into an OverflowException
                // instead of a negative count.
                return checked((int)self.pD2D1SvgGlyphStyle->GetStrokeDashesCount());
            }
        }

        public unsafe float StrokeDashOffset
        {
            get
            {
                using var self = AcquireSelfHandle();

                float dashOffset;
                // The brush, width and dash buffer arguments are null and the dash count is 0, so
                // this call reads only the dash offset.
                self.pD2D1SvgGlyphStyle->GetStroke(null, null, null, 0, &dashOffset);
                return dashOffset;
            }
        }

        public unsafe float StrokeWidth
        {
            get
            {
                using var self = AcquireSelfHandle();

                float strokeWidth;
                // This is the same GetStroke call as in StrokeDashOffset, but it asks only for the
                // width.
                self.pD2D1SvgGlyphStyle->GetStroke(null, &strokeWidth, null, 0, null);
                return strokeWidth;
            }
        }

        public unsafe IDeviceBrush GetFill()
        {
            using var self = AcquireSelfHandle();

            // The using disposes spBrush when the method exits, after CreateRef has already built
            // the returned wrapper from it.
            using var spBrush = default(ComPtr<ID2D1Brush>);
            self.pD2D1SvgGlyphStyle->GetFill(spBrush.GetAddressOf());
            return ComObjectRef.CreateRef<IDeviceBrush>(spBrush);
        }

        public unsafe void SetFill(IDeviceBrush brush)
        {
            using var self = AcquireSelfHandle();

            // Disposed in the finally block, so the reference obtained from the brush is released
            // whether SetFill succeeds or throws.
            var spBrush = default(ComPtr<ID2D1Brush>);
            try
            {
                ComObject.GetIUnknown<ID2D1Brush>(brush, &spBrush).ThrowOnError();

                self.pD2D1SvgGlyphStyle->SetFill(spBrush).ThrowOnError();
            }
            finally
            {
                spBrush.Dispose();
            }
        }

        public unsafe IDeviceBrush GetStrokeBrush()
        {
            using var self = AcquireSelfHandle();

            using var spBrush = default(ComPtr<ID2D1Brush>);
            self.pD2D1SvgGlyphStyle->GetStroke(spBrush.GetAddressOf(), null, null, 0, null);
            return ComObjectRef.CreateRef<IDeviceBrush>(spBrush);
        }

        /// <summary>
        /// Copies the dash array into a span whose size the caller chooses, for example from
        /// StrokeDashesCount; an empty span pins to a null pointer and passes a count of 0.
        /// </summary>
        public unsafe void GetStrokeDashes(Span<float> dashes)
        {
            using var self = AcquireSelfHandle();

            fixed (float* dashesPtr = &dashes.GetPinnableReference())
            {
                self.pD2D1SvgGlyphStyle->GetStroke(null, null, dashesPtr, checked((uint)dashes.Length), null);
            }
        }

        /// <summary>
        /// Defaults are width 1, no dashes and a dash offset of 1; an empty dashes span reaches the
        /// native call as a null pointer with a count of 0.
        /// </summary>
        public unsafe void SetStroke(
            IDeviceBrush brush,
            float strokeWidth = 1.0f,
            ReadOnlySpan<float> dashes = default,
            float dashOffset = 1.0f)
        {
            using var self = AcquireSelfHandle();

            var spBrush = default(ComPtr<ID2D1Brush>);
            try
            {
                ComObject.GetIUnknown<ID2D1Brush>(brush, &spBrush).ThrowOnError();

                fixed (float* dashesPtr = &dashes.GetPinnableReference())
                {
                    self.pD2D1SvgGlyphStyle->SetStroke(spBrush, strokeWidth, dashesPtr, checked((uint)dashes.Length), dashOffset).ThrowOnError();
                }
            }
            finally
            {
                spBrush.Dispose();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new SelfHandle(this);

        internal static unsafe D2D1SvgGlyphStyle Create(ID2D1SvgGlyphStyle* pObject)
        {
            return new D2D1SvgGlyphStyle(pObject);
        }

        /// <summary>
        /// Returns null instead of throwing when the object does not answer QueryInterface for
        /// ID2D1SvgGlyphStyle; the ComPtr is disposed on exit in either case.
        /// </summary>
        internal static unsafe D2D1SvgGlyphStyle? TryCreate(IUnknown* pUnknown)
        {
            using var spSvgGlyphStyle = default(ComPtr<ID2D1SvgGlyphStyle>);
            return pUnknown->QueryInterface(__uuidof<ID2D1SvgGlyphStyle>(), (void**)spSvgGlyphStyle.GetAddressOf()).SUCCEEDED ? Create(spSvgGlyphStyle) : null;
        }

        internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1SvgGlyphStyle* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new Proxies.D2D1SvgGlyphStyleProxy(innerRef, pObject, proxyOptions);
        }

        internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using var spSvgGlyphStyle = default(ComPtr<ID2D1SvgGlyphStyle>);
            return pUnknown->QueryInterface(__uuidof<ID2D1SvgGlyphStyle>(), (void**)spSvgGlyphStyle.GetAddressOf()).SUCCEEDED ? CreateProxy(innerRef, spSvgGlyphStyle, proxyOptions) : null;
        }

        /// <summary>
        /// Scoped access to the native pointer; as a ref struct it cannot outlive the using block
        /// that acquires it.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1SvgGlyphStyle self;

            public unsafe ID2D1SvgGlyphStyle* pD2D1SvgGlyphStyle
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1SvgGlyphStyle*)(PID2D1SvgGlyphStyle)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1SvgGlyphStyle self)
            {
                // Throws before any native access if the wrapper has already been disposed.
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper reachable up to this point, so it cannot be collected while a
                // native call is still using the raw pointer.
                GC.KeepAlive(self);
            }
        }
    }
}
