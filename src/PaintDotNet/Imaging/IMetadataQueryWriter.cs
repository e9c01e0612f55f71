using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

/// <summary>
/// Defines the interface for an evaluating queries against a writer.
/// </summary>
[NativeInterface<IWICMetadataQueryWriter>]
[CustomImplementationAllowed]
public unsafe interface IMetadataQueryWriter
    : IMetadataQueryReader
{
    bool RemoveMetadataByName(string name);

    /// <summary>
    /// name is a query path, as used by TryGetMetadataByName. An existing value at that path is
    /// replaced.
    /// </summary>
    void SetMetadataByName(string name, object value);
}
