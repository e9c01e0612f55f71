using System;
using System.Collections.Generic;
using System.Reflection.Metadata;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

/// <summary>
/// Defines the interface for an object that can query a container for
/// metadata.
/// </summary>
[NativeInterface<IWICMetadataQueryReader>]
[CustomImplementationAllowed]
[PreferDerivedInterface<IMetadataQueryWriter>]
public unsafe interface IMetadataQueryReader
    : IObjectRef,
      IDisposable,
      IIsDisposed,
      IInternalImpl
{
    /// <summary>
    /// Gets the container format associated with the query reader.
    /// </summary>
    MetadataFormat MetadataFormat { get; }

    /// <summary>
    /// Gets the location of the taged metadata within the container.
    /// </summary>
    string Location { get; }

    /// <summary>
    /// Enumerates the names of all metadata items at the current location.
    /// </summary>
    IEnumerator<string> GetNamesEnumerator();

    /// <summary>
    /// Tries to query a metadata item by name.
    /// </summary>
    /// <param name="name">The name of the metadata item to query.</param>
    /// <param name="value">When this method returns, contains the metadata item value.
    /// Look at the vartype and convert the value accordingly.</param>
    bool TryGetMetadataByName(
        string name,
        out object value);
}
