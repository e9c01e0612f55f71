/*
 * Walks metadata items one at a time. Supports skipping, rewinding with Reset, and cloning the
 * current position.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

[NativeInterface<IWICEnumMetadataItem>]
[CustomImplementationAllowed]
internal unsafe interface IMetadataItemEnumerator
    : IObjectRef,
      IDisposable,
      IIsDisposed
{
    /// <summary>
    /// A true result guarantees a non-null item; false means there are no more items.
    /// </summary>
    bool TryGetNext([NotNullWhen(true)] out IMetadataItem? item);

    int Skip(int count);

    void Reset();

    IMetadataItemEnumerator Clone();
}
