using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDWriteFactory7 pointer. It can be handed to APIs that take IDWriteFactory, IUnknown or
/// void* without a cast, always as the same address and without AddRef.
/// </summary>
public readonly unsafe ref struct PIDWriteFactory7
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDWriteFactory7"/> to a <see cref="IDWriteFactory7*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFactory7"/> to convert.</param>
    public static implicit operator IDWriteFactory7*(PIDWriteFactory7 a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFactory7"/> to a <see cref="IDWriteFactory*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFactory7"/> to convert.</param>
    public static implicit operator IDWriteFactory*(PIDWriteFactory7 a) => (IDWriteFactory*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFactory7"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFactory7"/> to convert.</param>
    public static implicit operator IUnknown*(PIDWriteFactory7 a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteFactory7"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteFactory7"/> to convert.</param>
    public static implicit operator void*(PIDWriteFactory7 a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDWriteFactory7*" /> value to a <see cref="PIDWriteFactory7" />.</summary>
    public static implicit operator PIDWriteFactory7(IDWriteFactory7* a) => *(PIDWriteFactory7*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Keep this the single pointer-sized field. The IDWriteFactory7* conversion reinterprets the
    /// parameter's storage as the whole struct.
    /// </summary>
    private readonly IDWriteFactory7* p;
}
