using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDXGIDebug1 pointer. The IDXGIDebug view is a cast of the same address, because the
/// derived interface extends the base vtable. Null passes through, and ownership stays with the
/// caller.
/// </summary>
public readonly unsafe ref struct PIDXGIDebug1
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDXGIDebug1"/> to a <see cref="IDXGIDebug1*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDebug1"/> to convert.</param>
    public static implicit operator IDXGIDebug1*(PIDXGIDebug1 a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIDebug1"/> to a <see cref="IDXGIDebug*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDebug1"/> to convert.</param>
    public static implicit operator IDXGIDebug*(PIDXGIDebug1 a) => (IDXGIDebug*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIDebug1"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDebug1"/> to convert.</param>
    public static implicit operator IUnknown*(PIDXGIDebug1 a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIDebug1"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDebug1"/> to convert.</param>
    public static implicit operator void*(PIDXGIDebug1 a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDXGIDebug1*" /> value to a <see cref="PIDXGIDebug1" />.</summary>
    public static implicit operator PIDXGIDebug1(IDXGIDebug1* a) => *(PIDXGIDebug1*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Sole field; the IDXGIDebug1* operator depends on this struct being exactly one pointer in
    /// size.
    /// </summary>
    private readonly IDXGIDebug1* p;
}
