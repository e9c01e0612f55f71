using System;
using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

/// <summary>
/// Defines the interface for a palette object.
/// </summary>
[NativeInterface<IWICPalette>]
[CustomImplementationAllowed]
public unsafe interface IPalette
    : IObjectRef,
      IDisposable,
      IIsDisposed,
      IInternalImpl
{
    /// <summary>
    /// Gets a read-only look at the colors in this <see cref="IPalette"/>.
    /// </summary>
    IReadOnlyList<ColorBgra32> Colors { get; }

    /// <summary>
    /// Gets the built-in palette type represented by this <see cref="IPalette"/>.
    /// </summary>
    BitmapPaletteType PaletteType { get; }

    /// <summary>
    /// Whether any entry is less than fully opaque.
    /// </summary>
    bool HasAlpha { get; }

    /// <summary>
    /// Gets a value indicating whether the palette has only black and white colors.
    /// </summary>
    bool IsBlackWhite { get; }

    /// <summary>
    /// Gets a value indicating whether the palette consists of only shades of gray.
    /// </summary>
    /// <remarks>
    /// This value will also be <see langword="true"/> for black and white palettes.
    /// </remarks>
    bool IsGrayscale { get; }

    /// <summary>
    /// The initializers are internal. Callers get ready-made palettes from the factory's
    /// CreatePalette and CreatePaletteFromBitmap.
    /// </summary>
    internal void InitializePredefined(
        BitmapPaletteType paletteType,
        bool addTransparentColor);

    internal void InitializeCustom(ReadOnlySpan<ColorBgra32> colors);

    /// <summary>
    /// colorCount is an upper bound; the resulting palette can hold fewer colors.
    /// </summary>
    internal void InitializeFromBitmap(
        IBitmapSource bitmap,
        int colorCount,
        bool addTransparentColor);

    /// <summary>
    /// Copies every entry of another palette into this one.
    /// </summary>
    internal void InitializeFromPalette(IPalette palette);
}
