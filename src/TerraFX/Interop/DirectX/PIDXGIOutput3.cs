/*
 * Stack-only wrapper for an IDXGIOutput3 pointer with implicit conversions down through each
 * earlier output type to IDXGIObject, IUnknown and void. For example, an IDXGIOutput3* at address
 * A converts to an IDXGIOutput1* at the same A.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGIOutput3
{
    /// <summary>
    /// The incoming conversion relies on this being the struct's only field.
    /// </summary>
    private readonly IDXGIOutput3* p;

    /// <summary>
    /// Reinterprets the parameter's storage as the wrapper, with no null check.
    /// </summary>
    public static implicit operator PIDXGIOutput3(IDXGIOutput3* p) => *(PIDXGIOutput3*)&p;

    public static implicit operator IDXGIOutput3*(PIDXGIOutput3 p) => p.p;

    public static implicit operator IDXGIOutput2*(PIDXGIOutput3 p) => (IDXGIOutput2*)p.p;

    public static implicit operator IDXGIOutput1*(PIDXGIOutput3 p) => (IDXGIOutput1*)p.p;

    public static implicit operator IDXGIOutput*(PIDXGIOutput3 p) => (IDXGIOutput*)p.p;

    public static implicit operator IDXGIObject*(PIDXGIOutput3 p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGIOutput3 p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGIOutput3 p) => p.p;
}
