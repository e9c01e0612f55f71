using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D.Proxies
{
    /// <summary>
    /// Forwards the version-1 stroke style to the wrapped object: the members of IStrokeStyle
    /// through StrokeStyleProxy, and the transform type, which version 1 adds, here;
    /// StrokeStyle1ProxyFactory creates it.
    /// </summary>
    public class StrokeStyle1Proxy
        : StrokeStyleProxy,
          IStrokeStyle1
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public StrokeStyle1Proxy(IStrokeStyle1 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public StrokeTransformType TransformType => ((IStrokeStyle1)this.innerRefT).TransformType;
    }
}
