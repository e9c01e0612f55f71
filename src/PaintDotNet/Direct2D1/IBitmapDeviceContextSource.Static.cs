/*
 * Attaches an IBitmapDeviceContextSourceRaw to a device context and reads it back. It also finds a
 * bitmap device context source behind an object that may be wrapped in proxies or references.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Runtime;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1
{
    internal static partial class BitmapDeviceContextSource
    {
        /// <summary>
        /// A private object instance serves as the attached-data key, so no other code can read or
        /// overwrite this slot.
        /// </summary>
        private static readonly object sourceKey = new object();

        public static void SetSourceRaw(IDeviceContext deviceContext, IBitmapDeviceContextSourceRaw? source)
        {
            // Keying on the innermost context lets a proxy and the object it wraps share one
            // attached value; the temporary reference is disposed on scope exit.
            using var innerDeviceContext = deviceContext.GetInnermostRef().CastOrCreateRef<IDeviceContext>();
            AttachedData.SetValue(innerDeviceContext.Ref, sourceKey, source);
        }

        public static IBitmapDeviceContextSourceRaw? TryGetSourceRaw(IDeviceContext deviceContext)
        {
            using var innerDeviceContext = deviceContext.GetInnermostRef().CastOrCreateRef<IDeviceContext>();
            AttachedData.TryGetValue(innerDeviceContext.Ref, sourceKey, out IBitmapDeviceContextSourceRaw? source);
            return source;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IBitmapDeviceContextSource? TryGet(object source)
        {
            // Tries the object itself, then a proxy's inner reference, then the innermost
            // reference; the first match wins, and null comes back when none of them implements
            // the interface.
            var result = source as IBitmapDeviceContextSource
                ?? (source as IObjectRefProxy)?.InnerRef as IBitmapDeviceContextSource
                ?? (source as IObjectRef)?.GetInnermostRef() as IBitmapDeviceContextSource;

            return result;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IBitmapDeviceContextSourceRaw? TryGetRaw(object source)
        {
            var result = source as IBitmapDeviceContextSourceRaw
                ?? (source as IObjectRefProxy)?.InnerRef as IBitmapDeviceContextSourceRaw
                ?? (source as IObjectRef)?.GetInnermostRef() as IBitmapDeviceContextSourceRaw;

            return result;
        }
    }
}
