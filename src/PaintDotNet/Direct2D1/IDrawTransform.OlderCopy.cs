/*
 * Transform that is handed an IDrawInfo through SetDrawInfo and carries
 * CustomImplementationAllowed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("36bfdcb6-9739-435d-a30d-a653beff6a6f")]
    [CustomImplementationAllowed]
    public interface IDrawTransform
        : ITransform
    {
        void SetDrawInfo(IDrawInfo drawInfo);
    }
}
