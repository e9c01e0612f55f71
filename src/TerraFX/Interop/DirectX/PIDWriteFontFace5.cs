using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDWriteFontFace5 pointer. Widening to IDWriteFontFace or IUnknown keeps the address
/// unchanged, and the wrapper neither adds nor releases references.
/// </summary>
public readonly unsafe ref struct PIDWriteFontFace5
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDWriteFontFace5"/> to a <see cref="IDWriteFontFace5*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontFace5"/> to convert.</param>
    public static implicit operator IDWriteFontFace5*(PIDWriteFontFace5 a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontFace5"/> to a <see cref="IDWriteFontFace*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontFace5"/> to convert.</param>
    public static implicit operator IDWriteFontFace*(PIDWriteFontFace5 a) => (IDWriteFontFace*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontFace5"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontFace5"/> to convert.</param>
    public static implicit operator IUnknown*(PIDWriteFontFace5 a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontFace5"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontFace5"/> to convert.</param>
    public static implicit operator void*(PIDWriteFontFace5 a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDWriteFontFace5*" /> value to a <see cref="PIDWriteFontFace5" />.</summary>
    public static implicit operator PIDWriteFontFace5(IDWriteFontFace5* a) => *(PIDWriteFontFace5*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Single pointer field. The IDWriteFontFace5* conversion depends on this struct being
    /// bit-for-bit one pointer.
    /// </summary>
    private readonly IDWriteFontFace5* p;
}
