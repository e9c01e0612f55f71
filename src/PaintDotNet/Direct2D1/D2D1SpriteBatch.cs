/*
 * Wraps a native Direct2D sprite batch behind ISpriteBatch, translating managed spans of
 * rectangles, colors and transforms into the pointers and byte strides the COM methods take. Every
 * public member first acquires a SelfHandle, which checks for disposal and keeps this wrapper
 * reachable while the borrowed native pointer is in use. Rectangles go through temporary native
 * buffers and conversion helpers, while colors and transforms are pinned in place and their
 * pointers reinterpreted. Static factories build a wrapper or proxy from a raw pointer, or query
 * an IUnknown and return null when the interface is absent.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using TerraFX.Interop.DirectX;
using BF = System.Reflection.BindingFlags;
using PaintDotNet.Direct2D1.Proxies;
using static PaintDotNet.Interop.WindowsUtil;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1SpriteBatch>]
    internal unsafe class D2D1SpriteBatch
        : D2D1Resource,
        ISpriteBatch
    {
        public D2D1SpriteBatch(ID2D1SpriteBatch* pObject)
            : base((ID2D1Resource*)pObject)
        {
        }

        public int SpriteCount
        {
            get
            {
                using var self = AcquireSelfHandle();
                // The native count is unsigned; the checked cast throws OverflowException above
                // int.MaxValue instead of returning a negative count.
                return checked((int)self.pD2D1SpriteBatch->GetSpriteCount());
            }
        }

        public void Clear()
        {
            using var self = AcquireSelfHandle();
            self.pD2D1SpriteBatch->Clear();
        }

        public void GetSprites(
        int startIndex,
        Span<RectFloat> destinationRectangles,
        Span<RectInt32> sourceRectangles,
        Span<ColorRgba128Float> colors,
        Span<Matrix3x2Float> transforms)
        {
            using var self = AcquireSelfHandle();

            // The count comes from the first non-empty span in the order destination, source,
            // colors, transforms; for example empty destination and source spans with four colors
            // give a count of 4.
            int count = destinationRectangles.Length > 0
                ? destinationRectangles.Length
                : sourceRectangles.Length > 0
                    ? sourceRectangles.Length
                    : colors.Length > 0
                        ? colors.Length
                        : transforms.Length > 0
                            ? transforms.Length
                            : 0;

            // With every span empty there is nothing to fetch, so the native call is skipped
            // entirely.
            if (count == 0)
            {
                return;
            }

            // Every non-empty span must match that count, e.g. three destination rectangles with
            // two colors throws, while an empty span is simply not retrieved.
            if ((destinationRectangles.Length > 0 && destinationRectangles.Length != count) ||
                (sourceRectangles.Length > 0 && sourceRectangles.Length != count) ||
                (colors.Length > 0 && colors.Length != count) ||
                (transforms.Length > 0 && transforms.Length != count))
            {
                throw new ArgumentException("Each span must either be empty (in which case the respective properties will not be retrieved), or the same length as any other non-empty span");
            }

            // An empty span gets a Null allocation, so the native call receives a null pointer for
            // that property; otherwise the native-layout results land here and are converted after
            // the call.
            using var rects = destinationRectangles.Length == 0
                ? NativeAlloc<D2D_RECT_F>.Null
                : NativeAlloc.New<D2D_RECT_F>(destinationRectangles.Length, true);

            using var strs = sourceRectangles.Length == 0
                ? NativeAlloc<D2D_RECT_U>.Null
                : NativeAlloc.New<D2D_RECT_U>(sourceRectangles.Length, true);


            // An empty span yields a null pinnable reference, so empty colors or transforms pass a
            // null pointer; non-empty ones are written directly into the caller's memory by the
            // native call.
            fixed (ColorRgba128Float* pColors = &colors.GetPinnableReference())
            fixed (Matrix3x2Float* pTransforms = &transforms.GetPinnableReference())
            {
                // The checked context covers the uint casts, so a negative startIndex throws
                // OverflowException rather than wrapping to a huge index.
                HRESULT hr = checked(self.pD2D1SpriteBatch->GetSprites(
                    (uint)startIndex,
                    (uint)count,
                    (D2D_RECT_F*)rects,
                    (D2D_RECT_U*)strs,
                    (DXGI_RGBA*)pColors,
                    (D2D_MATRIX_3X2_F*)pTransforms));

                hr.ThrowOnError();
            }

            // Only the rectangle spans the caller supplied are converted back from their native
            // layouts.
            if (destinationRectangles.Length > 0)
            {
                ConvertToRectFloats(rects.Span, destinationRectangles);
            }

            if (sourceRectangles.Length > 0)
            {
                ConvertToRectInt32s(strs.Span, sourceRectangles);
            }
        }

        public void SetSprites(
        int startIndex,
        int spriteCount,
        ReadOnlySpan<RectFloat> destinationRectangles,
        ReadOnlySpan<RectInt32> sourceRectangles,
        ReadOnlySpan<ColorRgba128Float> colors,
        ReadOnlySpan<Matrix3x2Float> transforms)
        {
            using var self = AcquireSelfHandle();


            // Each span may have 0, 1 or spriteCount entries; for spriteCount 5, one color applies
            // to all five sprites, while two colors throws.
            if ((destinationRectangles.Length > 0 && destinationRectangles.Length != 1 && destinationRectangles.Length != spriteCount) ||
                (sourceRectangles.Length > 0 && sourceRectangles.Length != 1 && sourceRectangles.Length != spriteCount) ||
                (colors.Length > 0 && colors.Length != 1 && colors.Length != spriteCount) ||
                (transforms.Length > 0 && transforms.Length != 1 && transforms.Length != spriteCount))
            {
                throw new ArgumentException("Each span must have a length of 0, 1, or spriteCount. You may use a length of 0, which will leave that property unmodified. A length of 1 will use the same property value for all sprites.");
            }

            using var rects = destinationRectangles.Length == 0
                ? NativeAlloc<D2D_RECT_F>.Null
                : NativeAlloc.New<D2D_RECT_F>(destinationRectangles.Length, true);

            if (destinationRectangles.Length > 0)
            {
                ConvertToD2D_RECT_Fs(destinationRectangles, rects.Span);
            }

            using var strs = sourceRectangles.Length == 0
                ? NativeAlloc<D2D_RECT_U>.Null
                : NativeAlloc.New<D2D_RECT_U>(sourceRectangles.Length, true);

            if (sourceRectangles.Length > 0)
            {
                ConvertToD2D_RECT_Us(sourceRectangles, strs.Span);
            }

            // A stride of 0 makes the native side reuse the single element for every sprite;
            // longer spans advance by the element size. With an empty span the pointer is null as
            // well.
            uint rects_stride = (uint)(destinationRectangles.Length > 1 ? sizeof(D2D_RECT_F) : 0);
            uint strs_stride = (uint)(sourceRectangles.Length > 1 ? sizeof(D2D_RECT_U) : 0);
            uint colors_stride = (uint)(colors.Length > 1 ? sizeof(ColorRgba128Float) : 0);
            uint transforms_stride = (uint)(transforms.Length > 1 ? sizeof(Matrix3x2Float) : 0);

            fixed (ColorRgba128Float* pColors = &colors.GetPinnableReference())
            fixed (Matrix3x2Float* pTransforms = &transforms.GetPinnableReference())
            {
                // The checked casts reject a negative startIndex or spriteCount with
                // OverflowException.
                HRESULT hr = checked(self.pD2D1SpriteBatch->SetSprites(
                    (uint)startIndex,
                    (uint)spriteCount,
                    (D2D_RECT_F*)rects,
                    (D2D_RECT_U*)strs,
                    (DXGI_RGBA*)pColors,
                    (D2D_MATRIX_3X2_F*)pTransforms,
                    rects_stride,
                    strs_stride,
                    colors_stride,
                    transforms_stride));

                hr.ThrowOnError();
            }
        }

        public void AddSprites(
        int spriteCount,
        ReadOnlySpan<RectFloat> destinationRectangles,
        ReadOnlySpan<RectInt32> sourceRectangles,
        ReadOnlySpan<ColorRgba128Float> colors,
        ReadOnlySpan<Matrix3x2Float> transforms)
        {
            using var self = AcquireSelfHandle();

            // Unlike the other spans, destinationRectangles may not be empty here: it must hold 1
            // or spriteCount entries, so every appended sprite has a destination.
            if (destinationRectangles.Length != 1 && destinationRectangles.Length != spriteCount ||
                sourceRectangles.Length > 0 && sourceRectangles.Length != 1 && sourceRectangles.Length != spriteCount ||
                colors.Length > 0 && colors.Length != 1 && colors.Length != spriteCount ||
                transforms.Length > 0 && transforms.Length != 1 && transforms.Length != spriteCount)
            {
                throw new ArgumentException("The destinationRectangles span must have a length of 1 or spriteCount. The other spans must have a length of 0, 1, or spriteCount. A length of 0 will use the default value for that property, reduce memory usage, and improve performance. A length of 1 will use the same property value for all sprites.");
            }

            // The destination buffer is always allocated, with no Null branch, because the check
            // above requires at least one rectangle whenever spriteCount is nonzero.
            using var rects = NativeAlloc.New<D2D_RECT_F>(destinationRectangles.Length, true);

            ConvertToD2D_RECT_Fs(destinationRectangles, rects.Span);

            using var strs = sourceRectangles.Length == 0
                ? NativeAlloc<D2D_RECT_U>.Null
                : NativeAlloc.New<D2D_RECT_U>(sourceRectangles.Length, true);

            if (sourceRectangles.Length > 0)
            {
                ConvertToD2D_RECT_Us(sourceRectangles, strs.Span);
            }

            uint rects_stride = (uint)(destinationRectangles.Length > 1 ? sizeof(D2D_RECT_F) : 0);
            uint strs_stride = (uint)(sourceRectangles.Length > 1 ? sizeof(D2D_RECT_U) : 0);
            uint colors_stride = (uint)(colors.Length > 1 ? sizeof(ColorRgba128Float) : 0);
            uint transforms_stride = (uint)(transforms.Length > 1 ? sizeof(Matrix3x2Float) : 0);

            fixed (ColorRgba128Float* pColors = &colors.GetPinnableReference())
            fixed (Matrix3x2Float* pTransforms = &transforms.GetPinnableReference())
            {
                // Sprites are appended, so no start index is passed; only the count needs a
                // checked cast.
                HRESULT hr = self.pD2D1SpriteBatch->AddSprites(
                    checked((uint)spriteCount),
                    (D2D_RECT_F*)rects,
                    (D2D_RECT_U*)strs,
                    (DXGI_RGBA*)pColors,
                    (D2D_MATRIX_3X2_F*)pTransforms,
                    rects_stride,
                    strs_stride,
                    colors_stride,
                    transforms_stride);

                hr.ThrowOnError();
            }
        }

        /// <summary>
        /// Each member wraps its native call in a using over this handle.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        /// <summary>
        /// A stack-only handle: the constructor throws if the wrapper is disposed, the pointer is
        /// borrowed without AddRef, and Dispose calls GC.KeepAlive so the wrapper cannot be
        /// collected before the using scope ends.
        /// </summary>
        protected readonly ref struct SelfHandle
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1SpriteBatch self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            public ID2D1SpriteBatch* pD2D1SpriteBatch
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1SpriteBatch*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                GC.KeepAlive(self);
            }

            private readonly D2D1SpriteBatch self;
        }

        internal static D2D1SpriteBatch Create(ID2D1SpriteBatch* pObject) => new(pObject);

        /// <summary>
        /// QueryInterface writes into a ComPtr that is disposed on return, releasing the reference
        /// that call added; failure returns null instead of throwing.
        /// </summary>
        internal static D2D1SpriteBatch? TryCreate(IUnknown* pUnknown)
        {
            using var pD2D1SpriteBatch = new ComPtr<ID2D1SpriteBatch>();
            return pUnknown->QueryInterface(__uuidof<ID2D1SpriteBatch>(), (void**)pD2D1SpriteBatch.GetAddressOf()).SUCCEEDED
                ? Create(pD2D1SpriteBatch.Get())
                : null;
        }

        internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1SpriteBatch* pObject, ObjectRefProxyOptions proxyOptions)
            => new D2D1SpriteBatchProxy(innerRef, pObject, proxyOptions);

        /// <summary>
        /// Same query as TryCreate, but on success builds a proxy around innerRef rather than a
        /// plain wrapper.
        /// </summary>
        internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using var pD2D1SpriteBatch = new ComPtr<ID2D1SpriteBatch>();
            return pUnknown->QueryInterface(__uuidof<ID2D1SpriteBatch>(), (void**)pD2D1SpriteBatch.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, pD2D1SpriteBatch.Get(), proxyOptions)
                : null;
        }
    }
}
