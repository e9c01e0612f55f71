using PaintDotNet.Functional;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects;

/// <summary>
/// The environment an effect runs in, taken from a document: its composite and its layers (each
/// in the document's colour profile), the layer the effect works on, the user's colours and brush
/// size, and the selection (its geometry, the scans to render and the aliased mask); with no
/// selection, the whole layer.
/// </summary>
internal static class DocumentEffectEnvironment
{
    public static IEffectEnvironment2 Create(
        IHistoryWorkspace historyWorkspace,
        ColorBgra32 primaryColor,
        ColorBgra32 secondaryColor,
        float brushSize)
    {
        Document document = historyWorkspace.Document;
        using IColorProfile colorProfile = document.GetColorProfile();
        using IColorProfile colorProfileLinear = document.GetColorProfileLinear();
        using IEffectDocumentMetadata metadata = EffectDocumentMetadata.CreateClassic(document.Metadata);
        using IBitmap<ColorBgra32> composite = document.GetCompositeBitmapBgra32();

        List<IEffectLayerInfo> layers = new();
        try
        {
            foreach (Layer layer in document.Layers)
            {
                using IBitmapSource<ColorBgra32> source = layer.CreateSource();
                layers.Add(new EffectLayerInfo(
                    layer.Name ?? string.Empty,
                    layer.Visible,
                    layer.Opacity / 255.0f,
                    layer.BlendMode,
                    source,
                    colorProfile,
                    colorProfileLinear));
            }

            using EffectDocumentInfo documentInfo = new(
                document.Resolution,
                metadata,
                colorProfile,
                colorProfileLinear,
                composite,
                layers);
            using EffectSelectionInfo selectionInfo = CreateSelectionInfo(historyWorkspace.Selection, document.Size);

            return new EffectEnvironment(
                ManagedColor.Create((SrgbColorA)primaryColor),
                ManagedColor.Create((SrgbColorA)secondaryColor),
                brushSize,
                documentInfo,
                historyWorkspace.ActiveLayerIndex,
                selectionInfo);
        }
        finally
        {
            foreach (IEffectLayerInfo layer in layers)
            {
                layer.Dispose();
            }
        }
    }

    /// <summary>
    /// The selection clipped to the document, as the effect sees it; an empty selection means the
    /// whole document.
    /// </summary>
    internal static EffectSelectionInfo CreateSelectionInfo(Selection selection, SizeInt32 documentSize)
    {
        RectInt32 bounds = new(0, 0, documentSize.Width, documentSize.Height);
        IReadOnlyList<RectInt32> scans = selection.IsEmpty
            ? [bounds]
            : selection.GetPixelScans(bounds).Where(scan => scan.HasArea).ToArray();

        EffectSelectionInfo result = new(
            LazyResult.New(() => GeometryList.FromNonOverlappingSortedScans(scans)),
            Result.New<IReadOnlyList<RectInt32>>(scans),
            null,
            LazyResult.New(() => CreateMask(documentSize, scans)),
            null);
        result.InitializeAntialiasing(useHQAA: false);
        return result;
    }

    private static IBitmapSource<ColorAlpha8> CreateMask(SizeInt32 size, IReadOnlyList<RectInt32> scans)
    {
        ILockedBitmap<ColorAlpha8> mask = BitmapAllocator.Allocate<ColorAlpha8>(size.Width, size.Height, BitmapAllocationOptions.ZeroInitialize);
        RegionPtr<ColorAlpha8> region = mask.AsRegionPtr();

        foreach (RectInt32 scan in scans)
        {
            region.Slice(scan).Fill(ColorAlpha8.Opaque);
        }

        return mask;
    }
}
