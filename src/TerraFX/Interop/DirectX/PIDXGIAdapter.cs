using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps an IDXGIAdapter pointer. IDXGIObject and IUnknown are views of the same address, since the
/// adapter's vtable starts with theirs. The wrapper does not own a reference.
/// </summary>
public readonly unsafe ref struct PIDXGIAdapter
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter"/> to a <see cref="IDXGIAdapter*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter"/> to convert.</param>
    public static implicit operator IDXGIAdapter*(PIDXGIAdapter a) => a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter"/> to a <see cref="IDXGIObject*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter"/> to convert.</param>
    public static implicit operator IDXGIObject*(PIDXGIAdapter a) => (IDXGIObject*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter"/> to convert.</param>
    public static implicit operator IUnknown*(PIDXGIAdapter a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PIDXGIAdapter"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PIDXGIAdapter"/> to convert.</param>
    public static implicit operator void*(PIDXGIAdapter a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="IDXGIAdapter*" /> value to a <see cref="PIDXGIAdapter" />.</summary>
    public static implicit operator PIDXGIAdapter(IDXGIAdapter* a) => *(PIDXGIAdapter*)&a;

    #endregion Pointer operators

    /// <summary>
    /// Sole field. The IDXGIAdapter* operator reads this struct from the argument's address, so the
    /// struct must be exactly pointer-sized.
    /// </summary>
    private readonly IDXGIAdapter* p;
}
