using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDWriteTextRenderer1 pointer. It yields IDWriteTextRenderer, IDWritePixelSnapping and
/// IUnknown views from the same address. These work because the interfaces form a single
/// inheritance chain, each extending the previous vtable in place. No reference counting is done.
/// </summary>
public readonly unsafe ref struct PIDWriteTextRenderer1
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDWriteTextRenderer1"/> to a <see cref="IDWriteTextRenderer1*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteTextRenderer1"/> to convert.</param>
    public static implicit operator IDWriteTextRenderer1*(PIDWriteTextRenderer1 a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteTextRenderer1"/> to a <see cref="IDWriteTextRenderer*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteTextRenderer1"/> to convert.</param>
    public static implicit operator IDWriteTextRenderer*(PIDWriteTextRenderer1 a) => (IDWriteTextRenderer*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteTextRenderer1"/> to a <see cref="IDWritePixelSnapping*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteTextRenderer1"/> to convert.</param>
    public static implicit operator IDWritePixelSnapping*(PIDWriteTextRenderer1 a) => (IDWritePixelSnapping*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteTextRenderer1"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteTextRenderer1"/> to convert.</param>
    public static implicit operator IUnknown*(PIDWriteTextRenderer1 a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDWriteTextRenderer1"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDWriteTextRenderer1"/> to convert.</param>
    public static implicit operator void*(PIDWriteTextRenderer1 a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDWriteTextRenderer1*" /> value to a <see cref="PIDWriteTextRenderer1" />.</summary>
    public static implicit operator PIDWriteTextRenderer1(IDWriteTextRenderer1* a) => *(PIDWriteTextRenderer1*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Only field. The IDWriteTextRenderer1* conversion reinterprets the argument's storage as this
    /// struct, so extra fields would read past it.
    /// </summary>
    private readonly IDWriteTextRenderer1* p;
}
