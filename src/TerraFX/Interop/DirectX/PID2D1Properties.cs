/*
 * Gives ID2D1Properties pointers a wrapper that converts implicitly both ways, and otherwise
 * converts only to IUnknown and void pointers.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1Properties
{
    private readonly ID2D1Properties* p;
    public static implicit operator PID2D1Properties(ID2D1Properties* p) => *(PID2D1Properties*)&p;
    /// <summary>
    /// Hands back the stored address as it is, with no change of ownership.
    /// </summary>
    public static implicit operator ID2D1Properties*(PID2D1Properties pUnknown) => pUnknown.p;
    public static implicit operator IUnknown*(PID2D1Properties pUnknown) => (IUnknown*)pUnknown.p;
    public static implicit operator void*(PID2D1Properties pUnknown) => pUnknown.p;
}
