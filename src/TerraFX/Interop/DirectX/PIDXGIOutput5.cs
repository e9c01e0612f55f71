/*
 * Wraps an IDXGIOutput5 pointer so a single value can be passed to parameters typed as
 * IDXGIOutput5, IDXGIOutput4 down to IDXGIOutput, IDXGIObject, IUnknown or void pointers. Each
 * operator is a plain cast that keeps the address and calls nothing on the object, so the caller
 * keeps ownership.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGIOutput5
{
    /// <summary>
    /// Readonly sole field; the pointer cannot change after the wrapper is created.
    /// </summary>
    private readonly IDXGIOutput5* p;

    /// <summary>
    /// Depends on the struct layout being exactly this pointer in order to reinterpret the
    /// parameter's address.
    /// </summary>
    public static implicit operator PIDXGIOutput5(IDXGIOutput5* p) => *(PIDXGIOutput5*)&p;

    public static implicit operator IDXGIOutput5*(PIDXGIOutput5 p) => p.p;

    public static implicit operator IDXGIOutput4*(PIDXGIOutput5 p) => (IDXGIOutput4*)p.p;

    public static implicit operator IDXGIOutput3*(PIDXGIOutput5 p) => (IDXGIOutput3*)p.p;

    public static implicit operator IDXGIOutput2*(PIDXGIOutput5 p) => (IDXGIOutput2*)p.p;

    public static implicit operator IDXGIOutput1*(PIDXGIOutput5 p) => (IDXGIOutput1*)p.p;

    public static implicit operator IDXGIOutput*(PIDXGIOutput5 p) => (IDXGIOutput*)p.p;

    public static implicit operator IDXGIObject*(PIDXGIOutput5 p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGIOutput5 p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGIOutput5 p) => p.p;
}
