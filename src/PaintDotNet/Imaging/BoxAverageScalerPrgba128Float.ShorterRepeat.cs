/*
 * On dispose, releases the held source field and then lets the base class finish its own disposal.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal sealed partial class BoxAverageScalerPrgba128Float
        : BitmapSourceBase<ColorPrgba128Float>
    {
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            base.Dispose(disposing);
        }
    }
}
