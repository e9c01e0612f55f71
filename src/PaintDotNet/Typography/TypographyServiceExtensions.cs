/*
 * Adds typed driver lookup and conversion of a System.Drawing font into this library's Font.
 */
namespace PaintDotNet.Typography
{
    public static class TypographyServiceExtensions
    {
        public static TRenderer GetDriver<TRenderer>(this ITypographyService service)
            where TRenderer : ITypographyDriver
        {
            // The cast throws if the service returns an object that is not a TRenderer.
            return (TRenderer)service.GetDriver(typeof(TRenderer));
        }

        public static Font FromGdipFont(this ITypographyService service, System.Drawing.Font font)
        {
            // Looks the family up by the GDI+ font's name among the service's system families.
            // Size carries over in points and style through ToFontStyleFlags.
            FontFamily fontFamily = new FontFamily(service.SystemFontFamilies, font.Name);
            Font gdippedFont = fontFamily.CreateFont(font.SizeInPoints, font.Style.ToFontStyleFlags());
            return gdippedFont;
        }
    }
}
