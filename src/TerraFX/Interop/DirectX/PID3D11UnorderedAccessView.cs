using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps one ID3D11UnorderedAccessView pointer. Every conversion reuses that same address, because
/// a COM interface that derives from another begins with the base's vtable layout. So ID3D11View,
/// ID3D11DeviceChild and IUnknown can all be read from the same pointer. No reference count is
/// taken or released here.
/// </summary>
public readonly unsafe ref struct PID3D11UnorderedAccessView
{
    #region Conversion operators

    /// <summary>
    /// Converts a <see cref="PID3D11UnorderedAccessView"/> to a <see cref="ID3D11UnorderedAccessView*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PID3D11UnorderedAccessView"/> to convert.</param>
    public static implicit operator ID3D11UnorderedAccessView*(PID3D11UnorderedAccessView a) => a.p;

    /// <summary>
    /// Converts a <see cref="PID3D11UnorderedAccessView"/> to a <see cref="ID3D11View*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PID3D11UnorderedAccessView"/> to convert.</param>
    public static implicit operator ID3D11View*(PID3D11UnorderedAccessView a) => (ID3D11View*)a.p;

    /// <summary>
    /// Converts a <see cref="PID3D11UnorderedAccessView"/> to a <see cref="ID3D11DeviceChild*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PID3D11UnorderedAccessView"/> to convert.</param>
    public static implicit operator ID3D11DeviceChild*(PID3D11UnorderedAccessView a) => (ID3D11DeviceChild*)a.p;

    /// <summary>
    /// Converts a <see cref="PID3D11UnorderedAccessView"/> to a <see cref="Windows.IUnknown*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PID3D11UnorderedAccessView"/> to convert.</param>
    public static implicit operator IUnknown*(PID3D11UnorderedAccessView a) => (IUnknown*)a.p;

    /// <summary>
    /// Converts a <see cref="PID3D11UnorderedAccessView"/> to a <see cref="void*"/>.
    /// </summary>
    /// <param name="a">The <see cref="PID3D11UnorderedAccessView"/> to convert.</param>
    public static implicit operator void*(PID3D11UnorderedAccessView a) => a.p;

    #endregion Conversion operators

    #region Pointer operators

    /// <summary>Implicitly converts a <see cref="ID3D11UnorderedAccessView*" /> value to a <see cref="PID3D11UnorderedAccessView" />.</summary>
    public static implicit operator PID3D11UnorderedAccessView(ID3D11UnorderedAccessView* a) => *(PID3D11UnorderedAccessView*)&a;

    #endregion Pointer operators

    /// <summary>
    /// This must stay the only field. The pointer-to-wrapper operator reinterprets the argument's
    /// address as this struct, which is only valid while both are exactly one pointer in size.
    /// </summary>
    private readonly ID3D11UnorderedAccessView* p;
}
