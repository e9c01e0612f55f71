/*
 * Reduces the source image to a limited palette with error-diffusion dithering and renders the
 * result in horizontal strips. OnSetToken reads the settings and rebuilds a chain of lazy results
 * only when they are stale or a setting they depend on changed: the colour analysis, the
 * transparency flag, an opaque histogram, and the palette table. The palette table reads the other
 * three when it is first evaluated. Rendering takes a pooled quantizer keyed by the next row it
 * expects, reuses the one nearest at or above the strip's top, and returns it keyed by the strip's
 * bottom.
 */
using PaintDotNet.Collections;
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
using System.Linq;

namespace PaintDotNet.Effects;

internal sealed class QuantizeDitherEffect : InternalPropertyBasedBitmapEffect
{
    /// <summary>
    /// Each name is the key of one property in the collection and in the config token.
    /// </summary>
    private enum PropertyNames
    {
        Algorithm,
        ColorCount,
        DitheringLevel,
        AlphaThreshold
    }

    private int colorCount;
    private int ditheringLevel;
    private int alphaThreshold;
    private ColorQuantizationAlgorithm algorithm;
    /// <summary>
    /// Each lazy result below is set to null when it must be rebuilt on the next token, and
    /// anything built from it is nulled along with it.
    /// </summary>
    private LazyResult<ImageColorsAnalysis>? lazyAnalysis;
    private LazyResult<bool>? lazyEnableTransparency;
    private LazyResult<ColorHistogram<ColorBgr24>>? lazyHistogram;
    private LazyResult<PaletteTable>? lazyPaletteTable;
    private IEffectInputBitmap<ColorBgra32>? sourceBitmap;
    /// <summary>
    /// Idle quantizers, keyed by the first row each would produce next. Strips can take and return
    /// them at the same time, so every access locks on this list.
    /// </summary>
    private SortedKeyValueList<int, IBitmapSource<ColorBgra32>>? nextYToQuantizerMap;

    protected override PropertyCollection OnCreatePropertyCollection()
    {
        // Ranges: colour count 2–256 (default 256), dithering 0–8 (default 7), alpha threshold
        // 0–255 (default 128). Algorithm defaults to Octree.
        List<Property> props =
        [
            StaticListChoiceProperty.CreateForEnum(PropertyNames.Algorithm, ColorQuantizationAlgorithm.Octree),
            new Int32Property(PropertyNames.ColorCount, 256, 2, 256),
            new Int32Property(PropertyNames.DitheringLevel, 7, 0, 8),
            new Int32Property(PropertyNames.AlphaThreshold, 128, 0, 255),
        ];

        return new PropertyCollection(props);
    }

    protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
    {
        ControlInfo configUI = base.OnCreateConfigUI(props);

        // The algorithm choice gets an empty label, and its label text is shown as the description
        // instead.
        configUI.SetPropertyControlValue(PropertyNames.Algorithm, ControlInfoPropertyNames.DisplayName, string.Empty);
        configUI.SetPropertyControlValue(PropertyNames.Algorithm, ControlInfoPropertyNames.Description, PdnResources.GetString("QuantizeEffect.ConfigDialog.Algorithm.DisplayName"));
        configUI.SetPropertyControlValue(PropertyNames.Algorithm, ControlInfoPropertyNames.ShowHeaderLine, false);
        configUI.SetPropertyControlValue(PropertyNames.ColorCount, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("QuantizeEffect.ConfigDialog.ColorCount.DisplayName"));
        configUI.SetPropertyControlValue(PropertyNames.ColorCount, ControlInfoPropertyNames.SliderShowTickMarks, false);
        configUI.SetPropertyControlValue(PropertyNames.DitheringLevel, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("PngFileType.ConfigUI.DitherLevel.DisplayName"));
        configUI.SetPropertyControlValue(PropertyNames.DitheringLevel, ControlInfoPropertyNames.SliderShowTickMarks, false);

        PropertyControlInfo algorithmPCI = configUI.FindControlForPropertyName(PropertyNames.Algorithm).NotNull();
        algorithmPCI.SetValueDisplayName(ColorQuantizationAlgorithm.MedianCut, PdnResources.GetString("QuantizationAlgorithm.MedianCut"));
        algorithmPCI.SetValueDisplayName(ColorQuantizationAlgorithm.Octree, PdnResources.GetString("QuantizationAlgorithm.Octree"));

        configUI.SetPropertyControlValue(PropertyNames.AlphaThreshold, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("PngFileType.ConfigUI.Threshold.DisplayName"));
        configUI.SetPropertyControlValue(PropertyNames.AlphaThreshold, ControlInfoPropertyNames.SliderShowTickMarks, false);
        configUI.SetPropertyControlValue(PropertyNames.AlphaThreshold, ControlInfoPropertyNames.Description, PdnResources.GetString("PngFileType.ConfigUI.Threshold.Description"));

        return configUI;
    }

