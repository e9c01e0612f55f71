using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDWriteTypography pointer, convertible to IUnknown or void* without changing the
/// address or the reference count.
/// </summary>
public readonly unsafe ref struct PIDWriteTypography
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDWriteTypography"/> to a <see cref="IDWriteTypography*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteTypography"/> to convert.</param>
    public static implicit operator IDWriteTypography*(PIDWriteTypography a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteTypography"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteTypography"/> to convert.</param>
    public static implicit operator IUnknown*(PIDWriteTypography a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteTypography"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteTypography"/> to convert.</param>
    public static implicit operator void*(PIDWriteTypography a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDWriteTypography*" /> value to a <see cref="PIDWriteTypography" />.</summary>
    public static implicit operator PIDWriteTypography(IDWriteTypography* a) => *(PIDWriteTypography*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Single pointer field, as the reinterpreting conversion from IDWriteTypography* requires.
    /// </summary>
    private readonly IDWriteTypography* p;
}
