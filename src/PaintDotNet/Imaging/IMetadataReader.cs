/*
 * Reads one metadata block: its format, the handler that parsed it, and its items. Items can be
 * accessed by position, or looked up by schema and ID.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

/// <summary>
/// Defines the interface for reading metadata from a file.
/// </summary>
[NativeInterface<IWICMetadataReader>]
[CustomImplementationAllowed]
[PreferDerivedInterface<IMetadataWriter>]
public unsafe interface IMetadataReader
    : IObjectRef,
      IDisposable,
      IIsDisposed,
      IInternalImpl
{
    MetadataFormat MetadataFormat { get; }

    IMetadataHandlerInfo HandlerInfo { get; }

    int Count { get; }

    /// <summary>
    /// Valid indices run from 0 to Count - 1.
    /// </summary>
    IMetadataItem GetItemByIndex(int index);

    /// <summary>
    /// Returns false when no item matches schema and id.
    /// </summary>
    bool TryGetValue(object schema, object id, out object value);
}