    protected override void OnInitializeRenderInfo(IBitmapEffectRenderInfo renderInfo)
    {
        // Horizontal strips let a quantizer continue from the row where the previous strip
        // stopped, which is what the pooling in TryGetQuantizer depends on.
        renderInfo.Flags =
            BitmapEffectRenderingFlags.DisableSelectionClipping |
            BitmapEffectRenderingFlags.UninitializedOutputBuffer;
        renderInfo.Schedule = BitmapEffectRenderingSchedule.HorizontalStrips;
        base.OnInitializeRenderInfo(renderInfo);
    }

    protected override void OnSetToken(PropertyBasedEffectConfigToken newToken)
    {
        this.sourceBitmap = this.Environment.GetSourceBitmap<ColorBgra32>();

        // cache settings
        int oldColorCount = this.colorCount;
        // The old values are kept so that the checks below can tell which settings changed.
        ColorQuantizationAlgorithm oldAlgorithm = this.algorithm;
        int oldAlphaThreshold = this.alphaThreshold;

        this.colorCount = newToken.GetProperty<Int32Property>(PropertyNames.ColorCount).Value;
        this.ditheringLevel = newToken.GetProperty<Int32Property>(PropertyNames.DitheringLevel).Value;
        this.alphaThreshold = newToken.GetProperty<Int32Property>(PropertyNames.AlphaThreshold).Value;
        this.algorithm = (ColorQuantizationAlgorithm)newToken.GetProperty<StaticListChoiceProperty>(PropertyNames.Algorithm).Value;

        // Long-running analysis and palette work cancels by polling IsCancelRequested through this
        // token.
        ICancellationToken cancelToken = CancellationTokenUtil.Create(() => IsCancelRequested);

        // Do the new analysis if we don't have one
        if (this.lazyAnalysis is null || !this.lazyAnalysis.IsValue || this.lazyAnalysis.Value is null)
        {
            // The analysis depends only on the source, so it is kept across tokens. When it is
            // rebuilt, the transparency flag and palette table, which read it, are dropped too.
            this.lazyAnalysis = LazyResult.New(() => ImageColorsAnalysis.Create(this.sourceBitmap, cancelToken));
            this.lazyEnableTransparency = null;
            this.lazyPaletteTable = null;
        }

        // See if we can enable transparency and we haven't already
        if (this.lazyEnableTransparency is null || !this.lazyEnableTransparency.IsValue || (oldAlphaThreshold == 0) != (this.alphaThreshold == 0))
        {
            // Transparency is left off when the threshold is 0 or the analysis finds no alpha
            // mixture. A threshold moving to or from 0 rebuilds this and the palette.
            this.lazyEnableTransparency = LazyResult.New(
                () => this.alphaThreshold != 0 && this.lazyAnalysis.Value.AlphaMixture != default);

            // The palette is built with or without a transparent entry, so a new flag needs a new
            // palette.
            this.lazyPaletteTable = null;
        }

        // A fresh builder is created on every token for the chosen algorithm, and the palette
        // lambda below captures it.
        IPaletteBuilder paletteBuilder = algorithm.Create();

        // Generate histogram if we don't have one and if we can use it
        if (paletteBuilder.CanGeneratePaletteFromColorHistogram &&
            (this.lazyHistogram is null || !this.lazyHistogram.IsValue || this.lazyHistogram.Value is null))
        {
            // The histogram covers opaque colours only and no setting affects it, so once it has a
            // value it is reused across tokens.
            this.lazyHistogram = LazyResult.New(
                () => ColorHistogram.CreateOpaque(this.sourceBitmap, cancelToken));

            this.lazyPaletteTable = null;
        }

        // Generate the palette table if we don't have it
        if (this.lazyPaletteTable is null || !this.lazyPaletteTable.IsValue ||
            this.lazyPaletteTable.Value is null ||
            oldColorCount != this.colorCount || oldAlgorithm != this.algorithm)
        {
            // The palette is also rebuilt when the colour count or algorithm changes. The
            // dithering level is not part of this check because it is applied only when a
            // quantizer is created.
            this.lazyPaletteTable = LazyResult.New(
                () =>
                {
                    ImageColorsAnalysis analysis = this.lazyAnalysis.Value;
                    bool enableTransparency = this.lazyEnableTransparency.Value;
                    Result<PaletteTable> paletteTableResult;

                    // The image's exact palette is used directly when it fits the requested count.
                    // For example, 40 colours with a count of 64 are used as is, while a count of
                    // 32 goes to the builder.
                    if (analysis.HasLosslessPalette &&
                        analysis.LosslessPalette.Colors.Count <= this.colorCount)
                    {
                        paletteTableResult = Result.New(analysis.LosslessPalette);
                    }
                    else if (paletteBuilder.CanGeneratePaletteFromColorHistogram)
                    {
                        ColorHistogram<ColorBgr24> histogram = this.lazyHistogram.Value;

                        paletteTableResult = Func.Eval(() => paletteBuilder.GeneratePalette(histogram, this.colorCount, enableTransparency, cancelToken));
                    }
                    else
                    {
                        paletteTableResult = Func.Eval(() => paletteBuilder.GeneratePalette(this.sourceBitmap, this.colorCount, enableTransparency, cancelToken));
                    }

                    // A cancelled or failed build yields null, and TryGetQuantizer then renders
                    // nothing.
                    if (IsCancelRequested || !paletteTableResult.IsValue)
                    {
                        return null;
                    }
                    else
                    {
                        return paletteTableResult.Value;
                    }
                });
        }

        // Pooled quantizers were built from the previous palette and dithering settings, so they
        // are disposed and the pool emptied.
        if (this.nextYToQuantizerMap is null)
        {
            this.nextYToQuantizerMap = new();
        }
        else
        {
            foreach (var kvp in this.nextYToQuantizerMap.Values())
            {
                kvp.Dispose();
            }

            this.nextYToQuantizerMap.Clear();
        }

        base.OnSetToken(newToken);
    }

