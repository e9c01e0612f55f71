/*
 * Answers a request for a typed IBitmapSource by building, through reflection, a Proxy<TPixel>
 * over this source when the requested pixel type's format matches this source's format. All other
 * requests go to the base implementation.
 */
using System;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging
{
    internal abstract partial class BitmapSourceImpl
    {
        /// <summary>
        /// A request for IBitmapSource&lt;TPixel&gt; of this source's own pixel type gets the typed
        /// proxy over it; any other request is the base's.
        /// </summary>
        private protected override IObjectRefProxy? TryCreateProxy(Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            // Only a constructed IBitmapSource<> qualifies; other interfaces fall through to the
            // base.
            if (interfaceType.IsConstructedGenericType &&
                interfaceType.GetGenericTypeDefinition() == typeof(IBitmapSource<>))
            {
                Type pixelType = interfaceType.GetGenericArguments()[0];
                // A default instance of the pixel type is created only to read its PixelFormat; a
                // type that does not implement INaturalPixelInfo throws on the cast, and a format
                // mismatch falls through to the base.
                if (((INaturalPixelInfo)Activator.CreateInstance(pixelType)!).PixelFormat == this.PixelFormat)
                {
                    // Proxy<> is closed over the requested pixel type and constructed with this
                    // source and the options, matching its constructor.
                    return (IObjectRefProxy)Activator.CreateInstance(
                        typeof(Proxy<>).MakeGenericType(pixelType),
                        this,
                        proxyOptions)!;
                }
            }

            return base.TryCreateProxy(interfaceType, proxyOptions);
        }

        private sealed partial class Proxy<TPixel>
        {
            public Proxy(BitmapSourceImpl objectRef, ObjectRefProxyOptions proxyOptions)
                : base(objectRef, proxyOptions)
            {
            }
        }
    }
}
