/*
 * Gives indexed access to a container's top-level metadata blocks. Count gives the number of
 * blocks, GetReaderByIndex returns one block's reader, and ContainerFormat names the file format
 * holding them.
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
[NativeInterface<IWICMetadataBlockReader>]
[CustomImplementationAllowed]
[PreferDerivedInterface<IMetadataBlockWriter>]
public unsafe interface IMetadataBlockReader
    : IObjectRef,
      IDisposable,
      IIsDisposed,
      IInternalImpl
{
    ContainerFormat ContainerFormat { get; }

    int Count { get; }

    /// <summary>
    /// index is expected to lie between 0 and Count - 1.
    /// </summary>
    IMetadataReader GetReaderByIndex(int index);
}
