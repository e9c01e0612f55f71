/*
 * Effect that is both a device image and a property set, with a settable number of indexed inputs.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("28211a43-7d89-476f-8181-2d6159b220ad")]
    public interface IEffect
        : IDeviceImage, IProperties
    {
        int InputCount { get; set; }
        IDeviceImage GetInput(int index);

        /// <summary>
        /// Invalidate defaults to true when not given.
        /// </summary>
        void SetInput(
            int index,
            IDeviceImage input,
            bool invalidate = true);
    }
}
