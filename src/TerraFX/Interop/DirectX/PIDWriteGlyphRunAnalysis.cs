using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDWriteGlyphRunAnalysis pointer, convertible to IUnknown or void* at the same address.
/// A ref struct, it cannot escape to the heap.
/// </summary>
public readonly unsafe ref struct PIDWriteGlyphRunAnalysis
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDWriteGlyphRunAnalysis"/> to a <see cref="IDWriteGlyphRunAnalysis*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteGlyphRunAnalysis"/> to convert.</param>
    public static implicit operator IDWriteGlyphRunAnalysis*(PIDWriteGlyphRunAnalysis a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteGlyphRunAnalysis"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteGlyphRunAnalysis"/> to convert.</param>
    public static implicit operator IUnknown*(PIDWriteGlyphRunAnalysis a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteGlyphRunAnalysis"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteGlyphRunAnalysis"/> to convert.</param>
    public static implicit operator void*(PIDWriteGlyphRunAnalysis a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDWriteGlyphRunAnalysis*" /> value to a <see cref="PIDWriteGlyphRunAnalysis" />.</summary>
    public static implicit operator PIDWriteGlyphRunAnalysis(IDWriteGlyphRunAnalysis* a) => *(PIDWriteGlyphRunAnalysis*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Single field, so the IDWriteGlyphRunAnalysis* conversion can reinterpret the argument's
    /// address as the whole struct.
    /// </summary>
    private readonly IDWriteGlyphRunAnalysis* p;
}
