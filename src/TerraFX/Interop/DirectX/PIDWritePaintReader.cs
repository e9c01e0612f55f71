using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDWritePaintReader pointer, exposed as IUnknown or void* at the same address. Being
/// non-owning, it must not outlive the reference held elsewhere.
/// </summary>
public readonly unsafe ref struct PIDWritePaintReader
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDWritePaintReader"/> to a <see cref="IDWritePaintReader*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWritePaintReader"/> to convert.</param>
    public static implicit operator IDWritePaintReader*(PIDWritePaintReader a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDWritePaintReader"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWritePaintReader"/> to convert.</param>
    public static implicit operator IUnknown*(PIDWritePaintReader a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWritePaintReader"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWritePaintReader"/> to convert.</param>
    public static implicit operator void*(PIDWritePaintReader a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDWritePaintReader*" /> value to a <see cref="PIDWritePaintReader" />.</summary>
    public static implicit operator PIDWritePaintReader(IDWritePaintReader* a) => *(PIDWritePaintReader*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Only field, keeping the struct exactly pointer-sized for the reinterpreting conversion from
    /// IDWritePaintReader*.
    /// </summary>
    private readonly IDWritePaintReader* p;
}
