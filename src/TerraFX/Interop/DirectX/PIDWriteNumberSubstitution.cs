using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDWriteNumberSubstitution pointer. It converts to IUnknown and void* only, passes null
/// through, and does not manage the reference count.
/// </summary>
public readonly unsafe ref struct PIDWriteNumberSubstitution
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDWriteNumberSubstitution"/> to a <see cref="IDWriteNumberSubstitution*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteNumberSubstitution"/> to convert.</param>
    public static implicit operator IDWriteNumberSubstitution*(PIDWriteNumberSubstitution a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteNumberSubstitution"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteNumberSubstitution"/> to convert.</param>
    public static implicit operator IUnknown*(PIDWriteNumberSubstitution a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteNumberSubstitution"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteNumberSubstitution"/> to convert.</param>
    public static implicit operator void*(PIDWriteNumberSubstitution a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDWriteNumberSubstitution*" /> value to a <see cref="PIDWriteNumberSubstitution" />.</summary>
    public static implicit operator PIDWriteNumberSubstitution(IDWriteNumberSubstitution* a) => *(PIDWriteNumberSubstitution*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Sole field; a second field would break the conversion that reinterprets the
    /// IDWriteNumberSubstitution* argument as this struct.
    /// </summary>
    private readonly IDWriteNumberSubstitution* p;
}
