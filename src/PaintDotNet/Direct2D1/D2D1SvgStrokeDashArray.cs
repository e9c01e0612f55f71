/*
 * Wraps a native Direct2D SVG stroke dash array so managed code can read its dash count, copy
 * dashes out, write dashes at an index and trim dashes from the end. Each member opens a
 * SelfHandle, which rejects a disposed wrapper and exposes the typed native pointer, then makes
 * one native call and turns a failing HRESULT into an exception through ThrowOnError. Dashes can
 * be passed either as SvgLength values or as plain floats.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<TerraFX.Interop.DirectX.ID2D1SvgStrokeDashArray>]
    internal unsafe partial class D2D1SvgStrokeDashArray
        : D2D1SvgAttribute, ISvgStrokeDashArray
    {
        public D2D1SvgStrokeDashArray(TerraFX.Interop.DirectX.ID2D1SvgStrokeDashArray* pObject) 
            : base((TerraFX.Interop.DirectX.ID2D1SvgAttribute*)pObject)
        {
        }

        public int DashesCount
        {
            get
            {
                using var selfHandle = AcquireSelfHandle();
                // The native count is unsigned, and the checked cast throws OverflowException
                // rather than returning a negative number if the count exceeds int.MaxValue.
                return checked((int)selfHandle.pD2D1SvgStrokeDashArray->GetDashesCount());
            }
        }

        public void GetDashes(Span<SvgLength> dashes, int startIndex = 0)
        {
            using var selfHandle = AcquireSelfHandle();
            // SvgLength is reinterpreted as D2D1_SVG_LENGTH, so the two must keep the same memory
            // layout. Pinning holds the span in place while native code writes into it, and
            // dashes.Length tells the native code how many slots it may fill.
            fixed (SvgLength* pDashes = &dashes.GetPinnableReference())
            {
                // startIndex goes through a checked cast, so a negative value such as -1 throws
                // OverflowException before the native call is made.
                selfHandle.pD2D1SvgStrokeDashArray->GetDashes((TerraFX.Interop.DirectX.D2D1_SVG_LENGTH*)pDashes, (uint)dashes.Length, checked((uint)startIndex))
                    .ThrowOnError();
            }
        }

        public void GetDashes(Span<float> dashes, int startIndex = 0)
        {
            using var selfHandle = AcquireSelfHandle();
            fixed (float* pDashes = &dashes.GetPinnableReference())
            {
                selfHandle.pD2D1SvgStrokeDashArray->GetDashes(pDashes, (uint)dashes.Length, checked((uint)startIndex))
                    .ThrowOnError();
            }
        }

        public void RemoveDashesAtEnd(int dashesCount)
        {
            using var selfHandle = AcquireSelfHandle();
            // A negative dashesCount throws OverflowException here instead of wrapping to a huge
            // unsigned count.
            selfHandle.pD2D1SvgStrokeDashArray->RemoveDashesAtEnd(checked((uint)dashesCount))
                .ThrowOnError();
        }

        public void UpdateDashes(ReadOnlySpan<SvgLength> dashes, int startIndex = 0)
        {
            using var selfHandle = AcquireSelfHandle();
            fixed (SvgLength* pDashes = &dashes.GetPinnableReference())
            {
                selfHandle.pD2D1SvgStrokeDashArray->UpdateDashes((TerraFX.Interop.DirectX.D2D1_SVG_LENGTH*)pDashes, (uint)dashes.Length, checked((uint)startIndex))
                    .ThrowOnError();
            }
        }

        public void UpdateDashes(ReadOnlySpan<float> dashes, int startIndex = 0)
        {
            using var selfHandle = AcquireSelfHandle();
            fixed (float* pDashes = &dashes.GetPinnableReference())
            {
                selfHandle.pD2D1SvgStrokeDashArray->UpdateDashes(pDashes, (uint)dashes.Length, checked((uint)startIndex))
                    .ThrowOnError();
            }
        }

        /// <summary>
        /// Hides the base Clone so callers get the clone already typed as ISvgStrokeDashArray.
        /// </summary>
        public new ISvgStrokeDashArray Clone() => base.Clone().CastOrTransferRef<ISvgStrokeDashArray>();
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        /// <summary>
        /// Scoped with using around each native call. The constructor rejects a disposed wrapper,
        /// and Dispose calls GC.KeepAlive so the wrapper cannot be collected or finalized while its
        /// pointer is still in use.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1SvgStrokeDashArray self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1SvgStrokeDashArray self)
            {
                self.VerifyNotDisposed();

                this.self = self;
            }

            public TerraFX.Interop.DirectX.ID2D1SvgStrokeDashArray* pD2D1SvgStrokeDashArray
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (TerraFX.Interop.DirectX.ID2D1SvgStrokeDashArray*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                GC.KeepAlive(self);
            }
        }
    }
}
