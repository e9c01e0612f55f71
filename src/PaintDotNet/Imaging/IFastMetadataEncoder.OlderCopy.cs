/*
 * Native metadata encoder: edits go through the Metadata query writer, then Commit applies them.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging;

[NativeInterfaceID("b84e2c09-78c9-4ac4-8bd3-524ae1663a2f")]
public interface IFastMetadataEncoder
    : IObjectRef
{
    IMetadataQueryWriter Metadata { get; }

    void Commit();
}
