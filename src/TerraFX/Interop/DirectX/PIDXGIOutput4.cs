/*
 * Holds an IDXGIOutput4 pointer and hands back the same address typed as IDXGIOutput4, any earlier
 * output type, IDXGIObject, IUnknown or void. Because it is a ref struct, the wrapper cannot
 * outlive the stack frame that holds it. No reference counting happens in any of its operators.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGIOutput4
{
    /// <summary>
    /// Being the only field keeps the struct exactly one pointer wide.
    /// </summary>
    private readonly IDXGIOutput4* p;

    /// <summary>
    /// Treats the pointer's own storage as a wrapper; null input yields a null wrapper.
    /// </summary>
    public static implicit operator PIDXGIOutput4(IDXGIOutput4* p) => *(PIDXGIOutput4*)&p;

    public static implicit operator IDXGIOutput4*(PIDXGIOutput4 p) => p.p;

    public static implicit operator IDXGIOutput3*(PIDXGIOutput4 p) => (IDXGIOutput3*)p.p;

    public static implicit operator IDXGIOutput2*(PIDXGIOutput4 p) => (IDXGIOutput2*)p.p;

    public static implicit operator IDXGIOutput1*(PIDXGIOutput4 p) => (IDXGIOutput1*)p.p;

    public static implicit operator IDXGIOutput*(PIDXGIOutput4 p) => (IDXGIOutput*)p.p;

    public static implicit operator IDXGIObject*(PIDXGIOutput4 p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGIOutput4 p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGIOutput4 p) => p.p;
}
