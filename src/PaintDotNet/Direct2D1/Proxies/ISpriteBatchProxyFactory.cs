/*
 * Pairs a factory with a proxy for ISpriteBatch. CreateProxy casts the IObjectRef and wraps it,
 * and the proxy forwards SpriteCount, AddSprites, Clear, GetSprites, SetSprites and the factory
 * accessors to InnerRef, each after VerifyNotDisposed. The proxy keeps no sprite data of its own,
 * so every count and read comes from the inner batch.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class ISpriteBatchProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // A non-matching objectRef makes the cast throw InvalidCastException.
            return new ISpriteBatchProxy((ISpriteBatch)objectRef, proxyOptions);
        }
    }

    internal sealed class ISpriteBatchProxy
        : ObjectRefProxy<ISpriteBatch>,
          ISpriteBatch
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISpriteBatchProxy(
            ISpriteBatch objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the incoming batch once, at wrap time.
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        /// <summary>
        /// Not cached: after AddSprites or Clear through this proxy, the next read reflects the
        /// inner batch directly.
        /// </summary>
        public int SpriteCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.SpriteCount;
            }
        }

        /// <summary>
        /// spriteCount and the four spans go through unchanged; the proxy compares neither the
        /// count with the span lengths nor the spans with each other.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddSprites(
            int spriteCount,
            ReadOnlySpan<RectFloat> destinationRectangles,
            ReadOnlySpan<RectInt32> sourceRectangles,
            ReadOnlySpan<ColorRgba128Float> colors,
            ReadOnlySpan<Matrix3x2Float> transforms)
        {
            VerifyNotDisposed();
            InnerRef.AddSprites(spriteCount, destinationRectangles, sourceRectangles, colors, transforms);
        }

        /// <summary>
        /// Forwards only after the check, so it clears the inner batch itself; SpriteCount, read
        /// afterwards, comes from that same batch.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear()
        {
            VerifyNotDisposed();
            InnerRef.Clear();
        }

        /// <summary>
        /// The caller's spans are filled by the inner batch from startIndex on; the proxy checks
        /// neither startIndex nor span lengths.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void GetSprites(
            int startIndex,
            Span<RectFloat> destinationRectangles,
            Span<RectInt32> sourceRectangles,
            Span<ColorRgba128Float> colors,
            Span<Matrix3x2Float> transforms)
        {
            VerifyNotDisposed();
            InnerRef.GetSprites(startIndex, destinationRectangles, sourceRectangles, colors, transforms);
        }

        /// <summary>
        /// Unlike AddSprites, this takes a start position and overwrites existing entries from
        /// startIndex on; every argument is passed through as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetSprites(
            int startIndex,
            int spriteCount,
            ReadOnlySpan<RectFloat> destinationRectangles,
            ReadOnlySpan<RectInt32> sourceRectangles,
            ReadOnlySpan<ColorRgba128Float> colors,
            ReadOnlySpan<Matrix3x2Float> transforms)
        {
            VerifyNotDisposed();
            InnerRef.SetSprites(startIndex, spriteCount, destinationRectangles, sourceRectangles, colors, transforms);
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
        /// Returns the inner HRESULT unchanged; ppFactory7 is written only by the inner call.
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
