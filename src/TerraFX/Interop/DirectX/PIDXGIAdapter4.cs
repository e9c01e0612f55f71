using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDXGIAdapter4 pointer, the deepest adapter level here. It provides direct views down
/// the chain: IDXGIAdapter3, IDXGIAdapter2, IDXGIAdapter1, IDXGIAdapter, IDXGIObject and IUnknown,
/// plus void*. Each view is a plain pointer cast of one address, valid because every derived vtable
/// starts with its base's entries. The wrapper neither adds nor releases references, so the caller
/// must keep the adapter alive while it is used.
/// </summary>
public readonly unsafe ref struct PIDXGIAdapter4
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter4"/> to a <see cref="IDXGIAdapter4*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter4"/> to convert.</param>
    public static implicit operator IDXGIAdapter4*(PIDXGIAdapter4 a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter4"/> to a <see cref="IDXGIAdapter3*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter4"/> to convert.</param>
    public static implicit operator IDXGIAdapter3*(PIDXGIAdapter4 a) => (IDXGIAdapter3*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter4"/> to a <see cref="IDXGIAdapter2*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter4"/> to convert.</param>
    public static implicit operator IDXGIAdapter2*(PIDXGIAdapter4 a) => (IDXGIAdapter2*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter4"/> to a <see cref="IDXGIAdapter1*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter4"/> to convert.</param>
    public static implicit operator IDXGIAdapter1*(PIDXGIAdapter4 a) => (IDXGIAdapter1*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter4"/> to a <see cref="IDXGIAdapter*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter4"/> to convert.</param>
    public static implicit operator IDXGIAdapter*(PIDXGIAdapter4 a) => (IDXGIAdapter*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter4"/> to a <see cref="IDXGIObject*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter4"/> to convert.</param>
    public static implicit operator IDXGIObject*(PIDXGIAdapter4 a) => (IDXGIObject*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter4"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter4"/> to convert.</param>
    public static implicit operator IUnknown*(PIDXGIAdapter4 a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter4"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter4"/> to convert.</param>
    public static implicit operator void*(PIDXGIAdapter4 a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDXGIAdapter4*" /> value to a <see cref="PIDXGIAdapter4" />.</summary>
    public static implicit operator PIDXGIAdapter4(IDXGIAdapter4* a) => *(PIDXGIAdapter4*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Only field; the IDXGIAdapter4* operator reinterprets the argument's address as this whole
    /// struct, so it must remain exactly one pointer.
    /// </summary>
    private readonly IDXGIAdapter4* p;
}
