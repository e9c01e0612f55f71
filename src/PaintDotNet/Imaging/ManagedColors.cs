/*
 * Exposes a fixed palette of named colors as ManagedColor objects, each built from the matching
 * SrgbColors value the first time it is read. Every property getter passes its sRGB value to the
 * private Get helper. Get looks the value up in one static concurrent dictionary and calls
 * ManagedColor.Create only on a miss, so later reads of a color return the stored object. The
 * cache is shared by all threads and filled on demand, and nothing in this class ever removes an
 * entry.
 */
using System.Collections.Concurrent;

namespace PaintDotNet.Imaging;

/// <summary>
/// Sealed, with only a private constructor, so the type is never instantiated from outside and
/// every color is reached through a static property. Both type arguments of the interface are
/// ManagedColor.
/// </summary>
public sealed class ManagedColors
    : IPredefinedColorsA<ManagedColor, ManagedColor>
{
    /// <summary>
    /// Prevents a default instance of the <see cref="ManagedColors"/> class from being created.
    /// </summary>
    private ManagedColors()
    {
    }

    /// <summary>
    /// Keyed by color value, not by property name. It is private and only Get adds to it, so it
    /// holds at most one entry per distinct color passed in by the properties below. Its size
    /// therefore stays bounded even though entries are never removed. The collection expression
    /// leaves it empty when the type is initialized.
    /// </summary>
    private static readonly ConcurrentDictionary<SrgbColorA, ManagedColor> colorCache = [];

    /// <summary>
    /// On a miss GetOrAdd calls ManagedColor.Create with the key; on a hit it returns the stored
    /// object without calling Create. If two threads miss on the same color at once, Create may run
    /// on both. Only one result is stored, and both callers receive that stored object, so each
    /// color still maps to a single instance; the other result is simply dropped.
    /// </summary>
    private static ManagedColor Get(SrgbColorA srgbColor)
        => colorCache.GetOrAdd(srgbColor, ManagedColor.Create);

    /// <summary>
    /// Each property is an expression-bodied getter rather than a stored field, so every read runs
    /// Get. The first read of AliceBlue anywhere creates and caches it, and each later read is one
    /// dictionary lookup that returns that same object.
    /// </summary>
    public static ManagedColor AliceBlue => Get(SrgbColors.AliceBlue);

    public static ManagedColor AntiqueWhite => Get(SrgbColors.AntiqueWhite);

    public static ManagedColor Aqua => Get(SrgbColors.Aqua);

    public static ManagedColor Aquamarine => Get(SrgbColors.Aquamarine);

    public static ManagedColor Azure => Get(SrgbColors.Azure);

    public static ManagedColor Beige => Get(SrgbColors.Beige);

    public static ManagedColor Bisque => Get(SrgbColors.Bisque);

    /// <summary>
    /// Nothing is created when the class is loaded, and a color whose property is never read never
    /// gets an entry. For example, reading Black twice and Red once leaves two entries, and both
    /// Black reads return the same reference.
    /// </summary>
    public static ManagedColor Black => Get(SrgbColors.Black);

    public static ManagedColor BlanchedAlmond => Get(SrgbColors.BlanchedAlmond);

    public static ManagedColor Blue => Get(SrgbColors.Blue);

    public static ManagedColor BlueViolet => Get(SrgbColors.BlueViolet);

    public static ManagedColor Brown => Get(SrgbColors.Brown);

    public static ManagedColor BurlyWood => Get(SrgbColors.BurlyWood);

    public static ManagedColor CadetBlue => Get(SrgbColors.CadetBlue);

    public static ManagedColor Chartreuse => Get(SrgbColors.Chartreuse);

    public static ManagedColor Chocolate => Get(SrgbColors.Chocolate);

    public static ManagedColor Coral => Get(SrgbColors.Coral);

    public static ManagedColor CornflowerBlue => Get(SrgbColors.CornflowerBlue);

    public static ManagedColor Cornsilk => Get(SrgbColors.Cornsilk);

    public static ManagedColor Crimson => Get(SrgbColors.Crimson);

    /// <summary>
    /// Entries are matched by the equality of SrgbColorA, not by name. If SrgbColors.Cyan equals
    /// SrgbColors.Aqua, the two properties share one entry and return one object, created by
    /// whichever of them was read first.
    /// </summary>
    public static ManagedColor Cyan => Get(SrgbColors.Cyan);

    public static ManagedColor DarkBlue => Get(SrgbColors.DarkBlue);

    public static ManagedColor DarkCyan => Get(SrgbColors.DarkCyan);
    
    public static ManagedColor DarkGoldenrod => Get(SrgbColors.DarkGoldenrod);
    
    public static ManagedColor DarkGray => Get(SrgbColors.DarkGray);
    
    public static ManagedColor DarkGreen => Get(SrgbColors.DarkGreen);

    public static ManagedColor DarkKhaki => Get(SrgbColors.DarkKhaki);
    
    public static ManagedColor DarkMagenta => Get(SrgbColors.DarkMagenta);
    
    public static ManagedColor DarkOliveGreen => Get(SrgbColors.DarkOliveGreen);
    
    public static ManagedColor DarkOrange => Get(SrgbColors.DarkOrange);
    
    public static ManagedColor DarkOrchid => Get(SrgbColors.DarkOrchid);
    
    public static ManagedColor DarkRed => Get(SrgbColors.DarkRed);
    
    public static ManagedColor DarkSalmon => Get(SrgbColors.DarkSalmon);
    
    public static ManagedColor DarkSeaGreen => Get(SrgbColors.DarkSeaGreen);
    
    public static ManagedColor DarkSlateBlue => Get(SrgbColors.DarkSlateBlue);
    
    public static ManagedColor DarkSlateGray => Get(SrgbColors.DarkSlateGray);
    
    public static ManagedColor DarkTurquoise => Get(SrgbColors.DarkTurquoise);
    
    public static ManagedColor DarkViolet => Get(SrgbColors.DarkViolet);
    
    public static ManagedColor DeepPink => Get(SrgbColors.DeepPink);
    
    public static ManagedColor DeepSkyBlue => Get(SrgbColors.DeepSkyBlue);
    
    public static ManagedColor DimGray => Get(SrgbColors.DimGray);
    
    public static ManagedColor DodgerBlue => Get(SrgbColors.DodgerBlue);
    
    public static ManagedColor Firebrick => Get(SrgbColors.Firebrick);
    
    public static ManagedColor FloralWhite => Get(SrgbColors.FloralWhite);
    
    public static ManagedColor ForestGreen => Get(SrgbColors.ForestGreen);
    
    /// <summary>
    /// Because of that sharing, reference comparison cannot tell apart two names whose values
    /// compare equal, for instance Fuchsia and Magenta if SrgbColors gives them equal values.
    /// </summary>
    public static ManagedColor Fuchsia => Get(SrgbColors.Fuchsia);
    
    public static ManagedColor Gainsboro => Get(SrgbColors.Gainsboro);
    
    public static ManagedColor GhostWhite => Get(SrgbColors.GhostWhite);
    
    public static ManagedColor Gold => Get(SrgbColors.Gold);
    
    public static ManagedColor Goldenrod => Get(SrgbColors.Goldenrod);
    
    public static ManagedColor Gray => Get(SrgbColors.Gray);
    
    public static ManagedColor Green => Get(SrgbColors.Green);
    
    public static ManagedColor GreenYellow => Get(SrgbColors.GreenYellow);
    
    public static ManagedColor Honeydew => Get(SrgbColors.Honeydew);
    
    public static ManagedColor HotPink => Get(SrgbColors.HotPink);
    
    public static ManagedColor IndianRed => Get(SrgbColors.IndianRed);
    
    public static ManagedColor Indigo => Get(SrgbColors.Indigo);
    
    public static ManagedColor Ivory => Get(SrgbColors.Ivory);
    
    public static ManagedColor Khaki => Get(SrgbColors.Khaki);
    
    public static ManagedColor Lavender => Get(SrgbColors.Lavender);
    
    public static ManagedColor LavenderBlush => Get(SrgbColors.LavenderBlush);
    
    public static ManagedColor LawnGreen => Get(SrgbColors.LawnGreen);
    
    public static ManagedColor LemonChiffon => Get(SrgbColors.LemonChiffon);
    
    public static ManagedColor LightBlue => Get(SrgbColors.LightBlue);
    
    public static ManagedColor LightCoral => Get(SrgbColors.LightCoral);
    
    public static ManagedColor LightCyan => Get(SrgbColors.LightCyan);
    
    public static ManagedColor LightGoldenrodYellow => Get(SrgbColors.LightGoldenrodYellow);
    
    public static ManagedColor LightGray => Get(SrgbColors.LightGray);
    
    public static ManagedColor LightGreen => Get(SrgbColors.LightGreen);
    
    public static ManagedColor LightPink => Get(SrgbColors.LightPink);
    
    public static ManagedColor LightSalmon => Get(SrgbColors.LightSalmon);
    
    public static ManagedColor LightSeaGreen => Get(SrgbColors.LightSeaGreen);
    
    public static ManagedColor LightSkyBlue => Get(SrgbColors.LightSkyBlue);
    
    public static ManagedColor LightSlateGray => Get(SrgbColors.LightSlateGray);
    
    public static ManagedColor LightSteelBlue => Get(SrgbColors.LightSteelBlue);
    
    public static ManagedColor LightYellow => Get(SrgbColors.LightYellow);
    
    public static ManagedColor Lime => Get(SrgbColors.Lime);
    
    public static ManagedColor LimeGreen => Get(SrgbColors.LimeGreen);
    
    public static ManagedColor Linen => Get(SrgbColors.Linen);
    
    public static ManagedColor Magenta => Get(SrgbColors.Magenta);
    
    public static ManagedColor Maroon => Get(SrgbColors.Maroon);
    
    public static ManagedColor MediumAquamarine => Get(SrgbColors.MediumAquamarine);
    
    public static ManagedColor MediumBlue => Get(SrgbColors.MediumBlue);
    
    public static ManagedColor MediumOrchid => Get(SrgbColors.MediumOrchid);
    
    public static ManagedColor MediumPurple => Get(SrgbColors.MediumPurple);
    
    public static ManagedColor MediumSeaGreen => Get(SrgbColors.MediumSeaGreen);
    
    public static ManagedColor MediumSlateBlue => Get(SrgbColors.MediumSlateBlue);
    
    public static ManagedColor MediumSpringGreen => Get(SrgbColors.MediumSpringGreen);
    
    public static ManagedColor MediumTurquoise => Get(SrgbColors.MediumTurquoise);
    
    public static ManagedColor MediumVioletRed => Get(SrgbColors.MediumVioletRed);
    
    public static ManagedColor MidnightBlue => Get(SrgbColors.MidnightBlue);
    
    public static ManagedColor MintCream => Get(SrgbColors.MintCream);
    
    public static ManagedColor MistyRose => Get(SrgbColors.MistyRose);
    
    public static ManagedColor Moccasin => Get(SrgbColors.Moccasin);
    
    public static ManagedColor NavajoWhite => Get(SrgbColors.NavajoWhite);
    
    public static ManagedColor Navy => Get(SrgbColors.Navy);
    
    public static ManagedColor OldLace => Get(SrgbColors.OldLace);
    
    public static ManagedColor Olive => Get(SrgbColors.Olive);
    
    public static ManagedColor OliveDrab => Get(SrgbColors.OliveDrab);
    
    public static ManagedColor Orange => Get(SrgbColors.Orange);
    
    public static ManagedColor OrangeRed => Get(SrgbColors.OrangeRed);
    
    public static ManagedColor Orchid => Get(SrgbColors.Orchid);
    
    public static ManagedColor PaleGoldenrod => Get(SrgbColors.PaleGoldenrod);
    
    public static ManagedColor PaleGreen => Get(SrgbColors.PaleGreen);
    
    public static ManagedColor PaleTurquoise => Get(SrgbColors.PaleTurquoise);
    
    public static ManagedColor PaleVioletRed => Get(SrgbColors.PaleVioletRed);
    
    public static ManagedColor PapayaWhip => Get(SrgbColors.PapayaWhip);
    
    public static ManagedColor PeachPuff => Get(SrgbColors.PeachPuff);
    
    public static ManagedColor Peru => Get(SrgbColors.Peru);
    
    public static ManagedColor Pink => Get(SrgbColors.Pink);
    
    public static ManagedColor Plum => Get(SrgbColors.Plum);
    
    public static ManagedColor PowderBlue => Get(SrgbColors.PowderBlue);
    
    public static ManagedColor Purple => Get(SrgbColors.Purple);
    
    public static ManagedColor Red => Get(SrgbColors.Red);
    
    public static ManagedColor RosyBrown => Get(SrgbColors.RosyBrown);
    
    public static ManagedColor RoyalBlue => Get(SrgbColors.RoyalBlue);
    
    public static ManagedColor SaddleBrown => Get(SrgbColors.SaddleBrown);
    
    public static ManagedColor Salmon => Get(SrgbColors.Salmon);
    
    public static ManagedColor SandyBrown => Get(SrgbColors.SandyBrown);
    
    public static ManagedColor SeaGreen => Get(SrgbColors.SeaGreen);
    
    public static ManagedColor SeaShell => Get(SrgbColors.SeaShell);
    
    public static ManagedColor Sienna => Get(SrgbColors.Sienna);
    
    public static ManagedColor Silver => Get(SrgbColors.Silver);
    
    public static ManagedColor SkyBlue => Get(SrgbColors.SkyBlue);
    
    public static ManagedColor SlateBlue => Get(SrgbColors.SlateBlue);
    
    public static ManagedColor SlateGray => Get(SrgbColors.SlateGray);
    
    public static ManagedColor Snow => Get(SrgbColors.Snow);
    
    public static ManagedColor SpringGreen => Get(SrgbColors.SpringGreen);
    
    public static ManagedColor SteelBlue => Get(SrgbColors.SteelBlue);
    
    public static ManagedColor Tan => Get(SrgbColors.Tan);
    
    public static ManagedColor Teal => Get(SrgbColors.Teal);
    
    public static ManagedColor Thistle => Get(SrgbColors.Thistle);
    
    public static ManagedColor Tomato => Get(SrgbColors.Tomato);
    
    /// <summary>
    /// Transparent goes through the same Get path as every other color; nothing in this class
    /// treats it differently.
    /// </summary>
    public static ManagedColor Transparent => Get(SrgbColors.Transparent);
    
    public static ManagedColor Turquoise => Get(SrgbColors.Turquoise);
    
    public static ManagedColor Violet => Get(SrgbColors.Violet);
    
    public static ManagedColor Wheat => Get(SrgbColors.Wheat);
    
    /// <summary>
    /// Reading these properties from many threads needs no locking here, because the only shared
    /// state is the concurrent dictionary.
    /// </summary>
    public static ManagedColor White => Get(SrgbColors.White);
    
    public static ManagedColor WhiteSmoke => Get(SrgbColors.WhiteSmoke);
    
    public static ManagedColor Yellow => Get(SrgbColors.Yellow);
    
    /// <summary>
    /// A new named color needs only a property of this form; Get adds it to the cache on first read
    /// with no other registration.
    /// </summary>
    public static ManagedColor YellowGreen => Get(SrgbColors.YellowGreen);
}
