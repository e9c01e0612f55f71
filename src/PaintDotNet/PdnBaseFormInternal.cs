namespace PaintDotNet;

/// <summary>
/// The base of the program's own dialogs (not those of plugins): they take the system's menu font
/// and the program's theme colours.
/// </summary>
internal class PdnBaseFormInternal
    : PdnBaseForm
{
    public PdnBaseFormInternal()
    {
        this.UseAppThemeColors = true;
    }

    protected override bool UseSystemMenuFontInInitializeComponent => true;
}
