namespace TerraFX.Interop.Windows;

/// <summary>
/// Wraps one raw IUIAnimationStoryboard pointer, widening to IUnknown and void*. Reference
/// counting stays with the caller.
/// </summary>
public readonly unsafe ref struct PIUIAnimationStoryboard
{
    private readonly IUIAnimationStoryboard* p;

    /// <summary>
    /// Bit copy of the pointer into the wrapper. Adding another field would break this
    /// reinterpretation.
    /// </summary>
    public static implicit operator PIUIAnimationStoryboard(IUIAnimationStoryboard* p) => *(PIUIAnimationStoryboard*)&p;

    public static implicit operator IUIAnimationStoryboard*(PIUIAnimationStoryboard p) => p.p;

    public static implicit operator IUnknown*(PIUIAnimationStoryboard p) => (IUnknown*)p.p;

    public static implicit operator void*(PIUIAnimationStoryboard p) => p.p;
}
