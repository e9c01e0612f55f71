using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDXGIDevice3 pointer. It supplies direct views for IDXGIDevice2, IDXGIDevice1,
/// IDXGIDevice, IDXGIObject and IUnknown, plus void*. Every view is the same address, because each
/// derived vtable starts with its base's entries. The wrapper takes no reference, so the device
/// must be kept alive by its owner.
/// </summary>
public readonly unsafe ref struct PIDXGIDevice3
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDXGIDevice3"/> to a <see cref="IDXGIDevice3*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDevice3"/> to convert.</param>
    public static implicit operator IDXGIDevice3*(PIDXGIDevice3 a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIDevice3"/> to a <see cref="IDXGIDevice2*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDevice3"/> to convert.</param>
    public static implicit operator IDXGIDevice2*(PIDXGIDevice3 a) => (IDXGIDevice2*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIDevice3"/> to a <see cref="IDXGIDevice1*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDevice3"/> to convert.</param>
    public static implicit operator IDXGIDevice1*(PIDXGIDevice3 a) => (IDXGIDevice1*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIDevice3"/> to a <see cref="IDXGIDevice*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDevice3"/> to convert.</param>
    public static implicit operator IDXGIDevice*(PIDXGIDevice3 a) => (IDXGIDevice*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIDevice3"/> to a <see cref="IDXGIObject*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDevice3"/> to convert.</param>
    public static implicit operator IDXGIObject*(PIDXGIDevice3 a) => (IDXGIObject*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIDevice3"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDevice3"/> to convert.</param>
    public static implicit operator IUnknown*(PIDXGIDevice3 a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIDevice3"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDevice3"/> to convert.</param>
    public static implicit operator void*(PIDXGIDevice3 a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDXGIDevice3*" /> value to a <see cref="PIDXGIDevice3" />.</summary>
    public static implicit operator PIDXGIDevice3(IDXGIDevice3* a) => *(PIDXGIDevice3*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Only field; the IDXGIDevice3* conversion reinterprets the parameter's address as this struct
    /// and so requires it to be exactly one pointer wide.
    /// </summary>
    private readonly IDXGIDevice3* p;
}
