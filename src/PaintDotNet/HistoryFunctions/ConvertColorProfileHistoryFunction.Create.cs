using PaintDotNet.Imaging;

namespace PaintDotNet.HistoryFunctions;

internal sealed partial class ConvertColorProfileHistoryFunction
{
    /// <summary>
    /// Converts the document's pixels from its colour profile to newColorProfile (the colour
    /// profile dialog's Convert).
    /// </summary>
    public ConvertColorProfileHistoryFunction(IColorProfile newColorProfile)
        : base(ActionFlags.None)
    {
        ArgumentNullException.ThrowIfNull(newColorProfile);
        this.newColorProfile = newColorProfile;
    }
}
