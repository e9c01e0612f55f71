/*
 * Wraps an ID2D1Ink pointer in a stack-only struct with implicit conversions in from the pointer,
 * and out to it and to ID2D1Resource, IUnknown and void pointers.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1Ink
{
    private readonly ID2D1Ink* p;

    public static implicit operator PID2D1Ink(ID2D1Ink* p) => *(PID2D1Ink*)&p;

    /// <summary>
    /// Returns the stored address unchanged, including a null one.
    /// </summary>
    public static implicit operator ID2D1Ink*(PID2D1Ink pUnknown) => pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1Ink pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1Ink pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1Ink pUnknown) => pUnknown.p;
}
