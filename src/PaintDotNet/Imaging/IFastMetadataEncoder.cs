/*
 * Wraps WIC's fast metadata encoder. Changes made through the Metadata query writer are written
 * when Commit is called.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

[NativeInterface<IWICFastMetadataEncoder>]
public interface IFastMetadataEncoder
    : IObjectRef,
      IDisposable,
      IIsDisposed,
      IInternalImpl
{
    IMetadataQueryWriter Metadata { get; }
    
    void Commit();
}
