/*
 * Holds one process-wide imaging factory, built from the WIC factory during type initialization.
 * Public callers get it only through CreateRef.
 */
namespace PaintDotNet.Imaging;

public static partial class ImagingFactory
{
    private static readonly IImagingFactory instance = Create();

    internal static IImagingFactory Instance
    {
        get
        {
            return instance;
        }
    }

    internal static IImagingFactory Create()
    {
        return PdnImagingFactory.Create(WIC.ImagingFactory);
    }

    public static IImagingFactory CreateRef()
    {
        return instance.CreateRef();
    }
}
