using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDXGIDevice pointer. IDXGIObject and IUnknown are the same address under COM single
/// inheritance. The wrapper does no AddRef or Release.
/// </summary>
public readonly unsafe ref struct PIDXGIDevice
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDXGIDevice"/> to a <see cref="IDXGIDevice*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDevice"/> to convert.</param>
    public static implicit operator IDXGIDevice*(PIDXGIDevice a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIDevice"/> to a <see cref="IDXGIObject*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDevice"/> to convert.</param>
    public static implicit operator IDXGIObject*(PIDXGIDevice a) => (IDXGIObject*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIDevice"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDevice"/> to convert.</param>
    public static implicit operator IUnknown*(PIDXGIDevice a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIDevice"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDevice"/> to convert.</param>
    public static implicit operator void*(PIDXGIDevice a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDXGIDevice*" /> value to a <see cref="PIDXGIDevice" />.</summary>
    public static implicit operator PIDXGIDevice(IDXGIDevice* a) => *(PIDXGIDevice*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Only field. The IDXGIDevice* conversion reads the argument's storage as this struct, so its
    /// size must stay one pointer.
    /// </summary>
    private readonly IDXGIDevice* p;
}
