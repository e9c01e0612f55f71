using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// Represents one font of a font family: its weight, stretch and style, its metrics, and the face
/// it is drawn with.
/// </summary>
// Members as implemented by DWriteFont.
[NativeInterface(typeof(IDWriteFont))]
public interface IFont
    : IObjectRef
{
    /// <summary>
    /// The names of the face within its family (such as "Bold Italic"), in each locale the font
    /// has them in.
    /// </summary>
    ILocalizedStrings FaceNames { get; }

    IFontFamily FontFamily { get; }

    FontMetrics Metrics { get; }

    FontSimulations Simulations { get; }

    FontStretch Stretch { get; }

    FontStyle Style { get; }

    FontWeight Weight { get; }

    /// <summary>
    /// True for a symbol font, whose characters map to symbols rather than to text.
    /// </summary>
    bool IsSymbolFont { get; }

    /// <summary>
    /// Whether the font has a glyph for the Unicode code point <paramref name="ucs4Value"/>.
    /// </summary>
    bool HasCharacter(uint ucs4Value);

    /// <summary>
    /// The strings of the given kind (copyright, designer, ...), or null when the font has none.
    /// </summary>
    ILocalizedStrings? TryGetInformationalStrings(InformationalStringID informationalStringID);

    IFontFace CreateFontFace();
}
