using System;
using System.CodeDom.Compiler;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using System.Windows;
using PaintDotNet;
using PaintDotNet.DirectWrite.Proxies;
using PaintDotNet.Rendering;
using PaintDotNet.DirectWrite;
namespace PaintDotNet.DirectWrite.Proxies
{
    [GeneratedCodeAttribute("ObjectRefCodeGen", "4.0.0.0")]
    public class PixelSnappingProxy: ObjectRefProxy<IPixelSnapping>, IPixelSnapping
    {
        public PixelSnappingProxy(IPixelSnapping objectRef, ObjectRefProxyOptions proxyOptions): 
                base(objectRef, proxyOptions)
        {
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
