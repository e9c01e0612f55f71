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
    public class FontFaceProxy: ObjectRefProxy<IFontFace>, IFontFace
    {
        public FontFaceProxy(IFontFace objectRef, ObjectRefProxyOptions proxyOptions): 
                base(objectRef, proxyOptions)
        {
        }

        public Int32 GlyphCount
        {
            get
            {
                return this.innerRefT.GlyphCount;
            }
        }

        public Int32 Index
        {
            get
            {
                return this.innerRefT.Index;
            }
        }

        public Boolean IsSymbolFont
        {
            get
            {
                return this.innerRefT.IsSymbolFont;
            }
        }

        public FontMetrics Metrics
        {
            get
            {
                return this.innerRefT.Metrics;
            }
        }

        public FontSimulations Simulations
        {
            get
            {
                return this.innerRefT.Simulations;
            }
        }

        public FontFaceType Type
        {
            get
            {
                return this.innerRefT.Type;
            }
        }

        public GlyphMetrics[] GetDesignGlyphMetrics(System.UInt16[] glyphIndices, Boolean isSideways)
        {
            return this.innerRefT.GetDesignGlyphMetrics(glyphIndices, isSideways);
        }

        public GlyphMetrics[] GetGdiCompatibleGlyphMetrics(Single emSize, Single pixelsPerDip, Nullable<MatrixFloat> transform, Boolean useGdiNatural, System.UInt16[] glyphIndices, Boolean isSideways)
        {
            return this.innerRefT.GetGdiCompatibleGlyphMetrics(emSize, pixelsPerDip, transform, useGdiNatural, glyphIndices, isSideways);
        }

        public FontMetrics GetGdiCompatibleMetrics(Single emSize, Single pixelsPerDip, Nullable<MatrixFloat> transform)
        {
            return this.innerRefT.GetGdiCompatibleMetrics(emSize, pixelsPerDip, transform);
        }

        public System.UInt16[] GetGlyphIndices(System.UInt32[] codePoints)
        {
            return this.innerRefT.GetGlyphIndices(codePoints);
        }

        public void GetGlyphRunOutline(Single emSize, System.UInt16[] glyphIndices, System.Single[] glyphAdvances, GlyphOffset[] glyphOffsets, Boolean isSideways, Boolean isRightToLeft, PaintDotNet.Direct2D.IGeometrySink geometrySink)
        {
            this.innerRefT.GetGlyphRunOutline(emSize, glyphIndices, glyphAdvances, glyphOffsets, isSideways, isRightToLeft, geometrySink);
        }

        public TextRenderingMode GetRecommendedRenderingMode(Single emSize, Single pixelsPerDip, TextMeasuringMode measuringMode, ITextRenderingParams renderingParams)
        {
            return this.innerRefT.GetRecommendedRenderingMode(emSize, pixelsPerDip, measuringMode, renderingParams);
        }
    }
}
