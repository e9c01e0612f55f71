/*
 * Reduces an image to a limited palette, with optional dithering and alpha thresholding, and
 * renders the result in tiles. OnSetToken reads the settings and sets up lazily evaluated caches:
 * a colour analysis, a transparency flag, an opaque histogram and a palette table. Each cache is
 * rebuilt only when its inputs change or its last evaluation failed. Each render call takes a
 * quantizer pipeline from a pool keyed by the row it would produce next, or builds a new one from
 * the cached palette. It fills the tile row by row, then puts the pipeline back keyed by the row
 * just below the tile. Changing settings disposes and empties the pool.
 */
using PaintDotNet.Collections;
using PaintDotNet.Effects;
using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using PaintDotNet.Imaging.Quantization;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNet.Threading;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// State is kept between OnSetToken and render calls, so the fields below are shared by every
    /// tile rendered under one token.
    /// </summary>
    internal sealed class QuantizeBitmapEffect
        : InternalPropertyBasedBitmapEffect
    {
        /// <summary>
        /// These keys identify each setting when the property collection is built, when the config
        /// UI is labelled and when the token is read.
        /// </summary>
        private enum PropertyNames
        {
            Algorithm,
            ColorCount,
            DitheringLevel,
            AlphaThreshold,
        }

        private int colorCount;
        private int ditheringLevel;
        private int alphaThreshold;
        private QuantizationAlgorithm algorithm;
        /// <summary>
        /// Lazy results are evaluated on first use, which happens inside a render call, and are
        /// kept across tokens unless OnSetToken decides their inputs changed.
        /// </summary>
        private LazyResult<ImageColorsAnalysis> lazyAnalysis;
        private LazyResult<bool> lazyEnableTransparency;
        private LazyResult<ColorHistogram<ColorBgr24>> lazyHistogram;
        private LazyResult<PaletteTable> lazyPaletteTable;
        private IEffectInputBitmap<ColorBgra32> sourceBitmap;
        /// <summary>
        /// Pool of quantizer pipelines keyed by the y of the next row each one would produce,
        /// guarded by a lock on the list itself in TryGetQuantizer and ReturnQuantizer.
        /// </summary>
        private SortedKeyValueList<int, IBitmapSource<ColorBgra32>> nextYToQuantizerMap;

        protected override PaintDotNet.PropertySystem.PropertyCollection OnCreatePropertyCollection()
        {
            // Defaults and ranges: Wu quantizer, 256 colours (2 to 256), dithering 7 (0 to 8),
            // alpha threshold 128 (0 to 255).
            return new PropertyCollection(
                new List<Property>
                {
                    StaticListChoiceProperty.CreateForEnum(PropertyNames.Algorithm, QuantizationAlgorithm.WuQuantizer),
                    new Int32Property(PropertyNames.ColorCount, 256, 2, 256),
                    new Int32Property(PropertyNames.DitheringLevel, 7, 0, 8),
                    new Int32Property(PropertyNames.AlphaThreshold, 128, 0, 255)
                });
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = base.OnCreateConfigUI(props);

            // The algorithm choice gets no display name; its localized label is shown as the
            // description instead, with the header line hidden.
            configUI.SetPropertyControlValue(PropertyNames.Algorithm, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Algorithm, ControlInfoPropertyNames.Description, PdnResources.GetString("QuantizeEffect.ConfigDialog.Algorithm.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.Algorithm, ControlInfoPropertyNames.ShowHeaderLine, false);

            configUI.SetPropertyControlValue(PropertyNames.ColorCount, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("QuantizeEffect.ConfigDialog.ColorCount.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.ColorCount, ControlInfoPropertyNames.ShowDescription, false);

            configUI.SetPropertyControlValue(PropertyNames.DitheringLevel, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("PngFileType.ConfigUI.DitherLevel.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.DitheringLevel, ControlInfoPropertyNames.ShowDescription, false);

            // Each enum value in the algorithm list is relabelled with its localized name.
            var algorithmControlInfo = configUI.FindControlForPropertyName(PropertyNames.Algorithm).NotNull();
            var localizedEnumValues = EnumLocalizer.Create(typeof(QuantizationAlgorithm)).GetLocalizedEnumValues();
            foreach (var localizedEnumValue in localizedEnumValues)
            {
                algorithmControlInfo.SetValueDisplayName(localizedEnumValue.EnumValue, localizedEnumValue.LocalizedName);
            }

            configUI.SetPropertyControlValue(PropertyNames.AlphaThreshold, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("PngFileType.ConfigUI.Threshold.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.AlphaThreshold, ControlInfoPropertyNames.ShowDescription, false);
            configUI.SetPropertyControlValue(PropertyNames.AlphaThreshold, ControlInfoPropertyNames.Description, PdnResources.GetString("PngFileType.ConfigUI.Threshold.Description"));

            return configUI;
        }

        protected override void OnInitializeRenderInfo(IBitmapEffectRenderInfo renderInfo)
        {
            // Stateful rendering is declared because quantizers pooled by one render call are
            // reused by later ones.
            renderInfo.Flags = BitmapEffectRenderingFlags.SupportsTiling | BitmapEffectRenderingFlags.StatefulRendering;
            renderInfo.Schedule = BitmapEffectRenderingSchedule.Horizontal;
            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override void OnSetToken(PropertyBasedEffectConfigToken newToken)
        {
            // The source bitmap is fetched again for every token and is captured by the lazy
            // analysis, histogram and palette lambdas.
            this.sourceBitmap = this.Environment.GetSourceBitmap<ColorBgra32>();

            // Previous settings are kept so the checks below can decide which caches survive this
            // token.
            var oldColorCount = this.colorCount;
            var oldAlgorithm = this.algorithm;
            var oldAlphaThreshold = this.alphaThreshold;

            this.colorCount = newToken.GetProperty<Int32Property>(PropertyNames.ColorCount).Value;
            this.ditheringLevel = newToken.GetProperty<Int32Property>(PropertyNames.DitheringLevel).Value;
            this.alphaThreshold = newToken.GetProperty<Int32Property>(PropertyNames.AlphaThreshold).Value;
            this.algorithm = (QuantizationAlgorithm)newToken.GetProperty<StaticListChoiceProperty>(PropertyNames.Algorithm).Value;

            // One token polls IsCancelRequested and is shared by every lazy computation created
            // here.
            var cancelToken = CancellationTokenUtil.Create(() => IsCancelRequested);

            // The analysis depends only on the source, so it is rebuilt only when missing, failed
            // or null. Clearing the transparency and palette caches forces them to be rebuilt
            // against the new analysis.
            if (this.lazyAnalysis is null || !this.lazyAnalysis.IsValue || this.lazyAnalysis.Value is null)
            {
                this.lazyAnalysis = LazyResult.New(() => ImageColorsAnalysis.Create(this.sourceBitmap, cancelToken));
                this.lazyEnableTransparency = null;
                this.lazyPaletteTable = null;
            }

            // The flag depends only on whether the threshold is zero. For example, 128 to 64 keeps
            // the cached flag, while 128 to 0 rebuilds it.
            if (this.lazyEnableTransparency is null || !this.lazyEnableTransparency.IsValue || (oldAlphaThreshold == 0) != (this.alphaThreshold == 0))
            {
                this.lazyEnableTransparency = LazyResult.New(() => this.alphaThreshold != 0 && this.lazyAnalysis.Value.AlphaMixture != AlphaMixture.AllOpaque);
                this.lazyPaletteTable = null;
            }

            // A fresh quantizer is created for each token and captured by the palette lambda
            // below.
            var quantizer = this.algorithm.Create();
            // The histogram is built only for quantizers that can use it. It is opaque (BGR24), so
            // it never depends on the settings and is rebuilt only when missing or failed.
            if (quantizer.CanGeneratePaletteFromColorHistogram)
            {
                bool lazyHistogramIsRecreate =
                    this.lazyHistogram is null ||
                    !this.lazyHistogram.IsValue ||
                    this.lazyHistogram.Value is null;

                if (lazyHistogramIsRecreate)
                {
                    this.lazyHistogram = LazyResult.New(() => ColorHistogram.CreateOpaque(this.sourceBitmap, cancelToken));
                    this.lazyPaletteTable = null;
                }
            }

            // Besides a threshold moving to or from 0 (above), only colour count and algorithm
            // force a new palette. Dithering level and alpha threshold are applied when the
            // quantizer is built, so other changes to them reuse the cached table.
            bool lazyPaletteTableIsRecreate =
                this.lazyPaletteTable is null ||
                !this.lazyPaletteTable.IsValue ||
                this.lazyPaletteTable.Value is null ||
                oldColorCount != this.colorCount ||
                oldAlgorithm != this.algorithm;

            if (lazyPaletteTableIsRecreate)
            {
                this.lazyPaletteTable = LazyResult.New(
                    () =>
                    {
                        var analysis = this.lazyAnalysis.Value;
                        var enableTransparency = this.lazyEnableTransparency.Value;

                        Result<PaletteTable> result;
                        // An image that already has a lossless palette that fits is used as is.
                        // For example, 40 distinct colours with a count of 256 gives that exact
                        // palette with no quantization, while a count of 32 falls through to the
                        // quantizer.
                        if (analysis.HasLosslessPalette && analysis.LosslessPalette.Colors.Count <= this.colorCount)
                        {
                            result = Result.New(analysis.LosslessPalette);
                        }
                        else if (quantizer.CanGeneratePaletteFromColorHistogram)
                        {
                            var histogram = this.lazyHistogram.Value;
                            result = Func.Eval(() => quantizer.GeneratePalette(histogram, this.colorCount, enableTransparency, cancelToken));
                        }
                        else
                        {
                            result = Func.Eval(() => quantizer.GeneratePalette(this.sourceBitmap, this.colorCount, enableTransparency, cancelToken));
                        }

                        // Returning null makes TryGetQuantizer render nothing, and makes the next
                        // OnSetToken treat the palette as missing and rebuild it.
                        if (IsCancelRequested || !result.IsValue)
                        {
                            return null;
                        }
                        else
                        {
                            return result.Value;
                        }
                    });
            }

            // Pooled pipelines were built with the previous palette, dithering and threshold, so
            // they are disposed and dropped rather than reused under new settings.
            if (this.nextYToQuantizerMap is null)
            {
                this.nextYToQuantizerMap = new SortedKeyValueList<int, IBitmapSource<ColorBgra32>>();
            }
            else
            {
                foreach (var bitmapSource in this.nextYToQuantizerMap.Values())
                {
                    bitmapSource.Dispose();
                }

                this.nextYToQuantizerMap.Clear();
            }

            base.OnSetToken(newToken);
        }

        protected override void OnRender(IBitmapEffectOutput output)
        {
            // The output is locked as BGRA32 for the whole tile, and its location gives the tile's
            // offset in image coordinates.
            using (var output32 = output.LockBgra32())
            {
                this.OnRender(output32.AsRegionPtr(), output.Bounds.Location);
            }
        }

        private void OnRender(RegionPtr<ColorBgra32> dst, Point2Int32 renderOffset)
        {
            if (IsCancelRequested)
            {
                return;
            }

            var dstBounds = new RectInt32(renderOffset, dst.Size);
            // A null quantizer (cancelled, or no palette available) leaves the tile unwritten.
            var quantizeAlgorithm = this.TryGetQuantizer(dstBounds);

            if (IsCancelRequested || quantizeAlgorithm is null)
            {
                return;
            }

            // Rows are copied one at a time so cancellation is checked between rows. Each row is
            // requested at its absolute image y.
            const int rowHeight = 1;

            for (int iy = 0; iy < dst.Height; ++iy)
            {
                if (IsCancelRequested)
                {
                    return;
                }

                var renderSlice = dst.Slice(new RectInt32(0, iy, dst.Width, rowHeight));

                quantizeAlgorithm.CopyPixels(
                    renderSlice,
                    new Point2Int32(renderOffset.X, renderOffset.Y + iy));
            }

            // The key is the row after the tile. For example, a tile with Top 64 and height 64
            // returns the quantizer under key 128, ready for a tile starting there.
            this.ReturnQuantizer(quantizeAlgorithm, dstBounds.Bottom);
        }

        private IBitmapSource<ColorBgra32> TryGetQuantizer(RectInt32 bounds)
        {
            IBitmapSource<ColorBgra32> result = null;

            lock (this.nextYToQuantizerMap)
            {
                if (this.nextYToQuantizerMap.Any())
                {
                    // An exact match means a pooled quantizer finished right above this tile.
                    int index = this.nextYToQuantizerMap.BinarySearchByKey(bounds.Top);
                    int tryIndex = -1;

                    if (index >= 0)
                    {
                        tryIndex = index;
                    }
                    else
                    {
                        // The complement is the insertion point. Example: with keys {64, 128} and
                        // Top 100, the insertion point is 1. The loop rejects 128, accepts 64 and
                        // picks index 0. If every key is above Top, tryIndex stays -1 and a new
                        // pipeline is built.
                        int nearestIndex = ~index;
                        if (nearestIndex == this.nextYToQuantizerMap.Count)
                        {
                            // Every key is below Top here, so the largest one is taken.
                            tryIndex = this.nextYToQuantizerMap.Count - 1;
                        }
                        else
                        {
                            // Search backwards to find the nearest index < bounds.Top
                            for (int i = nearestIndex; i >= 0; --i)
                            {
                                if (this.nextYToQuantizerMap[i].Key < bounds.Top)
                                {
                                    tryIndex = i;
                                    break;
                                }
                            }
                        }
                    }

                    if (tryIndex >= 0)
                    {
                        result = this.nextYToQuantizerMap[tryIndex].Value;
                        // Removing the entry inside the lock means a pooled quantizer is handed to
                        // only one render call at a time.
                        this.nextYToQuantizerMap.RemoveAt(tryIndex);
                    }
                }
            }

            if (result is null)
            {
                // A new pipeline needs both the transparency and palette caches to report a value.
                // Otherwise nothing is rendered.
                if (IsCancelRequested || !this.lazyEnableTransparency.IsValue || !this.lazyPaletteTable.IsValue)
                {
                    // Insufficient cached state to create a quantizer.
                    return null;
                }

                var paletteTable = this.lazyPaletteTable.IsValue ? this.lazyPaletteTable.Value : null;
                if (IsCancelRequested || paletteTable is null)
                {
                    // Can't create a quantizer if we don't have a palette.
                    return null;
                }

                // The palette map built here is what the quantized source maps pixels onto.
                var paletteMap = PaletteMap.Create(paletteTable);

                // Pipeline order: source, then alpha-threshold conversion, then quantization with
                // dithering, then buffering, then conversion back to BGRA32. The using
                // declarations dispose the intermediate wrappers at method end, and only the
                // converter is returned and later pooled.
                using var nonBgra32ConvertSource = new NonBgra32ConversionSource(this.sourceBitmap, this.alphaThreshold);
                using var quantizedBitmapSource = new QuantizedBitmapSource(nonBgra32ConvertSource, paletteMap, this.ditheringLevel);
                using var bitmapBufferSource = ImagingFactory.Instance.CreateBufferedBitmap(quantizedBitmapSource, 4);
                result = bitmapBufferSource.CreateFormatConverter<ColorBgra32>();
            }

            return result;
        }

        private void ReturnQuantizer(IBitmapSource<ColorBgra32> quantizer, int nextY)
        {
            lock (this.nextYToQuantizerMap)
            {
                // The quantizer goes back under the row it would produce next, where
                // TryGetQuantizer's search can find it.
                this.nextYToQuantizerMap.Add(nextY, quantizer);
            }
        }
    }
}
