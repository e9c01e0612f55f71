/*
 * Bundles a read-only view of a document for effects: its resolution, metadata, color profiles and
 * their contexts, the flattened composite bitmap and the per-layer infos. The constructor takes
 * its own reference on each input. If the composite bitmap is a wrapper, it keeps the inner bitmap
 * instead. It also builds a cache that hands out the composite in requested pixel formats. Dispose
 * frees each reference held in the fields, and layer entries are released only on an explicit
 * dispose.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace PaintDotNet.Effects
{
    internal sealed class EffectDocumentInfo
        : RefTrackedObject,
        IEffectDocumentInfo
    {
        /// <summary>
        /// Own reference to the composite bitmap; Size and PixelFormat are read through it rather
        /// than stored separately.
        /// </summary>
        private IBitmapSource compositeBitmap;
        /// <summary>
        /// Serves GetCompositeBitmap for each requested pixel format, built over the composite
        /// field and both color profiles.
        /// </summary>
        private GetEffectInputBitmapCache getEffectInputBitmapCache;
        private IEffectDocumentMetadata metadata;
        private IReadOnlyList<IEffectLayerInfo> layers;
        private IColorProfile colorProfile;
        private IColorContext colorContext;
        private IColorProfile colorProfileLinear;
        private IColorContext colorContextLinear;

        public SizeInt32 Size => compositeBitmap.Size;

        public Resolution Resolution { get; }

        public IEffectDocumentMetadata Metadata => metadata;

        public IReadOnlyList<IEffectLayerInfo> Layers => layers;

        public PixelFormat PixelFormat => compositeBitmap.PixelFormat;

        IColorProfile IEffectDocumentInfo.ColorProfile => colorProfile;

        public IColorContext ColorContext => colorContext;

        IColorProfile IEffectDocumentInfo.ColorProfileLinear => colorProfileLinear;

        IColorContext IEffectDocumentInfo.ColorContextLinear => colorContextLinear;

        public EffectDocumentInfo(
            Resolution resolution,
            IEffectDocumentMetadata metadata,
            IColorProfile colorProfile,
            IColorProfile colorProfileLinear,
            IBitmapSource compositeBitmap,
            IReadOnlyList<IEffectLayerInfo> layers)
        {
            // An empty layer list is rejected before any reference is taken, so throwing here
            // leaves nothing to release.
            if (layers.Count == 0)
            {
                throw new ArgumentOutOfRangeException("layers", "There must be at least 1 layer");
            }

            Resolution = resolution;

            this.metadata = metadata.CreateRef();
            this.colorProfile = colorProfile.CreateRef();
            // The contexts are fetched from the caller's profiles rather than from the new
            // references, and Dispose frees them alongside the profiles.
            this.colorContext = colorProfile.GetColorContext();
            this.colorProfileLinear = colorProfileLinear.CreateRef();
            this.colorContextLinear = colorProfileLinear.GetColorContext();

            // Probes whether the bitmap is an internal wrapper; the probe's own reference is
            // released by using at the end of the constructor.
            using var compositeBitmapInnerObjectRefWrapper = compositeBitmap.TryCastOrCreateRefUnsafe<IInternalObjectRefWrapper>();

            if (!(compositeBitmapInnerObjectRefWrapper.Ref is null))
            {
                // For a wrapper, the field holds a new reference to the inner bitmap, so the
                // wrapper itself is not kept.
                this.compositeBitmap = compositeBitmapInnerObjectRefWrapper.Ref.GetInternalObjectNoAddRef().CreateRef<IBitmapSource>();
            }
            else
            {
                this.compositeBitmap = compositeBitmap.CreateRef();
            }

            // Must come after the composite field is set, since the cache is given the field,
            // which may be the unwrapped inner bitmap.
            this.getEffectInputBitmapCache = new(this.compositeBitmap, colorProfile, colorProfileLinear);

            // Each layer gets its own reference, collected into an immutable array, so the caller
            // may release its own layer references afterwards.
            this.layers = layers.Select(layer => layer.CreateRef()).ToImmutableArray();
        }

        /// <summary>
        /// The color profile fields are freed here, matching the references the constructor takes
        /// to them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref metadata, disposing);
            DisposableUtil.Free(ref colorContext, disposing);
            DisposableUtil.Free(ref colorContextLinear, disposing);
            DisposableUtil.Free(ref colorProfile, disposing);
            DisposableUtil.Free(ref colorProfileLinear, disposing);
            DisposableUtil.Free(ref compositeBitmap, disposing);
            DisposableUtil.Free(ref getEffectInputBitmapCache, disposing);

            if (disposing)
            {
                // Layer references are freed only when disposing, but the field is cleared in
                // either case.
                DisposableUtil.FreeContents((IList<IEffectLayerInfo?>)layers);
            }

            this.layers = null!;

            base.Dispose(disposing);
        }

        /// <inheritdoc/>
        public IEffectInputBitmap GetCompositeBitmap(in PixelFormat pixelFormat)
        {
            // Delegates entirely to the cache built in the constructor.
            return getEffectInputBitmapCache.GetBitmap(pixelFormat);
        }

        IBitmapSource IEffectDocumentInfo.GetCompositeBitmapInternalNoAddRef()
        {
            // Returns the held composite without CreateRef, so the caller gets no reference of its
            // own and must not dispose it.
            return this.compositeBitmap;
        }

        void IInternalImpl.InternalImplementationOnly()
        {
        }

        IEffectInputBitmap IEffectDocumentInfo.GetCompositeBitmap(in PixelFormat pixelFormat)
        {
            // The interface method forwards to the public one, so both paths share the same cache.
            return GetCompositeBitmap(pixelFormat);
        }
    }
}
