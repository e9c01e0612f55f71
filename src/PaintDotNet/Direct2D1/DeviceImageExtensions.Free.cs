namespace PaintDotNet.Direct2D1
{
    public static partial class DeviceImageExtensions
    {
        /// <summary>
        /// Releases this reference to the image (as from <see cref="IDeviceContext.GetTarget"/>);
        /// a null reference is ignored.
        /// </summary>
        public static void Free(this IDeviceImage? image)
        {
            image?.Dispose();
        }
    }
}
