using TerraFX.Interop.Windows;

namespace TerraFX.Interop.WinRT;

/// <summary>
/// Wraps one raw ICompositorInterop pointer, widening to IUnknown and void*. Reference counting
/// stays with the caller.
/// </summary>
public readonly unsafe ref struct PICompositorInterop
{
    private readonly ICompositorInterop* p;

    /// <summary>
    /// Bit copy of the pointer into the wrapper. Adding another field would break this
    /// reinterpretation.
    /// </summary>
    public static implicit operator PICompositorInterop(ICompositorInterop* p) => *(PICompositorInterop*)&p;

    public static implicit operator ICompositorInterop*(PICompositorInterop p) => p.p;

    public static implicit operator IUnknown*(PICompositorInterop p) => (IUnknown*)p.p;

    public static implicit operator void*(PICompositorInterop p) => p.p;
}
