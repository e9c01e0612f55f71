/*
 * Adds vendor and persistence options to stream load and save for metadata objects.
 */
using System.IO;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using IPersistStream = PaintDotNet.Interop.IPersistStream;

namespace PaintDotNet.Imaging;

[NativeInterface<IWICPersistStream>]
[CustomImplementationAllowed]
internal unsafe interface IMetadataPersistStream
    : IPersistStream
{
    void LoadEx(Stream stream, in VendorID? preferredVendor, MetadataPersistOptions persistOptions);

    /// <summary>
    /// clearDirty chooses whether a successful save also resets the object's modified state.
    /// </summary>
    void SaveEx(
        Stream stream,
        MetadataPersistOptions persistOptions,
        bool clearDirty);
}
