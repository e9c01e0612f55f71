/*
 * Lets an ID2D1GdiMetafileSink1 pointer pass implicitly as ID2D1GdiMetafileSink, IUnknown or void
 * without QueryInterface or reference counting.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1GdiMetafileSink1
{
    private readonly unsafe ID2D1GdiMetafileSink1* p;

    /// <summary>
    /// Reinterprets the parameter as the struct; null yields a wrapper that converts back to null.
    /// </summary>
    public static unsafe implicit operator PID2D1GdiMetafileSink1(ID2D1GdiMetafileSink1* from) => *(PID2D1GdiMetafileSink1*)&from;

    public static unsafe implicit operator ID2D1GdiMetafileSink1*(PID2D1GdiMetafileSink1 value) => value.p;

    public static unsafe implicit operator ID2D1GdiMetafileSink*(PID2D1GdiMetafileSink1 value) => (ID2D1GdiMetafileSink*)value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1GdiMetafileSink1 value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1GdiMetafileSink1 value) => value.p;
}
