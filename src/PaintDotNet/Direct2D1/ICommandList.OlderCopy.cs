using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// A device-dependent resource that is a linear container of commands.
    /// This resource does not contain the pixel data but allows you to record commands using a device context.
    /// </summary>
    [NativeInterfaceID("b4f34a19-2383-4d76-94f6-ec343657c3dc")]
    public interface ICommandList
        : IDeviceImage
    {
        /// <summary>
        /// Ends recording, after which the list can be drawn as an image but no longer set as a
        /// target.
        /// </summary>
        void Close();
    }
}
