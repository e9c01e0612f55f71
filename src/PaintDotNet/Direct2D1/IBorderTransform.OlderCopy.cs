/*
 * Transform node whose only settings are its extend modes along X and along Y.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("4998735c-3a19-473c-9781-656847e3a347")]
    public interface IBorderTransform : IConcreteTransform
    {
        ExtendMode ExtendModeX { get; set; }
        ExtendMode ExtendModeY { get; set; }
    }
}
