/*
 * Gives ID2D1SpriteBatch pointers a wrapper that converts implicitly in both directions, and out
 * to ID2D1Resource, IUnknown and void pointers as the same address.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1SpriteBatch
{
    private readonly ID2D1SpriteBatch* p;

    /// <summary>
    /// Copies the address into the struct through a pointer reinterpretation, which relies on the
    /// single-field layout.
    /// </summary>
    public static implicit operator PID2D1SpriteBatch(ID2D1SpriteBatch* p) => *(PID2D1SpriteBatch*)&p;

    public static implicit operator ID2D1SpriteBatch*(PID2D1SpriteBatch pUnknown) => pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1SpriteBatch pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1SpriteBatch pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1SpriteBatch pUnknown) => pUnknown.p;
}
