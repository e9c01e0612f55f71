using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDXGIAdapter1 pointer. Each wider view, IDXGIAdapter, IDXGIObject and IUnknown, is the
/// same address, because every level of the chain extends the vtable before it. Null passes
/// through, and no AddRef is made.
/// </summary>
public readonly unsafe ref struct PIDXGIAdapter1
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter1"/> to a <see cref="IDXGIAdapter1*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter1"/> to convert.</param>
    public static implicit operator IDXGIAdapter1*(PIDXGIAdapter1 a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter1"/> to a <see cref="IDXGIAdapter*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter1"/> to convert.</param>
    public static implicit operator IDXGIAdapter*(PIDXGIAdapter1 a) => (IDXGIAdapter*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter1"/> to a <see cref="IDXGIObject*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter1"/> to convert.</param>
    public static implicit operator IDXGIObject*(PIDXGIAdapter1 a) => (IDXGIObject*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter1"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter1"/> to convert.</param>
    public static implicit operator IUnknown*(PIDXGIAdapter1 a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter1"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter1"/> to convert.</param>
    public static implicit operator void*(PIDXGIAdapter1 a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDXGIAdapter1*" /> value to a <see cref="PIDXGIAdapter1" />.</summary>
    public static implicit operator PIDXGIAdapter1(IDXGIAdapter1* a) => *(PIDXGIAdapter1*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Only field; keeping the struct one pointer wide is what lets the IDXGIAdapter1* conversion
    /// reinterpret the argument in place.
    /// </summary>
    private readonly IDXGIAdapter1* p;
}
