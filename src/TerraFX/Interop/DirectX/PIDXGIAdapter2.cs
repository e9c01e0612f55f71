using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDXGIAdapter2 pointer. It converts without casts to IDXGIAdapter1, IDXGIAdapter,
/// IDXGIObject, IUnknown or void*. All of these share one address under COM single-inheritance
/// vtable layout. The wrapper is non-owning, and it is a ref struct, so it cannot be stored on the
/// heap.
/// </summary>
public readonly unsafe ref struct PIDXGIAdapter2
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter2"/> to a <see cref="IDXGIAdapter2*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter2"/> to convert.</param>
    public static implicit operator IDXGIAdapter2*(PIDXGIAdapter2 a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter2"/> to a <see cref="IDXGIAdapter1*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter2"/> to convert.</param>
    public static implicit operator IDXGIAdapter1*(PIDXGIAdapter2 a) => (IDXGIAdapter1*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter2"/> to a <see cref="IDXGIAdapter*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter2"/> to convert.</param>
    public static implicit operator IDXGIAdapter*(PIDXGIAdapter2 a) => (IDXGIAdapter*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter2"/> to a <see cref="IDXGIObject*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter2"/> to convert.</param>
    public static implicit operator IDXGIObject*(PIDXGIAdapter2 a) => (IDXGIObject*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter2"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter2"/> to convert.</param>
    public static implicit operator IUnknown*(PIDXGIAdapter2 a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter2"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter2"/> to convert.</param>
    public static implicit operator void*(PIDXGIAdapter2 a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDXGIAdapter2*" /> value to a <see cref="PIDXGIAdapter2" />.</summary>
    public static implicit operator PIDXGIAdapter2(IDXGIAdapter2* a) => *(PIDXGIAdapter2*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Single field. The IDXGIAdapter2* operator copies the argument's bits into this struct, which
    /// works only while the two are the same size.
    /// </summary>
    private readonly IDXGIAdapter2* p;
}
