/*
 * Adds removal and assignment of schema/id/value entries to a metadata reader, addressed by key or
 * by index, reporting failure through InteropErrorInfo.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging;

[NativeInterfaceID("f7836e16-3be0-470b-86bb-160d0aecd7de")]
public interface IMetadataWriter
    : IMetadataReader
{
    InteropErrorInfo TryRemoveValue(object schema, object id);
    InteropErrorInfo TryRemoveValueByIndex(int index);
    InteropErrorInfo TrySetValue(object schema, object id, object value);
    InteropErrorInfo TrySetValueByIndex(int index, object schema, object id, object value);
}
