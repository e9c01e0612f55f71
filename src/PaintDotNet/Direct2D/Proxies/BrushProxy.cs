#nullable enable

using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D.Proxies
{
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    internal sealed class BrushProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new BrushProxy((IBrush)objectRef, proxyOptions);
        }
    }

    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    public class BrushProxy
        : ObjectRefProxy<IBrush>,
          IBrush
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BrushProxy(IBrush objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public float Opacity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return this.innerRefT.Opacity; }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { this.innerRefT.Opacity = value; }
        }

        public PaintDotNet.Rendering.Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return this.innerRefT.Transform; }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { this.innerRefT.Transform = value; }
        }

        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return this.innerRefT.Factory; }
        }
    }
}
