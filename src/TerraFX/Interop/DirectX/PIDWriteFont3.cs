using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDWriteFont3 pointer. The conversion to IDWriteFont reuses the address, since the
/// derived interface's vtable starts with the base's entries. Lifetime stays with whoever holds the
/// COM reference.
/// </summary>
public readonly unsafe ref struct PIDWriteFont3
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDWriteFont3"/> to a <see cref="IDWriteFont3*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFont3"/> to convert.</param>
    public static implicit operator IDWriteFont3*(PIDWriteFont3 a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFont3"/> to a <see cref="IDWriteFont*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFont3"/> to convert.</param>
    public static implicit operator IDWriteFont*(PIDWriteFont3 a) => (IDWriteFont*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFont3"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFont3"/> to convert.</param>
    public static implicit operator IUnknown*(PIDWriteFont3 a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFont3"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFont3"/> to convert.</param>
    public static implicit operator void*(PIDWriteFont3 a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDWriteFont3*" /> value to a <see cref="PIDWriteFont3" />.</summary>
    public static implicit operator PIDWriteFont3(IDWriteFont3* a) => *(PIDWriteFont3*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Sole field; the reinterpreting constructor-style operator requires this struct and
    /// IDWriteFont3* to have identical size.
    /// </summary>
    private readonly IDWriteFont3* p;
}