    protected override void OnRender(IBitmapEffectOutput output)
    {
        using (IBitmapLock<ColorBgra32> lockInfo = output.LockBgra32())
        {
            // The output bounds' location is passed as the offset, so rows are read from the
            // matching source coordinates.
            OnRender(lockInfo.AsRegionPtr(), output.Bounds.Location);
        }
    }

    private void OnRender(RegionPtr<ColorBgra32> dst, Point2Int32 renderOffset)
    {
        if (IsCancelRequested)
        {
            return;
        }

        RectInt32 renderBounds = new(renderOffset, dst.Size);
        IBitmapSource<ColorBgra32>? quantizer = TryGetQuantizer(renderBounds);

        if (IsCancelRequested || quantizer is null)
        {
            return;
        }

        // Rows are copied one at a time so that a cancel request is seen between rows.
        for (int row = 0; row < dst.Height; ++row)
        {
            if (IsCancelRequested)
            {
                return;
            }

            Point2Int32 renderOffset2 = new(renderOffset.X, renderOffset.Y + row);
            RegionPtr<ColorBgra32> dstRow = dst.Slice(new RectInt32(0, row, dst.Width, 1));
            quantizer.CopyPixels(dstRow, renderOffset2);
        }

        // The quantizer is keyed by the first row after this strip. A strip covering rows 0–63
        // returns it under key 64, and the strip starting at 64 then finds it by exact match.
        ReturnQuantizer(quantizer, renderBounds.Bottom);
    }

