/*
 * Batch of sprites, each holding a destination rectangle, a source rectangle, a color and a
 * transform. AddSprites appends to the batch, SetSprites overwrites a run starting at startIndex,
 * GetSprites copies sprites out into spans, and Clear empties the batch.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1SpriteBatch"/>.
/// </summary>
[NativeInterface<ID2D1SpriteBatch>]
public interface ISpriteBatch
    : IDirect2DResource,
      IInternalImpl
{
    /// <summary>
    /// Grows as AddSprites appends and drops back to zero after Clear.
    /// </summary>
    int SpriteCount { get; }

    void Clear();

    /// <summary>
    /// spriteCount sets how many sprites are appended; each span holds the matching per-sprite
    /// values.
    /// </summary>
    void AddSprites(
        int spriteCount,
        ReadOnlySpan<RectFloat> destinationRectangles,
        ReadOnlySpan<RectInt32> sourceRectangles,
        ReadOnlySpan<ColorRgba128Float> colors,
        ReadOnlySpan<Matrix3x2Float> transforms);

    void GetSprites(
        int startIndex,
        Span<RectFloat> destinationRectangles,
        Span<RectInt32> sourceRectangles,
        Span<ColorRgba128Float> colors,
        Span<Matrix3x2Float> transforms);

    void SetSprites(
        int startIndex,
        int spriteCount,
        ReadOnlySpan<RectFloat> destinationRectangles,
        ReadOnlySpan<RectInt32> sourceRectangles,
        ReadOnlySpan<ColorRgba128Float> colors,
        ReadOnlySpan<Matrix3x2Float> transforms);
}
