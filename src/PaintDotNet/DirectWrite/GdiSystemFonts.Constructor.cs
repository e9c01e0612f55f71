namespace PaintDotNet.DirectWrite;

internal sealed partial class GdiSystemFonts
{
    /// <summary>
    /// Takes a reference of its own to the factory; the fonts are read after Refresh.
    /// </summary>
    internal GdiSystemFonts(IDirectWriteFactory dwFactory)
    {
        Validate.IsNotNull(dwFactory);
        this.dwFactory = dwFactory.CreateRef();
    }
}
