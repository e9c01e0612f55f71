using System;
using System.IO;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

/// <summary>Defines the interface for supplying a metadata provider with direct access
/// to the metadata stream.</summary>
[NativeInterface<IWICStreamProvider>]
internal unsafe interface IMetadataStreamProvider
    : IObjectRef,
      IDisposable,
      IIsDisposed,
      IInternalImpl
{
    MetadataPersistOptions PersistOptions { get; }

    VendorID PreferredVendor { get; }

    /// <summary>
    /// Direct access to the stream that holds the metadata.
    /// </summary>
    Stream GetStream();

    /// <summary>
    /// Call this after the underlying data changes, so that GetStream reflects current content.
    /// </summary>
    void RefreshStream();
}
