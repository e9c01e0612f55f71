/*
 * Adds removal and assignment by name to the query reader's path-based lookup.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging;

[NativeInterfaceID("a721791a-0def-4d06-bd91-2118bf1db10b")]
public interface IMetadataQueryWriter
    : IMetadataQueryReader
{
    InteropErrorInfo TryRemoveMetadataByName(string name);
    InteropErrorInfo TrySetMetadataByName(string name, object value);
}
