using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDWriteLocalizedStrings pointer for IUnknown or void* use. The address never changes,
/// and the wrapper takes no reference.
/// </summary>
public readonly unsafe ref struct PIDWriteLocalizedStrings
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDWriteLocalizedStrings"/> to a <see cref="IDWriteLocalizedStrings*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteLocalizedStrings"/> to convert.</param>
    public static implicit operator IDWriteLocalizedStrings*(PIDWriteLocalizedStrings a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteLocalizedStrings"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteLocalizedStrings"/> to convert.</param>
    public static implicit operator IUnknown*(PIDWriteLocalizedStrings a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteLocalizedStrings"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteLocalizedStrings"/> to convert.</param>
    public static implicit operator void*(PIDWriteLocalizedStrings a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDWriteLocalizedStrings*" /> value to a <see cref="PIDWriteLocalizedStrings" />.</summary>
    public static implicit operator PIDWriteLocalizedStrings(IDWriteLocalizedStrings* a) => *(PIDWriteLocalizedStrings*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Single pointer field, which the reinterpreting conversion from IDWriteLocalizedStrings*
    /// relies on for matching size.
    /// </summary>
    private readonly IDWriteLocalizedStrings* p;
}
