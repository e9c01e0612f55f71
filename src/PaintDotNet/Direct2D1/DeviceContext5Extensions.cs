/*
 * Creates SVG documents on a device context. When the document is parsed from a stream, the
 * viewport is sized from the root element.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.IO;
using PaintDotNet.Rendering;
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1
{
    internal static class DeviceContext5Extensions
    {
        public static ISvgDocument CreateSvgDocument(this IDeviceContext5 deviceContext)
        {
            // Passing no input stream gives an empty document with an unbounded viewport.
            return deviceContext.CreateSvgDocument(null, SizeFloat.PositiveInfinity);
        }

        public static ISvgDocument CreateSvgDocument(this IDeviceContext5 deviceContext, Stream inputXmlStream)
        {
            var result = deviceContext.CreateSvgDocument(inputXmlStream, SizeFloat.PositiveInfinity);
            using var root = result.GetRoot();
            float width;
            float height;

            // Only each length's numeric Value is used, so units are ignored. For example,
            // width="100" height="50" gives a 100 by 50 viewport.
            try
            {
                var writableWidthLength = root.GetAttributeValue<SvgLength>("width", SvgAttributePodType.SvgLength);
                width = writableWidthLength.Value;
                var writableHeightLength = root.GetAttributeValue<SvgLength>("height", SvgAttributePodType.SvgLength);
                height = writableHeightLength.Value;
            }
            catch (ArgumentException)
            {
                // try viewBox instead
                var viewBox = root.GetAttributeValue<RectFloat>("viewBox", SvgAttributePodType.Rect);
                // An ArgumentException from either attribute replaces both dimensions. So
                // viewBox="0 0 200 80" yields 200 by 80 even when width alone was present.
                width = viewBox.Width;
                height = viewBox.Height;
            }

            result.ViewportSize = new SizeFloat(width, height);

            return result;
        }
    }
}
