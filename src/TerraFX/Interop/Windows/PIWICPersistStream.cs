/*
 * Lets an IWICPersistStream pointer pass implicitly as IPersistStream, IPersist, IUnknown or void;
 * each conversion is a bare cast of the stored address.
 */
namespace TerraFX.Interop.Windows;

public readonly ref struct PIWICPersistStream
{
    private readonly unsafe IWICPersistStream* p;

    /// <summary>
    /// Reinterprets the parameter as the struct; a null pointer round-trips as null.
    /// </summary>
    public static unsafe implicit operator PIWICPersistStream(IWICPersistStream* from) => *(PIWICPersistStream*)&from;

    public static unsafe implicit operator IWICPersistStream*(PIWICPersistStream value) => value.p;

    public static unsafe implicit operator IPersistStream*(PIWICPersistStream value) => (IPersistStream*)value.p;

    public static unsafe implicit operator IPersist*(PIWICPersistStream value) => (IPersist*)value.p;

    public static unsafe implicit operator IUnknown*(PIWICPersistStream value) => (IUnknown*)value.p;

    public static unsafe implicit operator void*(PIWICPersistStream value) => value.p;
}
