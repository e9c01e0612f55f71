/*
 * Holds an IDXGIOutput1 pointer and converts implicitly back to it, or to IDXGIOutput,
 * IDXGIObject, IUnknown and void pointers. The casts change only the static type, never the
 * address. Being a ref struct, the wrapper cannot be boxed or kept on the heap.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGIOutput1
{
    private readonly IDXGIOutput1* p;

    /// <summary>
    /// Reinterprets the parameter's address as the wrapper; a null pointer stays null.
    /// </summary>
    public static implicit operator PIDXGIOutput1(IDXGIOutput1* p) => *(PIDXGIOutput1*)&p;

    public static implicit operator IDXGIOutput1*(PIDXGIOutput1 p) => p.p;

    public static implicit operator IDXGIOutput*(PIDXGIOutput1 p) => (IDXGIOutput*)p.p;

    public static implicit operator IDXGIObject*(PIDXGIOutput1 p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGIOutput1 p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGIOutput1 p) => p.p;
}
