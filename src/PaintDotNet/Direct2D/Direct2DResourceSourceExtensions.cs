/*
 * Lets a resource source create its Direct2D resource without a caller-supplied cache. It hands
 * the source a per-thread NullResourceCache, created lazily on each thread, that offers that
 * thread's Direct2D factory as its IDirect2DFactory service.
 */
using System.Threading;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.ObjectModel;

namespace PaintDotNet.Direct2D
{
    public static class Direct2DResourceSourceExtensions
    {
        public static PaintDotNet.ComponentModel.IObjectRef CreateResource(this IDirect2DResourceSource resourceSource)
        {
            NullResourceCache resourceCache = nullD2DResourceCache.Value;
            IObjectRef resourceRef = resourceSource.CreateResource(resourceCache);
            return resourceRef;
        }

        /// <summary>
        /// The cast goes through object because IObjectRef has no declared conversion to the type
        /// parameter. It throws InvalidCastException if the created object is not a TResource.
        /// </summary>
        public static TResource CreateResource<TResource>(this IDirect2DResourceSource resourceSource)
            where TResource : IDirect2DResource
        {
            return (TResource)(object)CreateResource(resourceSource);
        }

        private static readonly ThreadLocal<NullResourceCache> nullD2DResourceCache = new ThreadLocal<NullResourceCache>(
            () =>
            {
                NullResourceCache nrc = new NullResourceCache();
                nrc.AddService(typeof(IDirect2DFactory), Direct2DFactory.PerThread);
                return nrc;
            });
    }
}
