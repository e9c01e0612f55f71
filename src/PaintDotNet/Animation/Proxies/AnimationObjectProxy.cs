/*
 * Proxy deriving from ObjectRefProxy over an IAnimationObject reference while itself implementing
 * IAnimationObject, so it fits wherever that interface is expected.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Animation.Proxies
{
    public class AnimationObjectProxy
        : ObjectRefProxy<IAnimationObject>,
          IAnimationObject
    {
        /// <summary>
        /// Passes the possibly-null reference and options unchanged to the base.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public AnimationObjectProxy(IAnimationObject? objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }
    }
}
