/*
 * Lets an ID2D1ImageBrush pointer flow implicitly into parameters typed as the brush, ID2D1Brush,
 * ID2D1Resource, IUnknown or void pointer, through a wrapper that holds only that pointer.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1ImageBrush
{
    private readonly ID2D1ImageBrush* p;

    /// <summary>
    /// Sound only because the struct's single field matches the pointer in size and layout.
    /// </summary>
    public static implicit operator PID2D1ImageBrush(ID2D1ImageBrush* p) => *(PID2D1ImageBrush*)&p;

    public static implicit operator ID2D1ImageBrush*(PID2D1ImageBrush pUnknown) => pUnknown.p;

    public static implicit operator ID2D1Brush*(PID2D1ImageBrush pUnknown) => (ID2D1Brush*)pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1ImageBrush pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1ImageBrush pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1ImageBrush pUnknown) => pUnknown.p;
}
