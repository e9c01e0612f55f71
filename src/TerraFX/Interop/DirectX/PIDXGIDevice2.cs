using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDXGIDevice2 pointer. IDXGIDevice1, IDXGIDevice, IDXGIObject and IUnknown are all casts
/// of one address along a single inheritance chain. No reference counting is done, and as a ref
/// struct it stays on the stack.
/// </summary>
public readonly unsafe ref struct PIDXGIDevice2
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDXGIDevice2"/> to a <see cref="IDXGIDevice2*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDevice2"/> to convert.</param>
    public static implicit operator IDXGIDevice2*(PIDXGIDevice2 a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIDevice2"/> to a <see cref="IDXGIDevice1*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDevice2"/> to convert.</param>
    public static implicit operator IDXGIDevice1*(PIDXGIDevice2 a) => (IDXGIDevice1*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIDevice2"/> to a <see cref="IDXGIDevice*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDevice2"/> to convert.</param>
    public static implicit operator IDXGIDevice*(PIDXGIDevice2 a) => (IDXGIDevice*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIDevice2"/> to a <see cref="IDXGIObject*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDevice2"/> to convert.</param>
    public static implicit operator IDXGIObject*(PIDXGIDevice2 a) => (IDXGIObject*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIDevice2"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDevice2"/> to convert.</param>
    public static implicit operator IUnknown*(PIDXGIDevice2 a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIDevice2"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDevice2"/> to convert.</param>
    public static implicit operator void*(PIDXGIDevice2 a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDXGIDevice2*" /> value to a <see cref="PIDXGIDevice2" />.</summary>
    public static implicit operator PIDXGIDevice2(IDXGIDevice2* a) => *(PIDXGIDevice2*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Sole field. The IDXGIDevice2* operator copies the argument's bits straight into this struct,
    /// so any added field would read past it.
    /// </summary>
    private readonly IDXGIDevice2* p;
}
