/*
 * Declares a transform that produces its own pixels. It receives render settings through
 * SetRenderInfo, then Draw fills drawRect of its output into the target bitmap at targetOrigin.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("db1800dd-0c34-4cf9-be90-31cc0a5653e1")]
    [CustomImplementationAllowed]
    public interface ISourceTransform
        : ITransform
    {
        void SetRenderInfo(IRenderInfo renderInfo);

        void Draw(
            IDeviceBitmap1 target,
            RectInt32 drawRect,
            Point2Int32 targetOrigin);
    }
}
