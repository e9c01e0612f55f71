/*
 * Float RGBA bitmap source for the document that can also return an ICC-tagged snapshot.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.Canvas;

internal interface IDocumentRenderer
    : IBitmapSource<ColorRgba128Float>,
      IObjectRef,
      IIsDisposed
{
    IIccBitmapSource<ColorRgba128Float> GetSnapshot();
}
