/*
 * Combines a text render target with thread affinity and disposal, and exposes its IBitmap.
 */
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System;

namespace PaintDotNet.Typography
{
    public interface IBitmapTextRenderTarget
        : ITextRenderTarget,
          IThreadAffinitizedObject,
          IDisposable
    {
        IBitmap Bitmap { get; } 
    }
}
