/*
 * Lets any IDeviceContext hand out its HDC inside a disposable HdcScope.
 */
using PaintDotNet.Runtime;
using System.Drawing;

namespace PaintDotNet.Drawing
{
    internal static class GdiDeviceContextExtensions
    {
        public static HdcScope UseHdc(this IDeviceContext dc)
        {
            return new HdcScope(dc);
        }
    }
}
