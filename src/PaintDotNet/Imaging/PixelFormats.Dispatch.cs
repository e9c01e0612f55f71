using System;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Imaging;

// Dispatch from a pixel format to its natural pixel type: each format that has a pixel struct
// (ColorBgra32 for Bgra32, ColorRgba128Float for Rgba128Float, ...) is listed once, and a call hands
// that struct to the caller's generic callback as TPixel. The format of each entry is read from the
// struct itself (IPixelInfo.PixelFormat), so the table cannot pair a format with the wrong type.
public static partial class PixelFormats
{
    private static readonly FrozenDictionary<PixelFormat, Entry> entries = CreateEntries();

    private static FrozenDictionary<PixelFormat, Entry> CreateEntries()
    {
        Entry[] all =
        [
            new Entry<ColorAlpha8>(),
            new Entry<ColorAlpha16>(),
            new Entry<ColorAlpha16Half>(),
            new Entry<ColorAlpha32Float>(),
            new Entry<ColorBgr24>(),
            new Entry<ColorBgr32>(),
            new Entry<ColorBgr48>(),
            new Entry<ColorBgra32>(),
            new Entry<ColorBgra64>(),
            new Entry<ColorPbgra32>(),
            new Entry<ColorPbgra64>(),
            new Entry<ColorCmyk32>(),
            new Entry<ColorGenericXY16>(),
            new Entry<ColorGenericXY32>(),
            new Entry<ColorGenericXY32Half>(),
            new Entry<ColorGenericXY64Float>(),
            new Entry<ColorGray8>(),
            new Entry<ColorGray16>(),
            new Entry<ColorGray16Half>(),
            new Entry<ColorGray32Float>(),
            new Entry<ColorIndexed8>(),
            new Entry<ColorPrgba32>(),
            new Entry<ColorPrgba128Float>(),
            new Entry<ColorRgb24>(),
            new Entry<ColorRgb32>(),
            new Entry<ColorRgb48>(),
            new Entry<ColorRgb48Half>(),
            new Entry<ColorRgb64>(),
            new Entry<ColorRgb64Half>(),
            new Entry<ColorRgb96Float>(),
            new Entry<ColorRgb128Float>(),
            new Entry<ColorRgba32>(),
            new Entry<ColorRgba64>(),
            new Entry<ColorRgba64Half>(),
            new Entry<ColorRgba128Float>()
        ];

        return all.ToFrozenDictionary(e => e.PixelFormat);
    }

    /// <summary>The pixel format of the natural pixel type <typeparamref name="TPixel"/>.</summary>
    public static PixelFormat Get<TPixel>()
        where TPixel : unmanaged, INaturalPixelInfo
        => default(TPixel).PixelFormat;

    /// <summary>True when the format has a natural pixel type, so that Invoke can dispatch on it.</summary>
    public static bool IsSupported(in PixelFormat pixelFormat) => entries.ContainsKey(pixelFormat);

    /// <summary>The formats that have a natural pixel type, i.e. those Invoke can dispatch on.</summary>
    internal static IReadOnlyList<PixelFormat> GetSupportedFormatsList() => entries.Keys;

    /// <summary>The natural pixel type of the format (e.g. ColorBgra32 for Bgra32).</summary>
    /// <exception cref="ArgumentException">The format has no natural pixel type.</exception>
    public static Type GetPixelFormatColorType(in PixelFormat pixelFormat) => GetEntry(in pixelFormat).PixelType;

    /// <summary>
    /// Calls <paramref name="func"/> with the natural pixel type of <paramref name="pixelFormat"/> as its
    /// type argument.
    /// </summary>
    /// <exception cref="ArgumentException">The format has no natural pixel type.</exception>
    internal static TResult Invoke<TContext, TResult>(IPixelFormatFunc<TContext, TResult> func, in PixelFormat pixelFormat, in TContext context)
        where TContext : allows ref struct
    {
        ArgumentNullException.ThrowIfNull(func);
        return GetEntry(in pixelFormat).Invoke(func, in context);
    }

    /// <summary>As Invoke, but answers false (and the default result) for a format that has no natural pixel type.</summary>
    internal static bool TryInvoke<TFunc, TContext, TResult>(TFunc func, in PixelFormat pixelFormat, in TContext context, out TResult result)
        where TFunc : IPixelFormatFunc<TContext, TResult>
        where TContext : allows ref struct
    {
        if (!entries.TryGetValue(pixelFormat, out Entry? entry))
        {
            result = default!;
            return false;
        }

        result = entry.Invoke(func, in context);
        return true;
    }

    /// <summary>Calls <paramref name="func"/> once for each supported format, in a fixed order, and gathers the results.</summary>
    internal static IEnumerable<TResult> InvokeAll<TResult>(IPixelFormatFunc<TResult> func)
    {
        ArgumentNullException.ThrowIfNull(func);
        return entries.Values.Select(e => e.Invoke(func)).ToArray();
    }

    /// <summary>Calls <paramref name="func"/> once for each supported format with the same context, and gathers the results.</summary>
    internal static IEnumerable<TResult> InvokeAll<TContext, TResult>(IPixelFormatFunc<TContext, TResult> func, in TContext context)
    {
        ArgumentNullException.ThrowIfNull(func);
        var results = new TResult[entries.Count];
        int i = 0;
        foreach (Entry entry in entries.Values)
        {
            results[i++] = entry.Invoke(func, in context);
        }

        return results;
    }

    private static Entry GetEntry(in PixelFormat pixelFormat)
    {
        if (!entries.TryGetValue(pixelFormat, out Entry? entry))
        {
            throw new ArgumentException($"the pixel format {pixelFormat} has no natural pixel type", nameof(pixelFormat));
        }

        return entry;
    }

    private abstract class Entry
    {
        public abstract PixelFormat PixelFormat { get; }

        public abstract Type PixelType { get; }

        public abstract TResult Invoke<TContext, TResult>(IPixelFormatFunc<TContext, TResult> func, in TContext context)
            where TContext : allows ref struct;

        public abstract TResult Invoke<TResult>(IPixelFormatFunc<TResult> func);
    }

    private sealed class Entry<TPixel> : Entry
        where TPixel : unmanaged, INaturalPixelInfo
    {
        public override PixelFormat PixelFormat => default(TPixel).PixelFormat;

        public override Type PixelType => typeof(TPixel);

        public override TResult Invoke<TContext, TResult>(IPixelFormatFunc<TContext, TResult> func, in TContext context)
            => func.Invoke<TPixel>(in context);

        public override TResult Invoke<TResult>(IPixelFormatFunc<TResult> func)
            => func.Invoke<TPixel>();
    }
}
