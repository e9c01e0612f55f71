/*
 * Carries an effect's selection as lazily computed results: a geometry list, aliased render scans,
 * optional high-quality antialiased (HQAA) scans, and matching alpha masks. Callers must choose
 * the antialiasing mode once through InitializeAntialiasing or TryInitializeAntialiasing before
 * reading RenderScans, MaskBitmap or MaskBitmapLazyInternal; until then those throw
 * NotInitializedException. When HQAA is chosen but no HQAA data was given, the aliased data is
 * returned instead. CreateFrom passes another instance's lazy results through, and the bounds,
 * mask wrappers and legacy region are derived lazily from them on first use.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using CommunityToolkit.HighPerformance;
using System.ComponentModel;
using System.Drawing;

namespace PaintDotNet.Effects
{
    internal sealed class EffectSelectionInfo
        : RefTrackedObject,
        IEffectSelectionInfo
    {
        internal static EffectSelectionInfo CreateEmpty()
        {
            // An empty selection with a 1x1 mask bitmap and no scans; the mode is fixed to aliased
            // at once, so later requests for HQAA throw AlreadyInitializedException.
            EffectSelectionInfo result = new(
                geometryList: Result.New<GeometryList>(
                    GeometryList.Empty),
                renderScansAliased: Result.New<IReadOnlyList<RectInt32>>(
                    Array.Empty<RectInt32>()),
                renderScansHQAA: null,
                maskBitmapAliased: Result.New<IBitmapSource<ColorAlpha8>>(
                    BitmapAllocator.Allocate<ColorAlpha8>(1, 1, BitmapAllocationOptions.None)),
                maskBitmapHQAA: null);
            result.InitializeAntialiasing(useHQAA: false);
            return result;
        }

        internal static EffectSelectionInfo CreateFrom(
            IEffectSelectionInfo selectionInfo,
            bool? useHQAA = null)
        {
            // Passes the source's lazy results through rather than recomputing them; only the mode
            // is left out.
            EffectSelectionInfo result = new(
                selectionInfo.GeometryListLazy,
                selectionInfo.RenderScansAliasedLazy,
                selectionInfo.RenderScansHQAALazy,
                selectionInfo.MaskBitmapAliasedLazyInternal,
                selectionInfo.MaskBitmapHQAALazyInternal);

            // With a null argument the copy stays uninitialized, and the caller must set the mode
            // before reading scans or masks.
            if (useHQAA != null)
            {
                result.InitializeAntialiasing(useHQAA.Value);
            }

            return result;
        }

        /// <summary>
        /// Each field is a deferred value whose Value is computed on first access; the two HQAA
        /// ones are null when no HQAA data exists.
        /// </summary>
        private readonly Result<GeometryList> geometryList;
        private readonly Result<IReadOnlyList<RectInt32>> renderScansAliased;
        private readonly Result<IReadOnlyList<RectInt32>>? renderScansHQAA;
        private readonly Result<IBitmapSource<ColorAlpha8>> maskBitmapAliased;
        private readonly Result<IEffectInputBitmap<ColorAlpha8>> maskBitmapAliasedWrapper;
        private readonly Result<IBitmapSource<ColorAlpha8>>? maskBitmapHQAA;
        private readonly Result<IEffectInputBitmap<ColorAlpha8>>? maskBitmapHQAAWrapper;
        private readonly Result<RectInt32> renderBounds;
        private readonly Result<PdnRegion> renderRegionLegacy;
        /// <summary>
        /// Null until the mode is chosen; the selector behind RenderScans, MaskBitmap and
        /// MaskBitmapLazyInternal.
        /// </summary>
        private bool? useHQAA;

        internal EffectSelectionInfo(
            Result<GeometryList> geometryList,
            Result<IReadOnlyList<RectInt32>> renderScansAliased,
            Result<IReadOnlyList<RectInt32>>? renderScansHQAA,
            Result<IBitmapSource<ColorAlpha8>> maskBitmapAliased,
            Result<IBitmapSource<ColorAlpha8>>? maskBitmapHQAA)
        {
            // Only the aliased inputs are required, because every HQAA accessor falls back to
            // them.
            Validate.Begin()
                .IsNotNull(geometryList)
                .IsNotNull(renderScansAliased)
                .IsNotNull(maskBitmapAliased)
                .Check();

            this.geometryList = geometryList;
            this.renderScansAliased = renderScansAliased;
            this.renderScansHQAA = renderScansHQAA;
            this.maskBitmapAliased = maskBitmapAliased;
            this.maskBitmapHQAA = maskBitmapHQAA;

            // Wraps the raw mask as an IEffectInputBitmap only when first requested.
            this.maskBitmapAliasedWrapper = LazyResult.New(() =>
                EffectInputBitmap.Create(this.maskBitmapAliased.Value));

            if (this.maskBitmapHQAA != null)
            {
                this.maskBitmapHQAAWrapper = LazyResult.New(() =>
                    EffectInputBitmap.Create(this.maskBitmapHQAA.Value));
            }

            this.renderBounds = LazyResult.New(() => this.geometryList.Value.Bounds.Int32Bound);
            // Built from RenderScans, so it reflects whatever mode is set when it is first read,
            // and reading it before initialization throws.
            this.renderRegionLegacy = LazyResult.New(() => PdnRegion.FromRectangles(RenderScans));
            // Tells the garbage collector not to run a finalizer for this object.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// WARNING: THIS IS ONLY USED BY AN OBSOLETE CTOR ON EffectEnvironmentParameters.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("This is only used by an obsolete constructor on EffectEnvironmentParameters", error: true)]
        internal EffectSelectionInfo(
            PdnRegion renderRegionLegacy,
            RectInt32 bounds)
        {
            Validate.IsNotNull(renderRegionLegacy);

            // The legacy path has no HQAA data, so the mode is fixed to aliased; a later
            // InitializeAntialiasing(true) throws and TryInitializeAntialiasing returns false.
            this.useHQAA = false;
            // Clones the region so later changes to the caller's region don't reach this
            // selection.
            PdnRegion legacyRegionCopy = renderRegionLegacy.Clone();
            this.renderRegionLegacy = Result.New(legacyRegionCopy);

            Rectangle[]? legacyRegionScansIfCached = legacyRegionCopy.GetRegionScansReadOnlyIntIfCached();

            if (legacyRegionScansIfCached is not null)
            {
                // we have an array that is going to stay around for a while, so it's worth it to
                // eagerly copy it
                ReadOnlySpan<RectInt32> renderScans = new ReadOnlySpan<Rectangle>(legacyRegionScansIfCached).Cast<Rectangle, RectInt32>();
                IReadOnlyList<RectInt32> renderScansList = renderScans.ToArray();
                this.renderScansAliased = Result.New(renderScansList);
            }
            else
            {
                this.renderScansAliased = LazyResult.New<IReadOnlyList<RectInt32>>(() =>
                    legacyRegionCopy.GetRegionScansReadOnlyInt().AsSpan().Cast<Rectangle, RectInt32>().ToArray().AsReadOnly2());
            }

            // Builds geometry from the scans on the assumption that they are non-overlapping and
            // sorted.
            this.geometryList = LazyResult.New(() => GeometryList.FromNonOverlappingSortedScans(this.renderScansAliased.Value));

            this.maskBitmapAliased = LazyResult.New<IBitmapSource<ColorAlpha8>>(() =>
                MaskFromScansBitmapSource<IReadOnlyList<RectInt32>>.Create(this.renderScansAliased.Value, bounds));

            this.maskBitmapAliasedWrapper = LazyResult.New(() =>
                EffectInputBitmap.Create(this.maskBitmapAliased.Value));

            // The bounds come from the argument, not from the region.
            this.renderBounds = Result.New(bounds);
            GC.SuppressFinalize(this);
        }

        GeometryList IEffectSelectionInfo.GeometryList => this.geometryList.Value;

        Result<GeometryList> IEffectSelectionInfo.GeometryListLazy => this.geometryList;

        public RectInt32 RenderBounds => this.renderBounds.Value;

        public IReadOnlyList<RectInt32> RenderScans
        {
            get
            {
                if (this.useHQAA is not { } useHQAA)
                {
                    throw new NotInitializedException();
                }
                else if (!useHQAA)
                {
                    return this.renderScansAliased.Value;
                }
                else
                {
                    // Example: with useHQAA true and renderScansHQAA null, this returns the
                    // aliased scans.
                    return this.renderScansHQAA?.Value ?? this.renderScansAliased.Value;
                }
            }
        }

        Result<IReadOnlyList<RectInt32>> IEffectSelectionInfo.RenderScansAliasedLazy => this.renderScansAliased;

        Result<IReadOnlyList<RectInt32>> IEffectSelectionInfo.RenderScansHQAALazy => this.renderScansHQAA;

        public PdnRegion RenderRegionLegacy => this.renderRegionLegacy.Value;

        public IEffectInputBitmap<ColorAlpha8> MaskBitmap
        {
            get
            {
                if (this.useHQAA is not { } useHQAA)
                {
                    throw new NotInitializedException();
                }
                else if (!useHQAA)
                {
                    return this.maskBitmapAliasedWrapper.Value;
                }
                else
                {
                    return this.maskBitmapHQAAWrapper?.Value ?? this.maskBitmapAliasedWrapper.Value;
                }
            }
        }

        IEffectInputBitmap<ColorAlpha8> IEffectSelectionInfo.MaskBitmapAliased => this.maskBitmapAliasedWrapper.Value;

        IEffectInputBitmap<ColorAlpha8>? IEffectSelectionInfo.MaskBitmapHQAA => this.maskBitmapHQAAWrapper?.Value;

        Result<IBitmapSource<ColorAlpha8>> IEffectSelectionInfo.MaskBitmapLazyInternal
        {
            get
            {
                if (this.useHQAA is not { } useHQAA)
                {
                    throw new NotInitializedException();
                }
                else if (!useHQAA)
                {
                    return this.maskBitmapAliased;
                }
                else
                {
                    return this.maskBitmapHQAA ?? this.maskBitmapAliased;
                }
            }
        }

        Result<IBitmapSource<ColorAlpha8>> IEffectSelectionInfo.MaskBitmapAliasedLazyInternal => this.maskBitmapAliased;

        Result<IBitmapSource<ColorAlpha8>>? IEffectSelectionInfo.MaskBitmapHQAALazyInternal => this.maskBitmapHQAA;

        internal void InitializeAntialiasing(bool useHQAA)
        {
            // Repeating the same value is allowed; only a different value throws.
            if (this.useHQAA.HasValue && this.useHQAA != useHQAA)
            {
                throw new AlreadyInitializedException();
            }

            this.useHQAA = useHQAA;
        }

        void IEffectSelectionInfo.InitializeAntialiasing(bool useHQAA) => this.InitializeAntialiasing(useHQAA);

        internal bool TryInitializeAntialiasing(bool useHQAA)
        {
            // Returns false whenever a mode is already set, even if it equals the requested one,
            // and leaves the existing mode unchanged.
            if (this.useHQAA.HasValue)
            {
                return false;
            }

            this.useHQAA = useHQAA;

            return true;
        }

        bool IEffectSelectionInfo.TryInitializeAntialiasing(bool useHQAA) => this.TryInitializeAntialiasing(useHQAA);

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
