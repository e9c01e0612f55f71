/*
 * Wraps an ID2D1Multithread pointer with implicit conversions both ways, and its only other
 * conversions are to IUnknown and void pointers.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1Multithread
{
    private readonly ID2D1Multithread* p;
    /// <summary>
    /// A null pointer comes through as a wrapper holding null.
    /// </summary>
    public static implicit operator PID2D1Multithread(ID2D1Multithread* p) => *(PID2D1Multithread*)&p;
    public static implicit operator ID2D1Multithread*(PID2D1Multithread pUnknown) => pUnknown.p;
    public static implicit operator IUnknown*(PID2D1Multithread pUnknown) => (IUnknown*)pUnknown.p;
    public static implicit operator void*(PID2D1Multithread pUnknown) => pUnknown.p;
}
