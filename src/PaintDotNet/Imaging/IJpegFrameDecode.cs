/*
 * Controls JPEG frame indexing. IsIndexingSupported reports availability; SetIndexing chooses when
 * the index is built and its interval; ClearIndexing discards it.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

[NativeInterface<IWICJpegFrameDecode>]
public unsafe interface IJpegFrameDecode
    : IObjectRef,
      IDisposable,
      IIsDisposed
{
    bool IsIndexingSupported { get; }

    void ClearIndexing();

    void SetIndexing(JpegIndexingOptions options, int horizontalIntervalSize);
}
