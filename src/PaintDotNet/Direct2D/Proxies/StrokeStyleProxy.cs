using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D.Proxies
{
    /// <summary>
    /// Forwards every member of the stroke style to the wrapped object and keeps no state of its
    /// own; StrokeStyleProxyFactory (Proxies_g.cs) creates it.
    /// </summary>
    public class StrokeStyleProxy
        : ObjectRefProxy<IStrokeStyle>,
          IStrokeStyle
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public StrokeStyleProxy(IStrokeStyle objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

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
