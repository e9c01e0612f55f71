using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDWriteFontList2 pointer. Widening to IDWriteFontList or IUnknown reuses the address,
/// because the derived vtable begins with the base layout. Null passes through.
/// </summary>
public readonly unsafe ref struct PIDWriteFontList2
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDWriteFontList2"/> to a <see cref="IDWriteFontList2*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontList2"/> to convert.</param>
    public static implicit operator IDWriteFontList2*(PIDWriteFontList2 a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontList2"/> to a <see cref="IDWriteFontList*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontList2"/> to convert.</param>
    public static implicit operator IDWriteFontList*(PIDWriteFontList2 a) => (IDWriteFontList*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontList2"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontList2"/> to convert.</param>
    public static implicit operator IUnknown*(PIDWriteFontList2 a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontList2"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontList2"/> to convert.</param>
    public static implicit operator void*(PIDWriteFontList2 a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDWriteFontList2*" /> value to a <see cref="PIDWriteFontList2" />.</summary>
    public static implicit operator PIDWriteFontList2(IDWriteFontList2* a) => *(PIDWriteFontList2*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Only field; keeping the struct one pointer wide is what makes the reinterpreting conversion
    /// from IDWriteFontList2* sound.
    /// </summary>
    private readonly IDWriteFontList2* p;
}
