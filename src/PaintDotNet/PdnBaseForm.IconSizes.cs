namespace PaintDotNet;

public partial class PdnBaseForm
{
    /// <summary>
    /// The side, in DIPs, of the small icons of menus and strips (StatusStripEx scales it to the
    /// display).
    /// </summary>
    public const int DefaultIconSize16 = 16;
}
