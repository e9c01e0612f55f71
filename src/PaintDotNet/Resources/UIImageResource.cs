using System.Drawing;

namespace PaintDotNet.Resources;

/// <summary>
/// An image of the program's user interface (an icon, a tool or menu image), named as the
/// resource it is read from; one instance per name. Art that the program does not embed is a
/// blank placeholder (see <see cref="PdnResources.GetImage"/>).
/// </summary>
internal sealed class UIImageResource
{
    private static readonly Dictionary<string, UIImageResource> images = [];

    private readonly string name;

    private UIImageResource(string name)
    {
        this.name = name;
    }

    public static UIImageResource Get(string name)
    {
        lock (images)
        {
            if (!images.TryGetValue(name, out UIImageResource? imageResource))
            {
                imageResource = new UIImageResource(name);
                images.Add(name, imageResource);
            }

            return imageResource;
        }
    }

    public ImageResource ImageResource => PdnImageResource.Get(this.name);

    /// <summary>
    /// The image with the scale it is drawn for: the program's images are drawn for 96 DPI
    /// (UIScaleFactor.Legacy), and buttons and menus rescale them to the display's scale.
    /// </summary>
    public ScaledResource<Image> ScaledImage => field ??= new ScaledResource<Image>(this.ImageResource.Reference, UIScaleFactor.Legacy);

    /// <summary>
    /// Returns null where the image cannot be made into an icon.
    /// </summary>
    public Icon? TryCreateIcon()
    {
        try
        {
            using Bitmap bitmap = new(this.ImageResource.Reference);
            return Icon.FromHandle(bitmap.GetHicon());
        }
        catch (Exception ex) when (!ExceptionUtil.IsCriticalException(ex))
        {
            return null;
        }
    }
}
