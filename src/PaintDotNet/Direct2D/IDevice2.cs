using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// The version-2 device (ID2D1Device2). This generation's code names it only as a reference
    /// type (Direct2DObjectRefExtensions.CreateRef) and adds no member to IDevice1.
    /// </summary>
    [NativeInterfaceID("a44472e1-8dfb-4e60-8492-6e2861c9ca8b")]
    public interface IDevice2
        : IDevice1
    {
    }
}
