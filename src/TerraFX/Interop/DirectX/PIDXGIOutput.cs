/*
 * Stack-only wrapper around an IDXGIOutput pointer that can be passed as IDXGIObject, IUnknown or
 * void pointers. Each conversion keeps the same address and adds no reference.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGIOutput
{
    private readonly IDXGIOutput* p;

    /// <summary>
    /// Works because the only field matches the incoming pointer's type and size.
    /// </summary>
    public static implicit operator PIDXGIOutput(IDXGIOutput* p) => *(PIDXGIOutput*)&p;

    public static implicit operator IDXGIOutput*(PIDXGIOutput p) => p.p;

    public static implicit operator IDXGIObject*(PIDXGIOutput p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGIOutput p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGIOutput p) => p.p;
}
