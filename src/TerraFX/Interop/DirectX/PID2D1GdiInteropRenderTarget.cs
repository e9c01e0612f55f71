/*
 * Wraps an ID2D1GdiInteropRenderTarget pointer with implicit conversions to IUnknown and void
 * pointers; the address is passed through unchanged and nothing is AddRef'd.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1GdiInteropRenderTarget
{
    private readonly unsafe ID2D1GdiInteropRenderTarget* p;

    /// <summary>
    /// Reinterprets the argument's bytes as the one-field struct.
    /// </summary>
    public static unsafe implicit operator PID2D1GdiInteropRenderTarget(ID2D1GdiInteropRenderTarget* from) => *(PID2D1GdiInteropRenderTarget*)&from;

    public static unsafe implicit operator ID2D1GdiInteropRenderTarget*(PID2D1GdiInteropRenderTarget value) => value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1GdiInteropRenderTarget value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1GdiInteropRenderTarget value) => value.p;
}
