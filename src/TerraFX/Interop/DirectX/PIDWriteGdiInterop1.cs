using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDWriteGdiInterop1 pointer. The IDWriteGdiInterop view shares the address, since the
/// derived interface extends the base vtable in place. No reference counting happens here.
/// </summary>
public readonly unsafe ref struct PIDWriteGdiInterop1
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDWriteGdiInterop1"/> to a <see cref="IDWriteGdiInterop1*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteGdiInterop1"/> to convert.</param>
    public static implicit operator IDWriteGdiInterop1*(PIDWriteGdiInterop1 a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteGdiInterop1"/> to a <see cref="IDWriteGdiInterop*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteGdiInterop1"/> to convert.</param>
    public static implicit operator IDWriteGdiInterop*(PIDWriteGdiInterop1 a) => (IDWriteGdiInterop*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteGdiInterop1"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteGdiInterop1"/> to convert.</param>
    public static implicit operator IUnknown*(PIDWriteGdiInterop1 a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteGdiInterop1"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteGdiInterop1"/> to convert.</param>
    public static implicit operator void*(PIDWriteGdiInterop1 a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDWriteGdiInterop1*" /> value to a <see cref="PIDWriteGdiInterop1" />.</summary>
    public static implicit operator PIDWriteGdiInterop1(IDWriteGdiInterop1* a) => *(PIDWriteGdiInterop1*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Only field. Adding another would make the pointer-to-wrapper conversion read memory beyond
    /// the pointer-sized argument.
    /// </summary>
    private readonly IDWriteGdiInterop1* p;
}
