using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDWriteRenderingParams3 pointer. Casting to IDWriteRenderingParams or IUnknown returns
/// the same address, because each derived interface begins with its base's vtable entries. No
/// reference is taken or released.
/// </summary>
public readonly unsafe ref struct PIDWriteRenderingParams3
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDWriteRenderingParams3"/> to a <see cref="IDWriteRenderingParams3*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteRenderingParams3"/> to convert.</param>
    public static implicit operator IDWriteRenderingParams3*(PIDWriteRenderingParams3 a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteRenderingParams3"/> to a <see cref="IDWriteRenderingParams*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteRenderingParams3"/> to convert.</param>
    public static implicit operator IDWriteRenderingParams*(PIDWriteRenderingParams3 a) => (IDWriteRenderingParams*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteRenderingParams3"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteRenderingParams3"/> to convert.</param>
    public static implicit operator IUnknown*(PIDWriteRenderingParams3 a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteRenderingParams3"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteRenderingParams3"/> to convert.</param>
    public static implicit operator void*(PIDWriteRenderingParams3 a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDWriteRenderingParams3*" /> value to a <see cref="PIDWriteRenderingParams3" />.</summary>
    public static implicit operator PIDWriteRenderingParams3(IDWriteRenderingParams3* a) => *(PIDWriteRenderingParams3*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Single field. The IDWriteRenderingParams3* operator copies the argument's bits directly into
    /// this layout, so it must hold exactly one pointer.
    /// </summary>
    private readonly IDWriteRenderingParams3* p;
}
