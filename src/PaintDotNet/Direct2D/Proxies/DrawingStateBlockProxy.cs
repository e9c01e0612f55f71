using System.Runtime.CompilerServices;

#pragma warning disable // if not disabled, there will be lots of useless warnings

namespace PaintDotNet.Direct2D.Proxies
{
    [System.CodeDom.Compiler.GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    public class DrawingStateBlockProxy : PaintDotNet.ComponentModel.ObjectRefProxy<IDrawingStateBlock>, PaintDotNet.Direct2D.IDrawingStateBlock
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DrawingStateBlockProxy(PaintDotNet.Direct2D.IDrawingStateBlock objectRef, PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public DrawingStateDescription Description
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Description;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.Description = value;
        }

        public ITextRenderingParams TextRenderingParams
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.TextRenderingParams;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.TextRenderingParams = value;
        }

        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Factory;
        }
    }
}
