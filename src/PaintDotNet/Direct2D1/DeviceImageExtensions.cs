using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Extenisons specific to/related to working with <see cref="IDeviceImage"/>.
    /// </summary>
    public static partial class DeviceImageExtensions
    {
        /// <summary>
        /// Computes the local bounds of this <see cref="IDeviceImage"/> rendering
        /// within the given <see cref="IDeviceContext"/>.
        /// </summary>
        /// <param name="image">The <see cref="IDeviceImage"/> to return the local bounds of.</param>
        /// <param name="deviceContext">The <see cref="IDeviceContext"/> to establish the rendering context for operations.</param>
        /// <returns>The local bounds or (0, 0, -1, -1) if the rendered object is empty.</returns>
        public static RectFloat GetLocalBounds(this IDeviceImage image, IDeviceContext deviceContext)
        {
            // The bounds depend on the context's state, so the same image can give different
            // bounds in different contexts.
            Validate.IsNotNull(deviceContext);
            return deviceContext.GetImageLocalBounds(image);
        }

        /// <summary>
        /// Computes the world bounds of this <see cref="IDeviceImage"/> rendering
        /// within the given <see cref="IDeviceContext"/>.
        /// </summary>
        /// <param name="image">The <see cref="IDeviceImage"/> to return the world bounds of.</param>
        /// <param name="deviceContext">The <see cref="IDeviceContext"/> the image is being renderd in.</param>
        /// <returns>The world bounds or (0, 0, -1, -1) if the rendered object is empty.</returns>
        public static RectFloat GetWorldBounds(this IDeviceImage image, IDeviceContext deviceContext)
        {
            // World bounds include the context's current transform, unlike the local bounds.
            Validate.IsNotNull(deviceContext);
            return deviceContext.GetImageWorldBounds(image);
        }
    }
}
