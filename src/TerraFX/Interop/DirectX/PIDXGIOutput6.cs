/*
 * Stack-only wrapper around an IDXGIOutput6 pointer with implicit conversions to it and to every
 * earlier output type, plus IDXGIObject, IUnknown and void. The conversions query no interface and
 * add no reference; they only change the pointer's static type. For example, an IDXGIOutput6* at
 * address A converts to IUnknown* at A.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGIOutput6
{
    /// <summary>
    /// This is the only stored state, which the incoming conversion relies on.
    /// </summary>
    private readonly IDXGIOutput6* p;

    /// <summary>
    /// Reinterprets the parameter's storage as the wrapper; a null pointer passes through without a
    /// check.
    /// </summary>
    public static implicit operator PIDXGIOutput6(IDXGIOutput6* p) => *(PIDXGIOutput6*)&p;

    public static implicit operator IDXGIOutput6*(PIDXGIOutput6 p) => p.p;

    public static implicit operator IDXGIOutput5*(PIDXGIOutput6 p) => (IDXGIOutput5*)p.p;

    public static implicit operator IDXGIOutput4*(PIDXGIOutput6 p) => (IDXGIOutput4*)p.p;

    public static implicit operator IDXGIOutput3*(PIDXGIOutput6 p) => (IDXGIOutput3*)p.p;

    public static implicit operator IDXGIOutput2*(PIDXGIOutput6 p) => (IDXGIOutput2*)p.p;

    public static implicit operator IDXGIOutput1*(PIDXGIOutput6 p) => (IDXGIOutput1*)p.p;

    public static implicit operator IDXGIOutput*(PIDXGIOutput6 p) => (IDXGIOutput*)p.p;

    public static implicit operator IDXGIObject*(PIDXGIOutput6 p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGIOutput6 p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGIOutput6 p) => p.p;
}
