/*
 * Helper methods on the file types service for finding file types by built-in interface or by
 * extension, and for loading a file from disk as a document or as a composite bitmap. Lookups walk
 * service.Infos and take the first match, so when several file types accept an extension, the
 * first one in enumeration order wins. A load picks the file type from the path's extension, opens
 * the file for reading, creates a loader and loads the document; the bitmap methods then composite
 * that document and dispose it. The Try variants return null for any failure that
 * IsCriticalException does not flag and rethrow the rest.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System;
using System.Collections.Generic;
using System.IO;

namespace PaintDotNet.FileTypes;

public static partial class FileTypesService1Extensions
{
    public static IJpegFileType CreateJpegFileType(this IFileTypesService1 service)
    {
        return GetBuiltInFileType<IJpegFileType>(service);
    }

    public static IPngFileType CreatePngFileType(this IFileTypesService1 service)
    {
        return GetBuiltInFileType<IPngFileType>(service);
    }

    /// <summary>
    /// Looks only at built-in infos, creating a temporary instance of each and keeping the first
    /// that implements TFileType; throws KeyNotFoundException when none does.
    /// </summary>
    internal static TFileType GetBuiltInFileType<TFileType>(this IFileTypesService1 service)
        where TFileType : class, IFileType
    {
        foreach (IFileTypeInfo info in service.Infos)
        {
            if (!info.IsBuiltIn)
            {
                continue;
            }

            using IFileType fileType = info.CreateInstance();
            // The temporary instance is disposed at the end of each iteration, so a match must be
            // turned into a reference of its own before it is returned.
            var cast = fileType.TryCastOrCreateRefUnsafe<TFileType>();
            if (!cast.HasRef)
            {
                continue;
            }

            // The returned reference must outlive both cast, which is disposed here, and fileType,
            // which the using disposes on return.
            var castFileType = cast.DetachOrCreateRef();
            cast.Dispose();
            return castFileType;
        }

        throw new KeyNotFoundException($"{typeof(TFileType).FullName} couldn't be found");
    }

    /// <summary>
    /// Filters by load extension first, and checks IsBuiltIn on the created instance rather than on
    /// the info as the overload above does; TryCreateRef gives null for a non-matching type, and
    /// the loop then moves on.
    /// </summary>
    internal static TFileType GetBuiltInFileType<TFileType>(this IFileTypesService1 service, string loadExt)
        where TFileType : class, IFileType
    {
        foreach (IFileTypeInfo info in service.Infos)
        {
            if (!info.CanLoadExtension(loadExt))
            {
                continue;
            }

            using IFileType fileType = info.CreateInstance();
            if (!fileType.IsBuiltIn)
            {
                continue;
            }

            var castFileType = fileType.TryCreateRef<TFileType>();
            if (castFileType is not null)
            {
                return castFileType;
            }
        }

        throw new KeyNotFoundException($"{typeof(TFileType).FullName} supporting load extension '{loadExt}' couldn't be found");
    }

    /// <summary>
    /// Returns a new reference to the first info that can load ext, which the caller must dispose,
    /// or null; ext is passed through as given, and LoadFileAsDocument passes a value such as
    /// ".png" with its dot.
    /// </summary>
    public static IFileTypeInfo? FindFileTypeForLoadingExtension(
        this IFileTypesService1 service,
        string ext)
    {
        foreach (var info in service.Infos)
        {
            if (!info.CanLoadExtension(ext))
            {
                continue;
            }

            return info.CreateRef();
        }

        return null;
    }

    /// <summary>
    /// Same search as FindFileTypeForLoadingExtension, but tested with CanSaveExtension.
    /// </summary>
    public static IFileTypeInfo? FindFileTypeForSavingExtension(
        this IFileTypesService1 service,
        string ext)
    {
        foreach (var info in service.Infos)
        {
            if (!info.CanSaveExtension(ext))
            {
                continue;
            }

            return info.CreateRef();
        }

        return null;
    }

    public static IFileTypeDocument LoadFileAsDocument(this IFileTypesService1 service, string filePath)
    {
        // For "photo.jpg" this yields ".jpg"; a path such as "README" or "name." gives an empty
        // string, and the method throws ArgumentException before any lookup.
        string? ext = Path.GetExtension(filePath);
        if (string.IsNullOrEmpty(ext))
        {
            throw new ArgumentException($"{nameof(filePath)} does not have an extension, so its type cannot be determined");
        }

        using var info = service.FindFileTypeForLoadingExtension(ext);
        if (info is null)
        {
            throw new KeyNotFoundException($"Could not find a FileType to load a file with extension '{ext}'");
        }

        // The file is opened before a file type instance is created, so a missing file fails here;
        // FileShare.Read still lets other readers open it at the same time.
        using var inputStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);

        using var fileType = info.CreateInstance();
        using var loader = fileType.CreateLoader();
        // The stream, loader, file type and info are disposed when this returns, after Load has
        // produced the document.
        return loader.Load(inputStream);
    }

    public static IFileTypeDocument? TryLoadFileAsDocument(this IFileTypesService1 service, string filePath)
    {
        try
        {
            return service.LoadFileAsDocument(filePath);
        }
        catch (Exception ex)
        {
            // Critical exceptions propagate; every other failure becomes null, including a missing
            // extension, an unknown file type or an I/O error.
            if (ex.IsCriticalException())
            {
                throw;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Composites in the document's own pixel format. If that format raises
    /// UnsupportedPixelFormatException, it retries once with the RGBA format that
    /// GetTargetRgbaFormat picks for it. The document is disposed on return in both cases.
    /// </summary>
    public static IFileTypeBitmapSource LoadFileAsBitmap(this IFileTypesService1 service, string filePath)
    {
        using IFileTypeDocument document = service.LoadFileAsDocument(filePath);
        try
        {
            return document.GetCompositeBitmap(document.PixelFormat);
        }
        catch (UnsupportedPixelFormatException)
        {
            var targetPixelFormat = document.PixelFormat.GetTargetRgbaFormat();
            return document.GetCompositeBitmap(targetPixelFormat);
        }
    }

    public static IFileTypeBitmapSource? TryLoadFileAsBitmap(this IFileTypesService1 service, string filePath)
    {
        try
        {
            return service.LoadFileAsBitmap(filePath);
        }
        catch (Exception ex)
        {
            if (ex.IsCriticalException())
            {
                throw;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Composites into Rgba128Float first, then returns a bitmap source that color-transforms from
    /// that into targetPixelFormat. With no targetColorContext, the target context is derived from
    /// the composite's own context for the requested format. A supplied context gets its own
    /// reference so the using can release it without touching the caller's.
    /// </summary>
    public static IFileTypeBitmapSource LoadFileAsBitmap(
        this IFileTypesService1 service,
        string filePath,
        in PixelFormat targetPixelFormat,
        IColorContext? targetColorContext = null)
    {
        using IFileTypeDocument document = service.LoadFileAsDocument(filePath);
        using var baseBitmap = document.GetCompositeBitmap(PixelFormats.Rgba128Float);
        using IColorContext actualTargetColorContext = targetColorContext is null
            ? baseBitmap.ColorContext.GetColorContextForTargetPixelFormat(baseBitmap.PixelFormat, targetPixelFormat)
            : targetColorContext.CreateRef();

        return FileTypeBitmapSource.Create(
            baseBitmap.CreateColorTransformer(
                baseBitmap.ColorContext,
                actualTargetColorContext,
                targetPixelFormat),
            actualTargetColorContext);
    }

    public static IFileTypeBitmapSource? TryLoadFileAsBitmap(
        this IFileTypesService1 service,
        string filePath,
        in PixelFormat targetPixelFormat,
        IColorContext? targetColorContext = null)
    {
        try
        {
            return service.LoadFileAsBitmap(filePath, targetPixelFormat, targetColorContext);
        }
        catch (Exception ex)
        {
            if (ex.IsCriticalException())
            {
                throw;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Delegates to the generic LoadFileAsBitmap&lt;ColorBgra32&gt; overload with the same optional
    /// target color context.
    /// </summary>
    public static IFileTypeBitmapSource<ColorBgra32> LoadFileAsBitmapBgra32(
        this IFileTypesService1 service,
        string filePath,
        IColorContext? targetColorContext = null)
    {
        return service.LoadFileAsBitmap<ColorBgra32>(filePath, targetColorContext);
    }

    /// <summary>
    /// Delegates to the generic TryLoadFileAsBitmap&lt;ColorBgra32&gt;, so the same
    /// critical-exception rule applies.
    /// </summary>
    public static IFileTypeBitmapSource<ColorBgra32>? TryLoadFileAsBitmapBgra32(
        this IFileTypesService1 service,
        string filePath,
        IColorContext? targetColorContext = null)
    {
        return service.TryLoadFileAsBitmap<ColorBgra32>(filePath, targetColorContext);
    }
}
