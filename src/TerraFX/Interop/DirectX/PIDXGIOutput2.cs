/*
 * Wraps an IDXGIOutput2 pointer so it can be supplied wherever IDXGIOutput1, IDXGIOutput,
 * IDXGIObject, IUnknown or void pointers are expected. No methods are called on the object and no
 * reference is added or released.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGIOutput2
{
    /// <summary>
    /// As the sole readonly field, this fixes the wrapper's value once it is created.
    /// </summary>
    private readonly IDXGIOutput2* p;

    /// <summary>
    /// Copies the pointer bits directly into the one-field struct.
    /// </summary>
    public static implicit operator PIDXGIOutput2(IDXGIOutput2* p) => *(PIDXGIOutput2*)&p;

    public static implicit operator IDXGIOutput2*(PIDXGIOutput2 p) => p.p;

    public static implicit operator IDXGIOutput1*(PIDXGIOutput2 p) => (IDXGIOutput1*)p.p;

    public static implicit operator IDXGIOutput*(PIDXGIOutput2 p) => (IDXGIOutput*)p.p;

    public static implicit operator IDXGIObject*(PIDXGIOutput2 p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGIOutput2 p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGIOutput2 p) => p.p;
}
