/*
 * Converts ID2D1RenderInfo pointers to and from a one-field wrapper, which otherwise converts only
 * to IUnknown and void pointers.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1RenderInfo
{
    private readonly ID2D1RenderInfo* p;
    /// <summary>
    /// Works by reinterpreting &amp;p, so a null pointer gives a wrapper holding null.
    /// </summary>
    public static implicit operator PID2D1RenderInfo(ID2D1RenderInfo* p) => *(PID2D1RenderInfo*)&p;
    public static implicit operator ID2D1RenderInfo*(PID2D1RenderInfo pUnknown) => pUnknown.p;
    public static implicit operator IUnknown*(PID2D1RenderInfo pUnknown) => (IUnknown*)pUnknown.p;
    public static implicit operator void*(PID2D1RenderInfo pUnknown) => pUnknown.p;
}
