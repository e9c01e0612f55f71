using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDXGIAdapter3 pointer. Its five wider views, IDXGIAdapter2, IDXGIAdapter1,
/// IDXGIAdapter, IDXGIObject and IUnknown, all return the same address. Each interface in the chain
/// begins with its parent's vtable. No reference is taken, and null converts to null for every
/// view.
/// </summary>
public readonly unsafe ref struct PIDXGIAdapter3
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter3"/> to a <see cref="IDXGIAdapter3*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter3"/> to convert.</param>
    public static implicit operator IDXGIAdapter3*(PIDXGIAdapter3 a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter3"/> to a <see cref="IDXGIAdapter2*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter3"/> to convert.</param>
    public static implicit operator IDXGIAdapter2*(PIDXGIAdapter3 a) => (IDXGIAdapter2*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter3"/> to a <see cref="IDXGIAdapter1*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter3"/> to convert.</param>
    public static implicit operator IDXGIAdapter1*(PIDXGIAdapter3 a) => (IDXGIAdapter1*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter3"/> to a <see cref="IDXGIAdapter*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter3"/> to convert.</param>
    public static implicit operator IDXGIAdapter*(PIDXGIAdapter3 a) => (IDXGIAdapter*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter3"/> to a <see cref="IDXGIObject*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter3"/> to convert.</param>
    public static implicit operator IDXGIObject*(PIDXGIAdapter3 a) => (IDXGIObject*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter3"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter3"/> to convert.</param>
    public static implicit operator IUnknown*(PIDXGIAdapter3 a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter3"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter3"/> to convert.</param>
    public static implicit operator void*(PIDXGIAdapter3 a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDXGIAdapter3*" /> value to a <see cref="PIDXGIAdapter3" />.</summary>
    public static implicit operator PIDXGIAdapter3(IDXGIAdapter3* a) => *(PIDXGIAdapter3*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Sole field. If another field were added, the reinterpreting conversion from IDXGIAdapter3*
    /// would read memory beyond the pointer-sized argument.
    /// </summary>
    private readonly IDXGIAdapter3* p;
}
