using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D.Proxies
{
    /// <summary>
    /// Forwards every member of the version-1 stroke style, the transform type included, to the
    /// wrapped object; StrokeStyle1ProxyFactory creates it.
    /// </summary>
    public class StrokeStyle1Proxy
        : ObjectRefProxy<IStrokeStyle1>,
          IStrokeStyle1
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public StrokeStyle1Proxy(IStrokeStyle1 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public StrokeTransformType TransformType => this.innerRefT.TransformType;

        public CapStyle DashCap => this.innerRefT.DashCap;

        public IReadOnlyList<float> Dashes => this.innerRefT.Dashes;

        public float DashOffset => this.innerRefT.DashOffset;

        public DashStyle DashStyle => this.innerRefT.DashStyle;

        public CapStyle EndCap => this.innerRefT.EndCap;

        public LineJoin LineJoin => this.innerRefT.LineJoin;

        public float MiterLimit => this.innerRefT.MiterLimit;

        public CapStyle StartCap => this.innerRefT.StartCap;

        public IDirect2DFactory Factory => this.innerRefT.Factory;
    }
}
