/*
 * Holds an ID2D1EllipseGeometry pointer and converts it implicitly to ID2D1Geometry,
 * ID2D1Resource, IUnknown and void pointers by plain casts; the wrapper never calls AddRef or
 * Release.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1EllipseGeometry
{
    private readonly unsafe ID2D1EllipseGeometry* p;

    /// <summary>
    /// Reads the parameter's storage as the struct; since there is no check, a null pointer
    /// round-trips as null.
    /// </summary>
    public static unsafe implicit operator PID2D1EllipseGeometry(ID2D1EllipseGeometry* from) => *(PID2D1EllipseGeometry*)&from;

    public static unsafe implicit operator ID2D1EllipseGeometry*(PID2D1EllipseGeometry value) => value.p;

    public static unsafe implicit operator ID2D1Geometry*(PID2D1EllipseGeometry value) => (ID2D1Geometry*)value.p;

    public static unsafe implicit operator ID2D1Resource*(PID2D1EllipseGeometry value) => (ID2D1Resource*)value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1EllipseGeometry value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1EllipseGeometry value) => value.p;
}
