using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDWriteFontFallbackBuilder pointer. Only IUnknown and void* views exist. Conversions
/// pass the address through unchanged, including null, and take no reference.
/// </summary>
public readonly unsafe ref struct PIDWriteFontFallbackBuilder
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDWriteFontFallbackBuilder"/> to a <see cref="IDWriteFontFallbackBuilder*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontFallbackBuilder"/> to convert.</param>
    public static implicit operator IDWriteFontFallbackBuilder*(PIDWriteFontFallbackBuilder a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontFallbackBuilder"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontFallbackBuilder"/> to convert.</param>
    public static implicit operator IUnknown*(PIDWriteFontFallbackBuilder a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontFallbackBuilder"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontFallbackBuilder"/> to convert.</param>
    public static implicit operator void*(PIDWriteFontFallbackBuilder a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDWriteFontFallbackBuilder*" /> value to a <see cref="PIDWriteFontFallbackBuilder" />.</summary>
    public static implicit operator PIDWriteFontFallbackBuilder(IDWriteFontFallbackBuilder* a) => *(PIDWriteFontFallbackBuilder*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Only field; the reinterpreting conversion from IDWriteFontFallbackBuilder* is valid just
    /// while this remains the struct's entire layout.
    /// </summary>
    private readonly IDWriteFontFallbackBuilder* p;
}
