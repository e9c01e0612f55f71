/*
 * Wraps an ID2D1TessellationSink pointer in a stack-only value that converts implicitly to and
 * from that pointer, and also to IUnknown* or void*, without changing any reference count.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1TessellationSink
{
    private readonly unsafe ID2D1TessellationSink* p;

    public static unsafe implicit operator PID2D1TessellationSink(ID2D1TessellationSink* p) => *(PID2D1TessellationSink*)&p;

    public static unsafe implicit operator ID2D1TessellationSink*(PID2D1TessellationSink p) => p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1TessellationSink p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID2D1TessellationSink p) => p.p;
}
