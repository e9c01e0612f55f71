using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDWriteFontSetBuilder1 pointer. Only IUnknown and void* views are provided, and
/// ownership of the COM reference stays with the caller.
/// </summary>
public readonly unsafe ref struct PIDWriteFontSetBuilder1
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDWriteFontSetBuilder1"/> to a <see cref="IDWriteFontSetBuilder1*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontSetBuilder1"/> to convert.</param>
    public static implicit operator IDWriteFontSetBuilder1*(PIDWriteFontSetBuilder1 a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontSetBuilder1"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontSetBuilder1"/> to convert.</param>
    public static implicit operator IUnknown*(PIDWriteFontSetBuilder1 a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontSetBuilder1"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontSetBuilder1"/> to convert.</param>
    public static implicit operator void*(PIDWriteFontSetBuilder1 a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDWriteFontSetBuilder1*" /> value to a <see cref="PIDWriteFontSetBuilder1" />.</summary>
    public static implicit operator PIDWriteFontSetBuilder1(IDWriteFontSetBuilder1* a) => *(PIDWriteFontSetBuilder1*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Sole field; the reinterpreting operator from IDWriteFontSetBuilder1* requires the struct to
    /// be exactly this one pointer.
    /// </summary>
    private readonly IDWriteFontSetBuilder1* p;
}
