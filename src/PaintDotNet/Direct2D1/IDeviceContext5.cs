/*
 * Adds SVG support: an XML stream is parsed into a document sized to a viewport, and that document
 * can then be drawn.
 */
using System.IO;
using PaintDotNet.DirectWrite;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("7836d248-68cc-4df6-b9e8-de991bf62eb7")]
    public interface IDeviceContext5
        : IDeviceContext4
    {
        ISvgDocument CreateSvgDocument(Stream inputXmlStream, SizeFloat viewportSize);
        /// <summary>
        /// Takes a document made by CreateSvgDocument.
        /// </summary>
        void DrawSvgDocument(ISvgDocument svgDocument);
    }
}
