using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDWriteTextFormat3 pointer. The IDWriteTextFormat view is a plain cast of the same
/// address, and null stays null. Lifetime belongs to the caller's COM reference.
/// </summary>
public readonly unsafe ref struct PIDWriteTextFormat3
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDWriteTextFormat3"/> to a <see cref="IDWriteTextFormat3*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteTextFormat3"/> to convert.</param>
    public static implicit operator IDWriteTextFormat3*(PIDWriteTextFormat3 a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteTextFormat3"/> to a <see cref="IDWriteTextFormat*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteTextFormat3"/> to convert.</param>
    public static implicit operator IDWriteTextFormat*(PIDWriteTextFormat3 a) => (IDWriteTextFormat*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteTextFormat3"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteTextFormat3"/> to convert.</param>
    public static implicit operator IUnknown*(PIDWriteTextFormat3 a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteTextFormat3"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteTextFormat3"/> to convert.</param>
    public static implicit operator void*(PIDWriteTextFormat3 a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDWriteTextFormat3*" /> value to a <see cref="PIDWriteTextFormat3" />.</summary>
    public static implicit operator PIDWriteTextFormat3(IDWriteTextFormat3* a) => *(PIDWriteTextFormat3*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Sole field; the reinterpreting conversion from IDWriteTextFormat3* requires this struct to
    /// be exactly one pointer.
    /// </summary>
    private readonly IDWriteTextFormat3* p;
}
