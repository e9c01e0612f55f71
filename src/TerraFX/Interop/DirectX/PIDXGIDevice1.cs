using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDXGIDevice1 pointer. It converts to IDXGIDevice, IDXGIObject, IUnknown and void*
/// without changing the address, because each interface begins with its parent's vtable. It is
/// non-owning, and null stays null.
/// </summary>
public readonly unsafe ref struct PIDXGIDevice1
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDXGIDevice1"/> to a <see cref="IDXGIDevice1*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDevice1"/> to convert.</param>
    public static implicit operator IDXGIDevice1*(PIDXGIDevice1 a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIDevice1"/> to a <see cref="IDXGIDevice*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDevice1"/> to convert.</param>
    public static implicit operator IDXGIDevice*(PIDXGIDevice1 a) => (IDXGIDevice*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIDevice1"/> to a <see cref="IDXGIObject*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDevice1"/> to convert.</param>
    public static implicit operator IDXGIObject*(PIDXGIDevice1 a) => (IDXGIObject*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIDevice1"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDevice1"/> to convert.</param>
    public static implicit operator IUnknown*(PIDXGIDevice1 a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIDevice1"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDevice1"/> to convert.</param>
    public static implicit operator void*(PIDXGIDevice1 a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDXGIDevice1*" /> value to a <see cref="PIDXGIDevice1" />.</summary>
    public static implicit operator PIDXGIDevice1(IDXGIDevice1* a) => *(PIDXGIDevice1*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Single field; the reinterpreting conversion from IDXGIDevice1* is valid only while this is
    /// the struct's entire layout.
    /// </summary>
    private readonly IDXGIDevice1* p;
}
