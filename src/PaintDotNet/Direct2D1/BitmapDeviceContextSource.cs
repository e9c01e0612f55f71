/*
 * Attaches an IBitmapDeviceContextSource to a device context and reads it back later. Both methods
 * first resolve the context to its innermost reference and dispose that reference on exit. As a
 * result, a source set through one wrapper is found through any other wrapper around the same
 * context.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Runtime;

namespace PaintDotNet.Direct2D1
{
    internal static class BitmapDeviceContextSource
    {
        /// <summary>
        /// Private key object. No other code holds this instance, so only this class can set or
        /// read the attached source.
        /// </summary>
        private static readonly object sourceKey = new object();

        internal static void SetSource(IDeviceContext deviceContext, IBitmapDeviceContextSource source)
        {
            Diagnostics.Validate.IsNotNull(deviceContext, nameof(deviceContext));

            using var innermostRef = deviceContext.GetInnermostRef().CastOrCreateRef<IDeviceContext>();
            AttachedData.SetValue(innermostRef.Ref, sourceKey, source);
        }

        internal static IBitmapDeviceContextSource? TryGetSource(IDeviceContext deviceContext)
        {
            Diagnostics.Validate.IsNotNull(deviceContext);

            using var innermostRef = deviceContext.GetInnermostRef().CastOrCreateRef<IDeviceContext>();
            AttachedData.TryGetValue<IBitmapDeviceContextSource>(innermostRef.Ref, sourceKey, out var result);
            return result;
        }
    }
}
