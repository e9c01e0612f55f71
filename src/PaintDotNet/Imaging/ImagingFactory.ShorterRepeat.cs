/*
 * Instance is fetched from WIC once and shared, while Create returns a factory from WIC on each
 * call.
 */
using PaintDotNet.SystemLayer;

namespace PaintDotNet.Imaging
{
    internal sealed class ImagingFactory
    {
        private static readonly IImagingFactory instance = WIC.ImagingFactory;

        internal static IImagingFactory Create() => WIC.CreateImagingFactory();

        public static IImagingFactory Instance => instance;
    }
}
