/*
 * Native metadata reader holding Count entries, each a schema, id and value triple, read by key or
 * by index, with failure reported through InteropErrorInfo.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging;

[NativeInterfaceID("9204fe99-d8fc-4fd5-a001-9536b067a899")]
[PreferDerivedInterface(typeof(IMetadataWriter))]
public interface IMetadataReader
    : IObjectRef
{
    MetadataFormat MetadataFormat { get; }
    IMetadataHandlerInfo HandlerInfo { get; }
    int Count { get; }

    InteropErrorInfo TryGetValue(object schema, object id, out object? value);
    /// <summary>
    /// Indexes run from 0 to Count minus 1.
    /// </summary>
    InteropErrorInfo TryGetValueByIndex(
        int index,
        out object? schema,
        out object? id,
        out object? value);
}
