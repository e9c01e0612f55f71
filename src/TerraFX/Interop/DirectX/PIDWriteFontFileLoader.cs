using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDWriteFontFileLoader pointer. It converts only to IUnknown and void*, always yielding
/// the same address, and never touches the reference count.
/// </summary>
public readonly unsafe ref struct PIDWriteFontFileLoader
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDWriteFontFileLoader"/> to a <see cref="IDWriteFontFileLoader*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontFileLoader"/> to convert.</param>
    public static implicit operator IDWriteFontFileLoader*(PIDWriteFontFileLoader a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontFileLoader"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontFileLoader"/> to convert.</param>
    public static implicit operator IUnknown*(PIDWriteFontFileLoader a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontFileLoader"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontFileLoader"/> to convert.</param>
    public static implicit operator void*(PIDWriteFontFileLoader a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDWriteFontFileLoader*" /> value to a <see cref="PIDWriteFontFileLoader" />.</summary>
    public static implicit operator PIDWriteFontFileLoader(IDWriteFontFileLoader* a) => *(PIDWriteFontFileLoader*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Sole field. The IDWriteFontFileLoader* operator reads this struct from the argument's
    /// storage, which holds exactly one pointer.
    /// </summary>
    private readonly IDWriteFontFileLoader* p;
}
