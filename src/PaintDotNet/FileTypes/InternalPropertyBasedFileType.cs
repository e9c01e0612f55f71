using PaintDotNet.Imaging;
using PaintDotNet.Imaging.Quantization;
using PaintDotNet.PropertySystem;
using PaintDotNet.Threading;
using System.Collections.Generic;
using System.IO;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Base of the built-in property-based file types that save through the bit depth pipeline
/// (BMP, GIF, PNG, TIFF, JPEG XR): the saver flattens the document, works out the bit depth (and, for the
/// indexed depths, the palette) from the options and the image, and hands the result to
/// OnFinalSave.
/// </summary>
internal abstract class InternalPropertyBasedFileType<TSelf, TSaveOptions>
    : PropertyBasedFileType<TSaveOptions>
    where TSelf : InternalPropertyBasedFileType<TSelf, TSaveOptions>
    where TSaveOptions : PropertyBasedFileTypeSaveOptions, ICustomPropertyBasedFileTypeSaveOptions<TSaveOptions>
{
    protected InternalPropertyBasedFileType(IFileTypeHost host, string name, FileTypeOptions options)
        : base(host, name, options)
    {
    }

    internal override bool IsBuiltIn => true;

    protected sealed override PropertyBasedFileTypeLoader OnCreatePropertyBasedLoader()
    {
        return OnCreatePropertyBasedLoader2();
    }

    protected abstract LoaderBase OnCreatePropertyBasedLoader2();

    protected sealed override PropertyBasedFileTypeSaver<TSaveOptions> OnCreatePropertyBasedSaver2()
    {
        return OnCreateSaverT3();
    }

    protected abstract SaverBase OnCreateSaverT3();

    protected abstract class LoaderBase
        : PropertyBasedFileTypeLoader
    {
        protected LoaderBase(TSelf fileType)
            : base(fileType)
        {
        }
    }

    /// <summary>
    /// Loads the first frame through the Windows Imaging Component codec of the container format,
    /// the Microsoft codec preferred.
    /// </summary>
    protected class WicLoader
        : LoaderBase
    {
        private readonly ContainerFormat containerFormat;

        public WicLoader(TSelf fileType, ContainerFormat containerFormat)
            : base(fileType)
        {
            this.containerFormat = containerFormat;
        }

        protected override IFileTypeDocument OnLoad(IPropertyBasedFileTypeLoadContext context)
        {
            return WicHelpers.Load(context.Factory, context.Input, this.containerFormat, VendorIDs.Microsoft, context.MetadataForSaveOptions);
        }
    }

    protected abstract class SaverBase
        : PropertyBasedFileTypeSaver<TSaveOptions>
    {
        /// <summary>
        /// The property that holds the bit depth choice, and the choice that leaves it to the
        /// image; the other choices are named Bpp32, Bpp24, Bpp8, Bpp4, Bpp2 and Bpp1.
        /// </summary>
        private const string bitDepthPropertyName = "BitDepth";
        private const string autoDetectChoiceName = "AutoDetect";

        protected SaverBase(TSelf fileType)
            : base(fileType)
        {
        }

        protected abstract bool GetConvertToSrgbFromOptions(TSaveOptions options);

        /// <summary>
        /// Used for the depths without partial alpha: a pixel whose alpha is below the threshold
        /// becomes transparent (where the depth has a transparent entry), the others opaque.
        /// </summary>
        protected abstract byte GetAlphaThresholdFromOptions(TSaveOptions options);

        protected abstract int GetDitherLevelFromOptions(TSaveOptions options);

        protected abstract ColorQuantizationAlgorithm GetQuantizationAlgorithmFromOptions(TSaveOptions options);

        /// <summary>
        /// The depths the options allow, read from the BitDepth choice: a BppN choice allows its
        /// depth; AutoDetect (or no BitDepth property) allows every depth that the choice list
        /// offers (all of them when there is no list).
        /// </summary>
        protected virtual IReadOnlySet<SavableBitDepths> GetAllowedBitDepthsFromOptions(TSaveOptions options)
        {
            HashSet<SavableBitDepths> allowed = [];
            StaticListChoiceProperty? bitDepthProperty = options.Properties[bitDepthPropertyName] as StaticListChoiceProperty;

            if (bitDepthProperty is not null
                && TryGetBitDepthFromChoice(bitDepthProperty.Value, out SavableBitDepths chosen))
            {
                allowed.Add(chosen);
                return allowed;
            }

            if (bitDepthProperty is not null)
            {
                foreach (object choice in bitDepthProperty.ValueChoices)
                {
                    if (TryGetBitDepthFromChoice(choice, out SavableBitDepths bitDepth))
                    {
                        allowed.Add(bitDepth);
                    }
                }
            }

            if (allowed.Count == 0)
            {
                allowed.UnionWith([
                    SavableBitDepths.Bgra32,
                    SavableBitDepths.Bgr24,
                    SavableBitDepths.Indexed8,
                    SavableBitDepths.Indexed4,
                    SavableBitDepths.Indexed1]);
            }

            return allowed;
        }

        private static bool TryGetBitDepthFromChoice(object? choice, out SavableBitDepths bitDepth)
        {
            switch (choice?.ToString())
            {
                case "Bpp32":
                    bitDepth = SavableBitDepths.Bgra32;
                    return true;

                case "Bpp24":
                    bitDepth = SavableBitDepths.Bgr24;
                    return true;

                case "Bpp8":
                    bitDepth = SavableBitDepths.Indexed8;
                    return true;

                case "Bpp4":
                    bitDepth = SavableBitDepths.Indexed4;
                    return true;

                case "Bpp2":
                    bitDepth = SavableBitDepths.Indexed2;
                    return true;

                case "Bpp1":
                    bitDepth = SavableBitDepths.Indexed1;
                    return true;

                default:
                    // AutoDetect, or a choice that names no depth
                    bitDepth = default;
                    return false;
            }
        }

        /// <summary>
        /// Called with the flattened image (in sRGB when the options ask for it), the bit depth
        /// chosen, and for the indexed depths the palette (null otherwise) and dither level.
        /// </summary>
        protected abstract void OnFinalSave(
            Stream output,
            IBitmapSource<ColorBgra32> input,
            Resolution inputResolution,
            IReadOnlyFileTypeDocumentMetadata inputMetadata,
            TSaveOptions options,
            SavableBitDepths bitDepth,
            PaletteTable? paletteTable,
            int ditherLevel,
            ProgressEventHandler progressCallback);

        protected sealed override void OnSave(IPropertyBasedFileTypeSaveContext<TSaveOptions> context)
        {
            TSaveOptions options = context.Options;
            IReadOnlyFileTypeDocument document = context.Document;

            bool convertToSrgb = GetConvertToSrgbFromOptions(options);
            byte alphaThreshold = GetAlphaThresholdFromOptions(options);
            int ditherLevel = GetDitherLevelFromOptions(options);
            ColorQuantizationAlgorithm quantizationAlgorithm = GetQuantizationAlgorithmFromOptions(options);
            IReadOnlySet<SavableBitDepths> allowedBitDepths = GetAllowedBitDepthsFromOptions(options);

            using IBitmapSource<ColorBgra32> composite = document.GetCompositeBitmapBgra32();
            using IBitmapSource<ColorBgra32>? srgbComposite = convertToSrgb
                ? CreateSrgbSource(composite, document)
                : null;
            IBitmapSource<ColorBgra32> flattened = srgbComposite ?? composite;

            ImageColorsAnalysis analysis = ImageColorsAnalysis.Create(flattened);
            SavableBitDepths bitDepth = ChooseBitDepth(allowedBitDepths, analysis);

            PaletteTable? paletteTable = null;
            using IBitmapSource<ColorBgra32>? thresholded = bitDepth != SavableBitDepths.Bgra32
                ? new AlphaThresholdBitmapSourceBgra32(flattened, alphaThreshold)
                : null;
            IBitmapSource<ColorBgra32> finalSource = thresholded ?? flattened;

            if (bitDepth is not (SavableBitDepths.Bgra32 or SavableBitDepths.Bgr24))
            {
                int maxColorCount = 1 << bitDepth.GetBitsPerPixel();
                bool addTransparentColor = bitDepth.SupportsAlpha();
                if (analysis.HasLosslessPalette
                    && analysis.LosslessPalette.Colors.Count <= maxColorCount
                    && (addTransparentColor || analysis.AlphaMixture == ImageAlphaMixture.AllOpaque))
                {
                    paletteTable = analysis.LosslessPalette;
                }
                else
                {
                    paletteTable = quantizationAlgorithm.Create().GeneratePalette(
                        finalSource,
                        maxColorCount,
                        addTransparentColor,
                        CancellationTokenUtil.False);
                }
            }

            OnFinalSave(
                context.Output,
                finalSource,
                document.Resolution,
                document.Metadata,
                options,
                bitDepth,
                paletteTable,
                ditherLevel,
                context.ProgressCallback!);
        }

        private static IBitmapSource<ColorBgra32> CreateSrgbSource(IBitmapSource<ColorBgra32> composite, IReadOnlyFileTypeDocument document)
        {
            using IColorContext documentColorContext = document.GetColorContext();

            // A null destination context is the default one of Bgra32: sRGB.
            return ImagingFactory.Instance.CreateColorTransformedBitmap<ColorBgra32>(
                composite,
                documentColorContext,
                null);
        }

        /// <summary>
        /// One allowed depth is taken as it is. Among several, the smallest that keeps the image
        /// as it is wins: Bgra32 for partial alpha (or for transparency, unless an indexed depth
        /// with a transparent entry holds it); for opaque images the smallest indexed depth whose
        /// palette holds all of its colors, else Bgr24; when none fits, the fullest depth allowed.
        /// </summary>
        private static SavableBitDepths ChooseBitDepth(IReadOnlySet<SavableBitDepths> allowed, ImageColorsAnalysis analysis)
        {
            if (allowed.Count == 1)
            {
                foreach (SavableBitDepths only in allowed)
                {
                    return only;
                }
            }

            if (analysis.AlphaMixture != ImageAlphaMixture.AllOpaque)
            {
                if (analysis.HasLosslessPalette
                    && analysis.LosslessPalette.Colors.Count <= 256
                    && allowed.Contains(SavableBitDepths.Indexed8Alpha1))
                {
                    return SavableBitDepths.Indexed8Alpha1;
                }

                if (allowed.Contains(SavableBitDepths.Bgra32))
                {
                    return SavableBitDepths.Bgra32;
                }
            }
            else
            {
                if (analysis.HasLosslessPalette)
                {
                    int colorCount = analysis.LosslessPalette.Colors.Count;
                    foreach (SavableBitDepths indexed in (ReadOnlySpan<SavableBitDepths>)[
                        SavableBitDepths.Indexed1,
                        SavableBitDepths.Indexed2,
                        SavableBitDepths.Indexed4,
                        SavableBitDepths.Indexed8])
                    {
                        if (allowed.Contains(indexed) && colorCount <= (1 << indexed.GetBitsPerPixel()))
                        {
                            return indexed;
                        }
                    }
                }

                if (allowed.Contains(SavableBitDepths.Bgr24))
                {
                    return SavableBitDepths.Bgr24;
                }
            }

            foreach (SavableBitDepths fullest in (ReadOnlySpan<SavableBitDepths>)[
                SavableBitDepths.Bgra32,
                SavableBitDepths.Bgr24,
                SavableBitDepths.Indexed8Alpha1,
                SavableBitDepths.Indexed8,
                SavableBitDepths.Indexed4,
                SavableBitDepths.Indexed2,
                SavableBitDepths.Indexed1])
            {
                if (allowed.Contains(fullest))
                {
                    return fullest;
                }
            }

            throw new ArgumentException("no bit depth is allowed", nameof(allowed));
        }
    }
}
