/*
 * Wraps an ID2D1CommandSink5 pointer and exposes implicit conversions to each lower-numbered
 * command sink interface down to ID2D1CommandSink, then IUnknown and void. Each conversion returns
 * the same address, so no reference count changes and the wrapper never releases the object.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1CommandSink5
{
    private readonly unsafe ID2D1CommandSink5* p;

    /// <summary>
    /// Reads the pointer's storage as the struct; this needs p to remain the only field.
    /// </summary>
    public static unsafe implicit operator PID2D1CommandSink5(ID2D1CommandSink5* from) => *(PID2D1CommandSink5*)&from;

    public static unsafe implicit operator ID2D1CommandSink5*(PID2D1CommandSink5 value) => value.p;

    public static unsafe implicit operator ID2D1CommandSink4*(PID2D1CommandSink5 value) => (ID2D1CommandSink4*)value.p;

    public static unsafe implicit operator ID2D1CommandSink3*(PID2D1CommandSink5 value) => (ID2D1CommandSink3*)value.p;

    public static unsafe implicit operator ID2D1CommandSink2*(PID2D1CommandSink5 value) => (ID2D1CommandSink2*)value.p;

    public static unsafe implicit operator ID2D1CommandSink1*(PID2D1CommandSink5 value) => (ID2D1CommandSink1*)value.p;

    public static unsafe implicit operator ID2D1CommandSink*(PID2D1CommandSink5 value) => (ID2D1CommandSink*)value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1CommandSink5 value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1CommandSink5 value) => value.p;
}
