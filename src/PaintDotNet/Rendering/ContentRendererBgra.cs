/*
 * Draws one or more masked content renderers over an underlying renderer using a ContentBlendMode,
 * optionally clipped by a mask renderer that is evaluated lazily on first use. When the mode maps
 * to a CompositionOp, the content is first flattened onto a cleared destination with normal
 * blending, and that result is then blended with the underlying image. Other modes render the
 * underlying image into the destination and write each content piece over it through its effective
 * mask. The effective mask is the content mask, the clip mask window, or their product. A
 * cancellation flag, set by Cancel from any thread, is checked between most steps and throws
 * OperationCanceledException.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using PaintDotNet.Threading;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

namespace PaintDotNet.Rendering;

internal sealed class ContentRendererBgra
    : Renderer<ColorBgra>,
      ICancellable
{
    /// <summary>
    /// Set to 1 by Cancel and never reset, so once cancelled, every later render throws at its
    /// first check.
    /// </summary>
    private int isCancellationRequested;

    private readonly IRenderer<ColorBgra> sourceUnder;
    private readonly ContentBlendMode blendMode;
    private readonly IMaskedRenderer<ColorBgra, ColorAlpha8>[] contentRenderers;
    /// <summary>
    /// Wraps the caller's clip-mask source, so that its value and its size check run only when it
    /// is first read.
    /// </summary>
    private readonly Result<IRenderer<ColorAlpha8>>? lazyClipMaskRenderer;
    /// <summary>
    /// Stays 0 until the first call to EnsureLazyClipMaskRendererIsInitialized swaps in 1; only
    /// that first call may trigger evaluation.
    /// </summary>
    private int isLazyClipMaskRendererInitialized;
    /// <summary>
    /// Null when the blend mode is not a composition op. This choice, fixed at construction,
    /// selects RenderComposited or RenderNonComposited for every render.
    /// </summary>
    private readonly CompositionOp? compositionOp;

    /// <summary>
    /// Pairs sourceOver with its mask as a single masked content renderer.
    /// </summary>
    public ContentRendererBgra(
        IRenderer<ColorBgra> sourceUnder,
        ContentBlendMode blendMode,
        IRenderer<ColorBgra> sourceOver,
        [DisallowNull] IRenderer<ColorAlpha8>? sourceMaskOver,
        Result<IRenderer<ColorAlpha8>?>? lazyClipMaskRenderer = null)
        : this(sourceUnder, blendMode, new MultiplexedMaskedRenderer<ColorBgra, ColorAlpha8>(sourceOver, sourceMaskOver), lazyClipMaskRenderer)
    {
    }

    public ContentRendererBgra(
        IRenderer<ColorBgra> sourceUnder,
        ContentBlendMode blendMode,
        IMaskedRenderer<ColorBgra, ColorAlpha8> contentRenderer,
        Result<IRenderer<ColorAlpha8>?>? lazyClipMaskRenderer = null)
        : this(sourceUnder, blendMode, [contentRenderer], lazyClipMaskRenderer)
    {
    }

    /// <summary>
    /// The size comes from sourceUnder. Every content renderer must match it, or an
    /// ArgumentException naming the offending index is thrown.
    /// </summary>
    public ContentRendererBgra(
        IRenderer<ColorBgra> sourceUnder,
        ContentBlendMode blendMode,
        IEnumerable<IMaskedRenderer<ColorBgra, ColorAlpha8>> contentRenderers,
        Result<IRenderer<ColorAlpha8>?>? lazyClipMaskRenderer = null)
        : base(sourceUnder.Size())
    {
        this.sourceUnder = sourceUnder;
        this.blendMode = blendMode;
        this.compositionOp = this.blendMode.IsCompositionOp()
            ? this.blendMode.CreateCompositionOp()
            : null;

        this.contentRenderers = contentRenderers.ToArray();
        for (int i = 0; i < this.contentRenderers.Length; ++i)
        {
            if (this.contentRenderers[i].Size() != Size)
            {
                throw new ArgumentException($"{nameof(contentRenderers)}[{i}].Size() != this.Size()");
            }
        }

        // The clip mask size check is deferred into the lazy value, so a mismatched clip mask
        // throws when the mask is first read during rendering, not here.
        this.lazyClipMaskRenderer = LazyResult.New(() =>
        {
            IRenderer<ColorAlpha8>? maskRenderer = lazyClipMaskRenderer?.Value;
            if (maskRenderer is not null && maskRenderer.Size() != Size)
            {
                throw new ArgumentException("clipMaskRenderer.Size() != this.Size()");
            }
            return maskRenderer;
        });

        GC.SuppressFinalize(this);
    }

    public void Cancel()
    {
        // The interlocked write makes the flag visible to the Volatile.Read done on the rendering
        // thread.
        Interlocked.Exchange(ref isCancellationRequested, 1);
    }

    public bool IsCancellationRequested
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Volatile.Read(in isCancellationRequested) == 1;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void ThrowIfCancellationRequested()
    {
        if (IsCancellationRequested)
        {
            ExceptionUtil.ThrowOperationCanceledException();
        }
    }

    /// <summary>
    /// Returns true only for the first call on this instance, and then only if EnsureEvaluated
    /// reports true. Every later call returns false without touching the lazy value.
    /// </summary>
    private bool EnsureLazyClipMaskRendererIsInitialized()
    {
        return
            this.lazyClipMaskRenderer is not null &&
            Interlocked.Exchange(ref this.isLazyClipMaskRendererInitialized, 1) == 0 &&
            this.lazyClipMaskRenderer.EnsureEvaluated();
    }

    protected override unsafe void OnRender(RegionPtr<ColorBgra> dst, Point2Int32 renderOffset)
    {
        ThrowIfCancellationRequested();

        // Unless this call just evaluated the clip mask, at most one preparable content renderer
        // is advanced per render: the loop stops at the first whose TryPrepareNextStage returns
        // true.
        if (!EnsureLazyClipMaskRendererIsInitialized())
        {
            for (int i = 0; i < this.contentRenderers.Length; ++i)
            {
                if (this.contentRenderers[i] is IPreparableRenderer preparable &&
                    preparable.TryPrepareNextStage())
                {
                    ThrowIfCancellationRequested();
                    break;
                }
            }
        }
        else
        {
            ThrowIfCancellationRequested();
        }

        if (this.compositionOp is not null)
        {
            RenderComposited(dst, renderOffset, this.compositionOp);
        }
        else
        {
            RenderNonComposited(dst, renderOffset);
        }

        ThrowIfCancellationRequested();
    }

    /// <summary>
    /// Returns a null handle when there is no clip mask; otherwise it returns a handle to a surface
    /// holding the mask over renderRect, which the caller owns and must dispose.
    /// </summary>
    private RefHandle<ISurfaceRef<ColorAlpha8>> TryCreateClipMaskWindow(RectInt32 renderRect)
    {
        IRenderer<ColorAlpha8>? clipMaskRenderer = this.lazyClipMaskRenderer?.Value;
        if (clipMaskRenderer is null)
        {
            return RefHandle<ISurfaceRef<ColorAlpha8>>.Null;
        }

        return clipMaskRenderer.UseTileOrToSurface(renderRect).Cast<ISurfaceRef<ColorAlpha8>>();
    }

    private void RenderComposited(
        RegionPtr<ColorBgra> dst,
        Point2Int32 renderOffset,
        CompositionOp compositionOp)
    {
        // The clip mask window handle is created at most once per call and shared by all content
        // renderers; the finally block disposes it.
        RectInt32 renderRect = new(renderOffset, dst.Size);
        RefHandle<ISurfaceRef<ColorAlpha8>> clipMaskWindowSurfaceUnderlayHandle = default;

        try
        {
            // temp holds each content piece in turn and finally sourceUnder, so sourceUnder can
            // only be rendered after all content has been flattened into dst.
            using var tempTicket = RegionPtrPool.Shared.Use<ColorBgra>(dst.Size);
            RegionPtr<ColorBgra> temp = tempTicket.Region;

            ThrowIfCancellationRequested();

            using var tempMaskTicket = RegionPtrPool.Shared.Use<ColorAlpha8>(dst.Size);
            RegionPtr<ColorAlpha8> tempMask = tempMaskTicket.Region;

            ThrowIfCancellationRequested();

            // dst collects the flattened content, so it starts transparent and each content piece
            // is normal-blended onto it.
            dst.Clear();

            ThrowIfCancellationRequested();

            for (int i = 0; i < this.contentRenderers.Length; ++i)
            {
                IMaskedRenderer<ColorBgra, ColorAlpha8> contentRenderer = this.contentRenderers[i];

                bool hasContentMask = contentRenderer.HasContentMask;

                // Render contentSource to 'temp', using renderer-provided opacity mask if available
                contentRenderer.Render(
                    temp,
                    hasContentMask ? tempMask : null,
                    renderOffset);

                ThrowIfCancellationRequested();

                // Get the lazily-created clip mask, and create the window surface if necessary
                IRenderer<ColorAlpha8>? clipMaskRenderer = this.lazyClipMaskRenderer?.Value;
                ThrowIfCancellationRequested();
                if (hasContentMask || clipMaskRenderer is not null)
                {
                    if (!hasContentMask && clipMaskRenderer is not null)
                    {
                        // Clip only: the window is created on first need in this call and reused
                        // by later content, and then temp's alpha is scaled by it.
                        clipMaskWindowSurfaceUnderlayHandle = clipMaskWindowSurfaceUnderlayHandle.HasRef
                            ? clipMaskWindowSurfaceUnderlayHandle
                            : TryCreateClipMaskWindow(renderRect);
                        ThrowIfCancellationRequested();
                        temp.MultiplyAlphaChannel(clipMaskWindowSurfaceUnderlayHandle.AsRegionPtr());
                        ThrowIfCancellationRequested();
                    }
                    else if (hasContentMask && clipMaskRenderer is null)
                    {
                        temp.MultiplyAlphaChannel(tempMask);
                        ThrowIfCancellationRequested();
                    }
                    else if (hasContentMask && clipMaskRenderer is not null)
                    {
                        // Both masks: the clip is folded into tempMask first, so temp's alpha is
                        // scaled once by the combined mask.
                        clipMaskWindowSurfaceUnderlayHandle = clipMaskWindowSurfaceUnderlayHandle.HasRef
                            ? clipMaskWindowSurfaceUnderlayHandle
                            : TryCreateClipMaskWindow(renderRect);
                        ThrowIfCancellationRequested();
                        tempMask.Multiply(clipMaskWindowSurfaceUnderlayHandle.AsRegionPtr());
                        ThrowIfCancellationRequested();
                        temp.MultiplyAlphaChannel(tempMask);
                        ThrowIfCancellationRequested();
                    }
                }

                // Composite the masked content onto dst.
                CompositionOps.Normal.Static.Apply(dst, temp);

                ThrowIfCancellationRequested();
            }

            // Render sourceUnder into temp.
            this.sourceUnder.Render(temp, renderOffset);
            ThrowIfCancellationRequested();

            // Composite the content onto sourceUnder with the blend mode.
            compositionOp.Apply(dst, temp, dst);

            ThrowIfCancellationRequested();
        }
        finally
        {
            clipMaskWindowSurfaceUnderlayHandle.Dispose();
        }
    }

    private void RenderNonComposited(
        RegionPtr<ColorBgra> dst,
        Point2Int32 renderOffset)
    {
        RectInt32 renderRect = new(renderOffset, dst.Size);
        RefHandle<ISurfaceRef<ColorAlpha8>> clipMaskWindowSurfaceUnderlayHandle = default;
        // The mask region is rented only once some content renderer has a mask, and later ones
        // reuse it; the finally block returns it.
        RegionPtrPoolTicket<ColorAlpha8> tempMaskTicket = default;
        RegionPtr<ColorAlpha8>? tempMaskOptional = null;

        try
        {
            using RegionPtrPoolTicket<ColorBgra> tempTicket = RegionPtrPool.Shared.Use<ColorBgra>(dst.Size);
            RegionPtr<ColorBgra> temp = tempTicket.Region;

            ThrowIfCancellationRequested();

            // Copy sourceUnder to dst.
            this.sourceUnder.Render(dst, renderOffset);

            ThrowIfCancellationRequested();

            // dst already holds sourceUnder, and each content piece is then written over it in
            // place, in array order.
            for (int i = 0; i < this.contentRenderers.Length; ++i)
            {
                IMaskedRenderer<ColorBgra, ColorAlpha8> contentRenderer = this.contentRenderers[i];

                bool hasContentMask = contentRenderer.HasContentMask;

                // Create tempMask and tempMaskOptional if not already done
                if (hasContentMask && tempMaskOptional is null)
                {
                    tempMaskTicket = RegionPtrPool.Shared.Use<ColorAlpha8>(dst.Size);
                    tempMaskOptional = tempMaskTicket.Region;
                    ThrowIfCancellationRequested();
                }

                // Render contentSource to 'temp', using renderer-provided opacity mask if available
                contentRenderer.Render(
                    temp,
                    hasContentMask ? tempMaskOptional : null,
                    renderOffset);

                ThrowIfCancellationRequested();

                // Get the lazily-created clip mask, and create the window surface if necessary
                IRenderer<ColorAlpha8>? clipMaskRenderer = this.lazyClipMaskRenderer?.Value;
                ThrowIfCancellationRequested();

                RegionPtr<ColorAlpha8>? effectiveTempMask;
                // Chooses the mask for writing temp over dst: none, the clip window, the content
                // mask, or the content mask multiplied by the clip window. With no mask, temp
                // replaces dst outright, overwriting sourceUnder and earlier content in this
                // rectangle.
                if (!hasContentMask && clipMaskRenderer is null)
                {
                    // Nothing; just keep the mask optional empty
                    effectiveTempMask = null;
                }
                else if (!hasContentMask && clipMaskRenderer is not null)
                {
                    clipMaskWindowSurfaceUnderlayHandle = clipMaskWindowSurfaceUnderlayHandle.HasRef
                        ? clipMaskWindowSurfaceUnderlayHandle
                        : TryCreateClipMaskWindow(renderRect);
                    ThrowIfCancellationRequested();

                    effectiveTempMask = clipMaskWindowSurfaceUnderlayHandle.AsRegionPtr();
                }
                else if (hasContentMask && clipMaskRenderer is null)
                {
                    // Keep the actual temp mask
                    effectiveTempMask = tempMaskOptional;
                }
                else
                {
                    clipMaskWindowSurfaceUnderlayHandle = clipMaskWindowSurfaceUnderlayHandle.HasRef
                        ? clipMaskWindowSurfaceUnderlayHandle
                        : TryCreateClipMaskWindow(renderRect);
                    ThrowIfCancellationRequested();

                    // tempMaskOptional is non-null here because hasContentMask is true, and the
                    // rental above ran for the first such renderer.
                    tempMaskOptional!.Value.Multiply(clipMaskWindowSurfaceUnderlayHandle.AsRegionPtr());
                    ThrowIfCancellationRequested();

                    effectiveTempMask = tempMaskOptional;
                }

                // Write the content onto dst, through the mask if there is one.
                if (effectiveTempMask is null)
                {
                    // No mask; plain copy
                    temp.CopyTo(dst);
                    ThrowIfCancellationRequested();
                }
                else
                {
                    // With a mask, each dst pixel is combined with the temp pixel by
                    // ColorBgra.Overwrite using the mask's alpha byte.
                    RenderPixelOp(dst, temp, effectiveTempMask.Value, new OverwritePixelOp());
                    ThrowIfCancellationRequested();
                }
            }
        }
        finally
        {
            tempMaskTicket.Dispose();
            clipMaskWindowSurfaceUnderlayHandle.Dispose();
        }
    }

    /// <summary>
    /// Adapts ColorBgra.Overwrite to the pixel-op shape that RenderPixelOp expects; as a struct
    /// type argument, it lets the JIT specialize RenderPixelOp for it.
    /// </summary>
    private readonly struct OverwritePixelOp
        : IBinaryPixelOpBgra
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorBgra Apply(ColorBgra x, ColorBgra y, ColorAlpha8 ya)
        {
            return ColorBgra.Overwrite(x, y, ya.a);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void Apply(ColorBgra* pDstSrc1, ColorBgra* pSrc2, ColorAlpha8* pSrc2A, int length)
        {
            // really we just want to Apply byte* columns to ColorBgra* columns
            ColorBgra.Overwrite(pDstSrc1, pSrc2, (byte*)pSrc2A, length);
        }
    }

    /// <summary>
    /// An operation on dst pixels, source pixels and the source mask. The pointer form processes
    /// length pixels from the given pointers and writes into the first.
    /// </summary>
    private interface IBinaryPixelOpBgra
    {
        ColorBgra Apply(ColorBgra x, ColorBgra y, ColorAlpha8 ya);
        unsafe void Apply(ColorBgra* pDstSrc1, ColorBgra* pSrc2, ColorAlpha8* pSrc2A, int length);
    }

    /// <summary>
    /// Makes one span call over the whole buffer when dst and srcContent are contiguous and the
    /// same size, the mask is contiguous, and the pixel count fits in int. For example, a
    /// contiguous 100 by 50 region becomes a single call of length 5000. Otherwise it walks the
    /// three regions row by row, calling the op once per row with dst's width.
    /// </summary>
    private static unsafe void RenderPixelOp<TOp>(
        RegionPtr<ColorBgra> dst,
        RegionPtr<ColorBgra> srcContent,
        RegionPtr<ColorAlpha8> srcMask,
        TOp op)
        where TOp : IBinaryPixelOpBgra
    {
        if (srcMask.IsContiguous && dst.Count <= int.MaxValue && RegionPtr.AreSameSizeContiguousMatches(dst, srcContent))
        {
            op.Apply(dst.Ptr, srcContent.Ptr, srcMask.Ptr, (int)dst.Count);
        }
        else
        {
            int width = dst.Width;
            var ptrs = RegionPtr.EnumerateRowsMultiple(dst, srcContent, srcMask);
            while (ptrs.MoveNext())
            {
                op.Apply(ptrs.Current1.Ptr, ptrs.Current2.Ptr, ptrs.Current3.Ptr, width);
            }
        }
    }
}
