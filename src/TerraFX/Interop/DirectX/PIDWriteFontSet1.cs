using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDWriteFontSet1 pointer. It exposes IDWriteFontSet, IUnknown and void* views of the
/// same address, with no AddRef or Release.
/// </summary>
public readonly unsafe ref struct PIDWriteFontSet1
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDWriteFontSet1"/> to a <see cref="IDWriteFontSet1*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontSet1"/> to convert.</param>
    public static implicit operator IDWriteFontSet1*(PIDWriteFontSet1 a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontSet1"/> to a <see cref="IDWriteFontSet*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontSet1"/> to convert.</param>
    public static implicit operator IDWriteFontSet*(PIDWriteFontSet1 a) => (IDWriteFontSet*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontSet1"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontSet1"/> to convert.</param>
    public static implicit operator IUnknown*(PIDWriteFontSet1 a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontSet1"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontSet1"/> to convert.</param>
    public static implicit operator void*(PIDWriteFontSet1 a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDWriteFontSet1*" /> value to a <see cref="PIDWriteFontSet1" />.</summary>
    public static implicit operator PIDWriteFontSet1(IDWriteFontSet1* a) => *(PIDWriteFontSet1*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Single pointer field. The IDWriteFontSet1* conversion copies the argument's bits into this
    /// struct, so the sizes must match.
    /// </summary>
    private readonly IDWriteFontSet1* p;
}
