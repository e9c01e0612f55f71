namespace TerraFX.Interop.Windows;

/// <summary>
/// Wraps one raw IWICBitmapLock pointer, widening to IUnknown and void*. Reference counting stays
/// with the caller.
/// </summary>
public readonly unsafe ref struct PIWICBitmapLock
{
    private readonly IWICBitmapLock* p;

    /// <summary>
    /// Bit copy of the pointer into the wrapper. Adding another field would break this
    /// reinterpretation.
    /// </summary>
    public static implicit operator PIWICBitmapLock(IWICBitmapLock* p) => *(PIWICBitmapLock*)&p;

    public static implicit operator IWICBitmapLock*(PIWICBitmapLock p) => p.p;

    public static implicit operator IUnknown*(PIWICBitmapLock p) => (IUnknown*)p.p;

    public static implicit operator void*(PIWICBitmapLock p) => p.p;
}
