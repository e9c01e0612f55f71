using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDWriteInMemoryFontFileLoader pointer. It can be passed wherever an
/// IDWriteFontFileLoader is expected, because the cast returns the same address: the derived
/// interface starts with the loader's vtable layout. No AddRef is taken, and null stays null.
/// </summary>
public readonly unsafe ref struct PIDWriteInMemoryFontFileLoader
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDWriteInMemoryFontFileLoader"/> to a <see cref="IDWriteInMemoryFontFileLoader*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteInMemoryFontFileLoader"/> to convert.</param>
    public static implicit operator IDWriteInMemoryFontFileLoader*(PIDWriteInMemoryFontFileLoader a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteInMemoryFontFileLoader"/> to a <see cref="IDWriteFontFileLoader*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteInMemoryFontFileLoader"/> to convert.</param>
    public static implicit operator IDWriteFontFileLoader*(PIDWriteInMemoryFontFileLoader a) => (IDWriteFontFileLoader*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteInMemoryFontFileLoader"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteInMemoryFontFileLoader"/> to convert.</param>
    public static implicit operator IUnknown*(PIDWriteInMemoryFontFileLoader a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteInMemoryFontFileLoader"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteInMemoryFontFileLoader"/> to convert.</param>
    public static implicit operator void*(PIDWriteInMemoryFontFileLoader a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDWriteInMemoryFontFileLoader*" /> value to a <see cref="PIDWriteInMemoryFontFileLoader" />.</summary>
    public static implicit operator PIDWriteInMemoryFontFileLoader(IDWriteInMemoryFontFileLoader* a) => *(PIDWriteInMemoryFontFileLoader*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Only field. The IDWriteInMemoryFontFileLoader* operator reads this struct from the
    /// parameter's storage, which is exactly one pointer.
    /// </summary>
    private readonly IDWriteInMemoryFontFileLoader* p;
}
