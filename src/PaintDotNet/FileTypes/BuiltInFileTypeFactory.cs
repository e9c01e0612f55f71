using System.Collections.Immutable;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The file types that come with the program: its own layered format, the WIC-based ones (BMP,
/// GIF, JPEG, PNG, JPEG XR, TIFF, HEIC), TGA (a codec of its own) and the bundled plugins that it
/// hosts (WebP, AVIF, JPEG XL, DDS). FileTypesCollection loads this factory as its one built-in
/// plugin type; the built-in file types are listed first, in this
/// order, ahead of the plugins'.
/// </summary>
internal sealed class BuiltInFileTypeFactory
    : IFileTypeFactory
{
    private static readonly ImmutableArray<Type> builtInFileTypeTypes =
    [
        typeof(PdnFileType),
        typeof(BmpFileType),
        typeof(GifFileType),
        typeof(JpegFileType),
        typeof(PngFileType),
        typeof(JpegXRFileType),
        typeof(TiffFileType),
        typeof(TgaFileType),
        typeof(HeicFileType),
        typeof(WebPFileType),
        typeof(AvifFileType),
        typeof(JpegXLFileType),
        typeof(DdsFileType),
    ];

    public BuiltInFileTypeFactory()
    {
    }

    /// <summary>
    /// A file type that fails to start (a missing codec, say) is reported to the plugin error
    /// service and left out; the others are still made.
    /// </summary>
    public IFileType[] CreateFileTypes(IFileTypeHost host)
    {
        Validate.IsNotNull(host, nameof(host));
        IServiceProvider services = host.Services;

        IFileType?[] fileTypes =
        [
            FileTypeHelpers.TryCreateWithErrorReporting(services, () => new PdnFileType(host)),
            FileTypeHelpers.TryCreateWithErrorReporting(services, () => new BmpFileType(host)),
            FileTypeHelpers.TryCreateWithErrorReporting(services, () => new GifFileType(host)),
            FileTypeHelpers.TryCreateWithErrorReporting(services, () => new JpegFileType(host)),
            FileTypeHelpers.TryCreateWithErrorReporting(services, () => new PngFileType(host)),
            FileTypeHelpers.TryCreateWithErrorReporting(services, () => new JpegXRFileType(host)),
            FileTypeHelpers.TryCreateWithErrorReporting(services, () => new TiffFileType(host)),
            FileTypeHelpers.TryCreateWithErrorReporting(services, () => new TgaFileType(host)),
            FileTypeHelpers.TryCreateWithErrorReporting(services, () => new HeicFileType(host)),
            FileTypeHelpers.TryCreateWithErrorReporting(services, () => new WebPFileType(host)),
            FileTypeHelpers.TryCreateWithErrorReporting(services, () => new AvifFileType(host)),
            FileTypeHelpers.TryCreateWithErrorReporting(services, () => new JpegXLFileType(host)),
            FileTypeHelpers.TryCreateWithErrorReporting(services, () => new DdsFileType(host)),
        ];

        return fileTypes.Where(fileType => fileType is not null).Select(fileType => fileType!).ToArray();
    }

    /// <summary>
    /// Whether the type is one of the built-in file types (or derives from one).
    /// </summary>
    public static bool IsBuiltInFileTypeType(Type type)
    {
        return GetBuiltInOrder(type) >= 0;
    }

    private static int GetBuiltInOrder(Type type)
    {
        for (int i = 0; i < builtInFileTypeTypes.Length; ++i)
        {
            if (builtInFileTypeTypes[i].IsAssignableFrom(type))
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// The built-in items first, in the built-in order, then the others sorted with comparison
    /// (a stable sort: equal items keep their order).
    /// </summary>
    public static IEnumerable<T> OrderedWithBuiltInsAtFront<T>(
        IEnumerable<T> items,
        Func<T, Type> typeSelector,
        Comparison<T> comparison)
    {
        Validate.Begin()
            .IsNotNull(items, nameof(items))
            .IsNotNull(typeSelector, nameof(typeSelector))
            .IsNotNull(comparison, nameof(comparison))
            .Check();

        List<(T Item, int Order)> builtIns = [];
        List<T> others = [];

        foreach (T item in items)
        {
            int order = GetBuiltInOrder(typeSelector(item));
            if (order >= 0)
            {
                builtIns.Add((item, order));
            }
            else
            {
                others.Add(item);
            }
        }

        Comparer<T> comparer = Comparer<T>.Create(comparison);
        return builtIns.OrderBy(e => e.Order).Select(e => e.Item)
            .Concat(others.OrderBy(item => item, comparer))
            .ToArray();
    }
}
