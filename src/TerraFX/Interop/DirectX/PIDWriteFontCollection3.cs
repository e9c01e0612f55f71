using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDWriteFontCollection3 pointer. It offers IDWriteFontCollection1 and
/// IDWriteFontCollection as direct views, plus IUnknown and void*. Each one is the same address,
/// with no reference counting, and null maps to null.
/// </summary>
public readonly unsafe ref struct PIDWriteFontCollection3
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDWriteFontCollection3"/> to a <see cref="IDWriteFontCollection3*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontCollection3"/> to convert.</param>
    public static implicit operator IDWriteFontCollection3*(PIDWriteFontCollection3 a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontCollection3"/> to a <see cref="IDWriteFontCollection1*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontCollection3"/> to convert.</param>
    public static implicit operator IDWriteFontCollection1*(PIDWriteFontCollection3 a) => (IDWriteFontCollection1*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontCollection3"/> to a <see cref="IDWriteFontCollection*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontCollection3"/> to convert.</param>
    public static implicit operator IDWriteFontCollection*(PIDWriteFontCollection3 a) => (IDWriteFontCollection*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontCollection3"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontCollection3"/> to convert.</param>
    public static implicit operator IUnknown*(PIDWriteFontCollection3 a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontCollection3"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontCollection3"/> to convert.</param>
    public static implicit operator void*(PIDWriteFontCollection3 a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDWriteFontCollection3*" /> value to a <see cref="PIDWriteFontCollection3" />.</summary>
    public static implicit operator PIDWriteFontCollection3(IDWriteFontCollection3* a) => *(PIDWriteFontCollection3*)&a;

    #endregion Pointer operators

    /// <summary>
    /// The only field. The conversion from IDWriteFontCollection3* reads this struct out of the
    /// parameter's address, so adding fields would read beyond that pointer-sized slot.
    /// </summary>
    private readonly IDWriteFontCollection3* p;
}
