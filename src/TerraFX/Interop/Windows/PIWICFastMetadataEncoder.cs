namespace TerraFX.Interop.Windows;

/// <summary>
/// Wraps one raw IWICFastMetadataEncoder pointer, widening to IUnknown and void*. Reference
/// counting stays with the caller.
/// </summary>
public readonly unsafe ref struct PIWICFastMetadataEncoder
{
    private readonly IWICFastMetadataEncoder* p;

    /// <summary>
    /// Bit copy of the pointer into the wrapper. Adding another field would break this
    /// reinterpretation.
    /// </summary>
    public static implicit operator PIWICFastMetadataEncoder(IWICFastMetadataEncoder* p) => *(PIWICFastMetadataEncoder*)&p;

    public static implicit operator IWICFastMetadataEncoder*(PIWICFastMetadataEncoder p) => p.p;

    public static implicit operator IUnknown*(PIWICFastMetadataEncoder p) => (IUnknown*)p.p;

    public static implicit operator void*(PIWICFastMetadataEncoder p) => p.p;
}
