using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Extensions specific to/related to working with <see cref="IDevice"/>.
    /// </summary>
    internal static partial class DeviceExtensions
    {
        /// <summary>
        /// Creates an <see cref="IImageEncoder"/> for the specified
        /// <paramref name="device"/> and the specified
        /// <paramref name="imagingFactory"/>.
        /// </summary>
        ///<remarks>
        /// This is equivalent to calling <see cref="IImagingFactory.CreateImageEncoder" />
        /// and passing in <paramref name="device"/>.
        /// </remarks>
        public static IImageEncoder CreateImageEncoder(this IDevice device, IImagingFactory imagingFactory)
        {
            // The device itself is not validated here; it is passed straight to the imaging
            // factory.
            Validate.IsNotNull(imagingFactory);

            return imagingFactory.CreateImageEncoder(device);
        }

        /// <summary>
        /// Creates an <see cref="IImageEncoder"/> for the specified
        /// <paramref name="device"/> and the default
        /// <see cref="ImagingFactory"/> instance.
        /// </summary>
        ///<remarks>
        /// This is equivalent to calling <see cref="IImagingFactory.CreateImageEncoder" />
        /// and passing in <paramref name="device"/>.
        /// </remarks>
        public static IImageEncoder CreateImageEncoder(this IDevice device)
        {
            return CreateImageEncoder(device, ImagingFactory.Instance);
        }
    }
}
