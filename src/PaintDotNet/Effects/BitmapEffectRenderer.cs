/*
 * Adapts an effect that supports bitmap rendering to IBitmapEffectRenderer, holding its own
 * reference to that effect until disposed. It enforces the call order: Initialize first, then
 * SetToken, then Render. GetRenderColorContext also needs Initialize. A skipped step throws
 * NotInitializedException, and all other members forward straight to the effect. The explicit
 * interface members route through the public methods, so both entry points share the same checks.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Threading;
using static PaintDotNet.Diagnostics.Validate;

namespace PaintDotNet.Effects
{
    internal sealed class BitmapEffectRenderer
        : RefTrackedObject, IBitmapEffectRenderer
    {
        /// <summary>
        /// Owned reference, taken with CreateRef in the constructor and released in Dispose.
        /// </summary>
        private ISupportBitmapEffectRenderer effect;

        public BitmapEffectRenderer(ISupportBitmapEffectRenderer effect)
        {
            this.effect = effect.CreateRef();

            // Takes the object off the finalization queue, so the finalizer never calls
            // Dispose(false) on it.
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the effect reference before the base class disposes.
            DisposableUtil.Free(ref this.effect, disposing);
            base.Dispose(disposing);
        }

        public IEffect Effect => this.effect;

        public bool IsCancelRequested => this.effect.IsCancelRequested;

        public CancellationToken CancellationToken => this.effect.CancellationToken;

        public IReadOnlyBitmapEffectRenderInfo RenderInfo => this.effect.BitmapRenderInfo;

        public void Initialize(BitmapEffectInitializeInfo initializeInfo) =>
            this.effect.InitializeRenderInfo(initializeInfo);

        public void SetToken(EffectConfigToken newToken)
        {
            // InitializeRenderInfo sets this flag; a token that arrives before render info exists
            // is refused.
            if (!this.effect.InitializeRenderInfoCalled)
            {
                throw new NotInitializedException("Initialize must be called first");
            }

            this.effect.SetToken(newToken);
        }

        public IColorContext? GetRenderColorContext(in PixelFormat pixelFormat)
        {
            if (!this.effect.InitializeRenderInfoCalled)
            {
                throw new NotInitializedException("Initialize must be called first");
            }

            return this.effect.GetRenderColorContext(in pixelFormat);
        }

        public unsafe void Render(
            void* pBuffer,
            int bufferStride,
            nint bufferSize,
            in PixelFormat bufferFormat,
            RectInt32 renderRect)
        {
            // Rendering without a token throws, even if Initialize has already run.
            if (!this.effect.SetTokenCalled)
            {
                throw new NotInitializedException("SetToken was not called");
            }

            // Once cancellation is requested the call returns without touching the buffer.
            if (this.IsCancelRequested)
            {
                return;
            }

            this.effect.Render(pBuffer, bufferStride, bufferSize, in bufferFormat, renderRect);
        }

        public void CancelRendering() => this.effect.CancelRendering();

        /// <summary>
        /// The schedule comes straight from the effect, as groups of rectangles built from
        /// renderScans.
        /// </summary>
        PooledArrayList<PooledNativeList<RectInt32>>? IEffectRenderer.GetRenderingSchedule(
            IReadOnlyList<RectInt32> renderScans)
        {
            return this.effect.GetRenderingSchedule(renderScans);
        }

        void IInternalImpl.InternalImplementationOnly() { }

        IColorContext? IBitmapEffectRenderer.GetRenderColorContext(in PixelFormat renderPixelFormat)
        {
            return this.GetRenderColorContext(in renderPixelFormat);
        }

        unsafe void IBitmapEffectRenderer.Render(
            void* pBuffer,
            int bufferStride,
            nint bufferSize,
            in PixelFormat bufferPixelFormat,
            RectInt32 renderRect)
        {
            this.Render(pBuffer, bufferStride, bufferSize, in bufferPixelFormat, renderRect);
        }
    }
}
