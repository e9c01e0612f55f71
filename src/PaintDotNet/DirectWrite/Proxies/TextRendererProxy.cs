using System;
using System.CodeDom.Compiler;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using System.Windows;
using System.Windows.Media;
using PaintDotNet;
using PaintDotNet.DirectWrite.Proxies;
using PaintDotNet.Rendering;
using PaintDotNet.DirectWrite;
namespace PaintDotNet.DirectWrite.Proxies
{
    [GeneratedCodeAttribute("ObjectRefCodeGen", "4.0.0.0")]
    public class TextRendererProxy: ObjectRefProxy<ITextRenderer>, ITextRenderer
    {
        public TextRendererProxy(ITextRenderer objectRef, ObjectRefProxyOptions proxyOptions): 
                base(objectRef, proxyOptions)
        {
        }

        public void DrawGlyphRun(IntPtr clientDrawingContext, Single baselineOriginX, Single baselineOriginY, TextMeasuringMode measuringMode, GlyphRun glyphRun, GlyphRunDescription glyphRunDescription, Object clientDrawingEffect)
        {
            this.innerRefT.DrawGlyphRun(clientDrawingContext, baselineOriginX, baselineOriginY, measuringMode, glyphRun, glyphRunDescription, clientDrawingEffect);
        }

        public void DrawInlineObject(IntPtr clientDrawingContext, Single originX, Single originY, IInlineObject inlineObject, Boolean isSideways, Boolean isRightToLeft, Object clientDrawingEffect)
        {
            this.innerRefT.DrawInlineObject(clientDrawingContext, originX, originY, inlineObject, isSideways, isRightToLeft, clientDrawingEffect);
        }

        public void DrawStrikethrough(IntPtr clientDrawingContext, Single baselineOriginX, Single baselineOriginY, Strikethrough strikethrough, Object clientDrawingEffect)
        {
            this.innerRefT.DrawStrikethrough(clientDrawingContext, baselineOriginX, baselineOriginY, strikethrough, clientDrawingEffect);
        }

        public void DrawUnderline(IntPtr clientDrawingContext, Single baselineOriginX, Single baselineOriginY, Underline underline, Object clientDrawingEffect)
        {
            this.innerRefT.DrawUnderline(clientDrawingContext, baselineOriginX, baselineOriginY, underline, clientDrawingEffect);
        }

        public MatrixFloat GetCurrentTransform(IntPtr clientDrawingContext)
        {
            return this.innerRefT.GetCurrentTransform(clientDrawingContext);
        }

        public Single GetPixelsPerDip(IntPtr clientDrawingContext)
        {
            return this.innerRefT.GetPixelsPerDip(clientDrawingContext);
        }

        public Boolean IsPixelSnappingDisabled(IntPtr clientDrawingContext)
        {
            return this.innerRefT.IsPixelSnappingDisabled(clientDrawingContext);
        }
    }
}
