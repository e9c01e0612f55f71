/*
 * Keeps two process-wide caches keyed by pixel format, one for format info and one for the default
 * color profile, each filled lazily by GetOrAdd. A failed lookup is stored as null, so an
 * unsupported format is not tried again. The Get methods throw UnsupportedPixelFormatException on
 * a null entry, and the Try methods return a handle that may be empty. The Create methods turn a
 * cached entry into a reference the caller owns. The profile cache builds on the info cache, using
 * the info's ColorContext.
 */
using System;
using System.Collections.Concurrent;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

internal static partial class PixelFormatInfo
{
    private static readonly ConcurrentDictionary<PixelFormat, IPixelFormatInfo?> formatToInfoCache =
        ConcurrentDictionaryUtil.Create<PixelFormat, IPixelFormatInfo?>(ConcurrencyLevel.Medium);

    private static readonly ConcurrentDictionary<PixelFormat, IColorProfile?> formatToDefaultColorProfileCache =
        ConcurrentDictionaryUtil.Create<PixelFormat, IColorProfile?>(ConcurrencyLevel.Medium);

    /// <summary>
    /// Kept as static delegates, so GetOrAdd does not allocate a new delegate from the method group
    /// on each call.
    /// </summary>
    private static readonly Func<PixelFormat, IPixelFormatInfo?> tryCreatePixelFormatInfoFn = TryCreatePixelFormatInfo;
    private static readonly Func<PixelFormat, IColorProfile?> tryCreateColorProfileFn = TryCreateColorProfile;

    private static IPixelFormatInfo? TryCreatePixelFormatInfo(PixelFormat pixelFormat)
    {
        try
        {
            // One cached instance serves all callers and threads, so it is wrapped in a proxy that
            // is handed out instead of the raw component info.
            return ImagingFactory.Instance.CreateComponentInfo(pixelFormat)
                .CastOrTransferRef<IPixelFormatInfo>()
                .CreateProxy(ObjectRefProxyOptions.AssumeThreadSafe | ObjectRefProxyOptions.DoNotCreateRef | ObjectRefProxyOptions.LockDispose);
        }
        catch (Exception ex) when (!ex.IsCriticalException())
        {
            // Any non-critical failure becomes null, and GetOrAdd caches that null for the format.
            return null;
        }
    }

    private static IColorProfile? TryCreateColorProfile(PixelFormat pixelFormat)
    {
        // The info handle is disposed when the method returns; the profile is made from its
        // ColorContext.
        using var result = TryGetRef(in pixelFormat);

        // Null when the format has no info or the info has no ColorContext; either way the null is
        // cached.
        return result.HasRef && result.Ref.ColorContext is not null
            ? ColorProfile.Create(result.Ref.ColorContext)
            : null;
    }

    /// <summary>
    /// Creates a temporary <see cref="IPixelFormatInfo"/>.
    /// </summary>
    /// <param name="pixelFormat">The pixel format for which to create the info.</param>
    public static IPixelFormatInfo CreateRef(in PixelFormat pixelFormat)
    {
        // Throws for an unsupported format before any reference is taken.
        var result = GetRef(in pixelFormat);
        // Gives the caller its own reference, so disposing it does not end the cached instance.
        var resultRef = result.DetachOrCreateRef();
        result.Dispose();
        return resultRef;
    }

    /// <inheritdoc cref="CreateRef(in PixelFormat)"/>
    /// <remarks>
    /// Returns <see langword="null"/> if a format does not exist for the given <paramref name="pixelFormat"/>.
    /// </remarks>
    public static IPixelFormatInfo? TryCreateRef(in PixelFormat pixelFormat)
    {
        // For an unsupported format the handle is empty and null is returned instead of throwing.
        using var result = TryGetRef(in pixelFormat);

        return result.HasRef
            ? result.Ref.CreateRef()
            : null;
    }

    public static RefHandle<IPixelFormatInfo> GetRef(in PixelFormat pixelFormat)
    {
        // Under contention GetOrAdd may call the delegate more than once, but only one result is
        // stored and returned to all callers.
        var resultRef = formatToInfoCache.GetOrAdd(pixelFormat, tryCreatePixelFormatInfoFn)
            ?? throw new UnsupportedPixelFormatException(pixelFormat.GetName());

        return RefHandle.Create(resultRef, false);
    }

    public static RefHandle<IPixelFormatInfo> TryGetRef(in PixelFormat pixelFormat)
    {
        // Passes a null entry through, so callers must check HasRef before using Ref.
        return RefHandle.Create(formatToInfoCache.GetOrAdd(pixelFormat, tryCreatePixelFormatInfoFn), false);
    }

    public static IColorProfile CreateDefaultColorProfileRef(in PixelFormat pixelFormat)
    {
        // Throws when the format has no default profile; otherwise the caller gets its own
        // reference.
        var result = GetDefaultColorProfileRef(in pixelFormat);
        var resultRef = result.DetachOrCreateRef();
        result.Dispose();
        return resultRef;
    }

    public static IColorProfile? TryCreateDefaultColorProfileRef(in PixelFormat pixelFormat)
    {
        // Returns null instead of throwing when no profile exists, otherwise a new reference.
        using var result = TryGetDefaultColorProfileRef(in pixelFormat);

        return result.HasRef
            ? result.Ref.CreateRef()
            : null;
    }

    public static RefHandle<IColorProfile> GetDefaultColorProfileRef(in PixelFormat pixelFormat)
    {
        // A format whose info or color context is missing maps to null and ends in this throw.
        var resultRef = formatToDefaultColorProfileCache.GetOrAdd(pixelFormat, tryCreateColorProfileFn)
            ?? throw new UnsupportedPixelFormatException(pixelFormat.GetName());

        return RefHandle.Create(resultRef, false);
    }

    public static RefHandle<IColorProfile> TryGetDefaultColorProfileRef(in PixelFormat pixelFormat)
    {
        return RefHandle.Create(formatToDefaultColorProfileCache.GetOrAdd(pixelFormat, tryCreateColorProfileFn), false);
    }
}