    private IBitmapSource<ColorBgra32>? TryGetQuantizer(RectInt32 bounds)
    {
        IBitmapSource<ColorBgra32>? quantizer = null;

        lock (this.nextYToQuantizerMap!)
        {
            if (this.nextYToQuantizerMap.Any())
            {
                // A negative result is the bitwise complement of the index where the key would be
                // inserted.
                int index = this.nextYToQuantizerMap.BinarySearchByKey(bounds.Top);

                int quantizerIndex = -1;

                if (index >= 0)
                {
                    quantizerIndex = index;
                }
                else
                {
                    // Picks the largest key below the top. With keys {64, 192} and a top of 128,
                    // the insertion index is 1; key 192 fails and key 64 is chosen. With a top of
                    // 32, no key qualifies and a new quantizer is built.
                    int insertionIndex = ~index;

                    if (insertionIndex == this.nextYToQuantizerMap.Count)
                    {
                        // Every key is below the top here, so the last (largest) one is nearest.
                        quantizerIndex = this.nextYToQuantizerMap.Count - 1;
                    }
                    else
                    {
                        for (int i = insertionIndex; i >= 0; --i)
                        {
                            if (this.nextYToQuantizerMap[i].Key < bounds.Top)
                            {
                                quantizerIndex = i;
                                break;
                            }
                        }
                    }
                }

                if (quantizerIndex >= 0)
                {
                    quantizer = this.nextYToQuantizerMap[quantizerIndex].Value;
                    // The quantizer is removed while the lock is held, so only this strip can use
                    // it.
                    this.nextYToQuantizerMap.RemoveAt(quantizerIndex);
                }
            }
        }

        if (quantizer is null)
        {
            // If either lazy result holds no value, nothing is rendered for this strip.
            if (IsCancelRequested ||
                !this.lazyEnableTransparency!.IsValue ||
                !this.lazyPaletteTable!.IsValue)
            {
                return null;
            }

            PaletteTable? paletteTable = this.lazyPaletteTable.IsValue ? this.lazyPaletteTable.Value : null;

            if (IsCancelRequested || paletteTable is null)
            {
                return null;
            }

            using IPalette palette = ImagingFactory.Instance.CreatePalette(paletteTable.Colors);
            using IBitmapSource indexedBitmap = ImagingFactory.Instance.CreateFormatConvertedBitmap<ColorIndexed8>(
                this.sourceBitmap,
                BitmapDitherType.ErrorDiffusion,
                this.ditheringLevel,
                palette,
                100.0 * (this.alphaThreshold / 255.0),
                BitmapPaletteType.Custom);

            using IBitmapSource buffered = ImagingFactory.Instance.CreateBufferedBitmap(indexedBitmap, 4, false);
            // The chain is: custom palette, then conversion to 8-bit indexed with error diffusion
            // (the 0–255 threshold becomes a percentage, so 128 gives about 50.2), then buffering,
            // then this converter back to BGRA. The converter is what strips copy from and what
            // returns to the pool.
            quantizer = buffered.CreateFormatConverter<ColorBgra32>();
        }

        return quantizer;
    }

    private void ReturnQuantizer(IBitmapSource<ColorBgra32> quantizer, int nextY)
    {
        // The lock matches the one in TryGetQuantizer, so a concurrent strip cannot see the list
        // half-updated.
        lock (this.nextYToQuantizerMap!)
        {
            this.nextYToQuantizerMap.Add(nextY, quantizer);
        }
    }
}
