using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDXGIDebug pointer, viewable as IUnknown or void* at the same address. It takes no
/// reference.
/// </summary>
public readonly unsafe ref struct PIDXGIDebug
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDXGIDebug"/> to a <see cref="IDXGIDebug*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDebug"/> to convert.</param>
    public static implicit operator IDXGIDebug*(PIDXGIDebug a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIDebug"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDebug"/> to convert.</param>
    public static implicit operator IUnknown*(PIDXGIDebug a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIDebug"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIDebug"/> to convert.</param>
    public static implicit operator void*(PIDXGIDebug a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDXGIDebug*" /> value to a <see cref="PIDXGIDebug" />.</summary>
    public static implicit operator PIDXGIDebug(IDXGIDebug* a) => *(PIDXGIDebug*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Single field, matching pointer size for the reinterpreting conversion from IDXGIDebug*.
    /// </summary>
    private readonly IDXGIDebug* p;
}
