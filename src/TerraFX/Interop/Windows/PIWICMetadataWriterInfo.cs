/*
 * Holds an IWICMetadataWriterInfo pointer and converts it implicitly to IWICMetadataHandlerInfo,
 * IWICComponentInfo, IUnknown and void pointers by plain casts that leave the reference count
 * alone.
 */
namespace TerraFX.Interop.Windows;

public readonly ref struct PIWICMetadataWriterInfo
{
    private readonly unsafe IWICMetadataWriterInfo* p;

    /// <summary>
    /// Reinterprets the argument's storage as the struct, valid only while p is the sole field.
    /// </summary>
    public static unsafe implicit operator PIWICMetadataWriterInfo(IWICMetadataWriterInfo* from) => *(PIWICMetadataWriterInfo*)&from;

    public static unsafe implicit operator IWICMetadataWriterInfo*(PIWICMetadataWriterInfo value) => value.p;

    public static unsafe implicit operator IWICMetadataHandlerInfo*(PIWICMetadataWriterInfo value) => (IWICMetadataHandlerInfo*)value.p;

    public static unsafe implicit operator IWICComponentInfo*(PIWICMetadataWriterInfo value) => (IWICComponentInfo*)value.p;

    public static unsafe implicit operator IUnknown*(PIWICMetadataWriterInfo value) => (IUnknown*)value.p;

    public static unsafe implicit operator void*(PIWICMetadataWriterInfo value) => value.p;
}
