/*
 * Gives ID2D1ResourceTexture pointers a wrapper with implicit conversions in and out, plus
 * conversions to IUnknown and void pointers; there is no ID2D1Resource conversion.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1ResourceTexture
{
    private readonly ID2D1ResourceTexture* p;

    /// <summary>
    /// Copies the pointer value in by dereferencing the parameter's address as the struct type.
    /// </summary>
    public static implicit operator PID2D1ResourceTexture(ID2D1ResourceTexture* p) => *(PID2D1ResourceTexture*)&p;

    public static implicit operator ID2D1ResourceTexture*(PID2D1ResourceTexture pUnknown) => pUnknown.p;

    public static implicit operator IUnknown*(PID2D1ResourceTexture pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1ResourceTexture pUnknown) => pUnknown.p;
}
