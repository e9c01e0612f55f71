/*
 * Same proxy pattern for imaging objects: an ObjectRefProxy over an IImagingObject that also
 * implements IImagingObject itself.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies
{
    public class ImagingObjectProxy
        : ObjectRefProxy<IImagingObject>,
          IImagingObject
    {
        /// <summary>
        /// Adds no logic of its own; the nullable reference and options go straight to the base.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ImagingObjectProxy(IImagingObject? objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }
    }
}
