using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D.Proxies
{
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    public class DrawingStateBlock1Proxy
        : ObjectRefProxy<IDrawingStateBlock1>, IDrawingStateBlock1
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DrawingStateBlock1Proxy(IDrawingStateBlock1 objectRef, ObjectRefProxyOptions proxyOptions) : base(objectRef, proxyOptions) { }
        
        public DrawingStateDescription1 Description
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Description;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.Description = value;
        }

        DrawingStateDescription global::PaintDotNet.Direct2D.IDrawingStateBlock.Description
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IDrawingStateBlock)innerRefT).Description;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => ((IDrawingStateBlock)innerRefT).Description = value;
        }

        public ITextRenderingParams TextRenderingParams
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.TextRenderingParams;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => ((IDrawingStateBlock)innerRefT).TextRenderingParams = value;
        }

        public PaintDotNet.Direct2D.IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Factory;
        }
    }
}
