/*
 * One metadata entry as a schema, ID and value, each typed as object; being IDisposable, callers
 * should dispose it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

public interface IMetadataItem
    : IDisposable,
      IInternalImpl
{
    object Schema { get; }

    object ID { get; }

    object Value { get; }
}
