using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDWriteFontFile pointer for passing as IUnknown or void*. It is non-owning, so callers
/// must keep the object's reference alive for as long as the wrapper is used.
/// </summary>
public readonly unsafe ref struct PIDWriteFontFile
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDWriteFontFile"/> to a <see cref="IDWriteFontFile*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontFile"/> to convert.</param>
    public static implicit operator IDWriteFontFile*(PIDWriteFontFile a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontFile"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontFile"/> to convert.</param>
    public static implicit operator IUnknown*(PIDWriteFontFile a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFontFile"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFontFile"/> to convert.</param>
    public static implicit operator void*(PIDWriteFontFile a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDWriteFontFile*" /> value to a <see cref="PIDWriteFontFile" />.</summary>
    public static implicit operator PIDWriteFontFile(IDWriteFontFile* a) => *(PIDWriteFontFile*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Single field, matching the pointer's size so the address-reinterpreting conversion stays
    /// exact.
    /// </summary>
    private readonly IDWriteFontFile* p;
}
