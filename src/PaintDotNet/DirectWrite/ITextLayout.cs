/*
 * Defines the managed view of a native DirectWrite text layout (IDWriteTextLayout4 through the
 * alias), plus enums whose members copy the matching DWRITE_* constants, so a cast to or from the
 * native type keeps each number. A layout is built over one string and laid out within MaxWidth
 * and MaxHeight, and metrics and hit tests then describe that result. Formatting is stored per
 * text range: a Set call covers a start and a length, and a Get call returns the value at one
 * position plus the run over which that value holds. Draw walks the laid-out text and feeds an
 * ITextRenderer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DWRITE_INFORMATIONAL_STRING_ID;
using static TerraFX.Interop.DirectX.DWRITE_NUMBER_SUBSTITUTION_METHOD;
using static TerraFX.Interop.DirectX.DWRITE_PAINT_ATTRIBUTES;
using static TerraFX.Interop.DirectX.DWRITE_PAINT_FEATURE_LEVEL;
using static TerraFX.Interop.DirectX.DWRITE_PAINT_TYPE;
using static TerraFX.Interop.DirectX.DWRITE_TEXT_ALIGNMENT;
using static TerraFX.Interop.DirectX.DWRITE_PARAGRAPH_ALIGNMENT;
using static TerraFX.Interop.DirectX.DWRITE_WORD_WRAPPING;
using static TerraFX.Interop.DirectX.DWRITE_READING_DIRECTION;
using static TerraFX.Interop.DirectX.DWRITE_TRIMMING_GRANULARITY;
using static TerraFX.Interop.DirectX.DWRITE_VERTICAL_GLYPH_ORIENTATION;
using static TerraFX.Interop.DirectX.DWRITE_OPTICAL_ALIGNMENT;
using static TerraFX.Interop.DirectX.DWRITE_OUTLINE_THRESHOLD;
using static TerraFX.Interop.DirectX.DWRITE_LINE_SPACING_METHOD;

using IDWriteTextLayout = TerraFX.Interop.DirectX.IDWriteTextLayout4;

namespace PaintDotNet.DirectWrite;

[NativeInterface<IDWriteTextLayout>]
public partial interface ITextLayout
    : ITextFormat
{
    internal bool HasText { get; }

    /// <summary>
    /// Positions taken by the hit tests and range methods index this string in UTF-16 code units,
    /// so a character outside the Basic Multilingual Plane occupies two positions.
    /// </summary>
    internal string Text { get; }

    internal void InitializeText(string text);

    /// <summary>
    /// Narrowest width the text can take without breaking inside a word, a lower bound when
    /// shrinking a box to fit.
    /// </summary>
    float MinWidth { get; }

    float MaxHeight { get; set; }

    /// <summary>
    /// Changing either bound lays the text out again, so metrics and hit tests read afterwards
    /// reflect the new size, and a narrower MaxWidth can add lines.
    /// </summary>
    float MaxWidth { get; set; }

    TextMetrics Metrics { get; }

    /// <summary>
    /// Distances from each edge of the layout box to the ink; a positive side means glyphs extend
    /// past the box there and would be clipped by a surface sized only to Metrics.
    /// </summary>
    OverhangMetrics OverhangMetrics { get; }

    /// <summary>
    /// One entry per glyph cluster in text order; a cluster can cover several code units, such as a
    /// surrogate pair, so the count can be below the text length.
    /// </summary>
    IReadOnlyList<ClusterMetrics> GetClusterMetrics();

    /// <summary>
    /// One entry per line, so a paragraph that wraps at MaxWidth yields several entries.
    /// </summary>
    IReadOnlyList<LineMetrics> GetLineMetrics();

    /// <summary>
    /// Resolves a point relative to the layout origin to the nearest text position and side of its
    /// cluster; points outside the text still snap to the nearest position.
    /// </summary>
    HitTestPointResult HitTestPoint(Point2Float point);

    /// <summary>
    /// Inverse of HitTestPoint: gives the caret location for a position, taken from the cluster's
    /// trailing edge when isTrailingHit is true, that is, after the character instead of before it.
    /// </summary>
    HitTestTextPositionResult HitTestTextPosition(int textPosition, bool isTrailingHit);

    /// <summary>
    /// Returns one entry per contiguous rectangle, so a range crossing a line break or a change of
    /// reading direction yields several; originPoint is added to each of them.
    /// </summary>
    IReadOnlyList<HitTestMetrics> HitTestTextRange(TextRange textRange, Point2Float originPoint);

    /// <summary>
    /// Calls the renderer's DrawGlyphRun, DrawUnderline, DrawStrikethrough and DrawInlineObject
    /// while walking the text, passing clientDrawingContext through unchanged.
    /// </summary>
    void Draw(object? clientDrawingContext, ITextRenderer renderer, Point2Float origin);

    // Layout Modifiers

    void InvalidateLayout();

    // Drawing Effect Modifiers

    CharacterSpacing GetCharacterSpacing(int currentPosition, out TextRange textRange);

    /// <summary>
    /// The Get/Set pairs below share one pattern: for "Hello world" (11 code units), after
    /// SetFontWeight over start 6, length 5, GetFontWeight(0) returns the earlier weight with range
    /// start 0, length 6, and GetFontWeight(6) returns the new weight with start 6, length 5. To
    /// visit every run, query again at start plus length.
    /// </summary>
    void SetCharacterSpacing(TextRange textRange, CharacterSpacing characterSpacing);

    /// <summary>
    /// The layout does not interpret this object; it is handed back as clientDrawingEffect in the
    /// ITextRenderer calls for glyphs inside the range.
    /// </summary>
    IObjectRef? GetDrawingEffect(int currentPosition, out TextRange textRange);

    void SetDrawingEffect(TextRange textRange, IObjectRef? drawingEffect);

    IFontCollection GetFontCollection(int currentPosition, out TextRange textRange);

    void SetFontCollection(TextRange textRange, IFontCollection? fontCollection);

    /// <summary>
    /// The family name is looked up in the font collection set at the same position.
    /// </summary>
    string GetFontFamilyName(int currentPosition, out TextRange textRange);

    void SetFontFamilyName(TextRange textRange, string fontFamilyName);

    float GetFontSize(int currentPosition, out TextRange textRange);

    void SetFontSize(TextRange textRange, float fontSize);

    FontStretch GetFontStretch(int currentPosition, out TextRange textRange);

    void SetFontStretch(TextRange textRange, FontStretch fontStretch);

    FontStyle GetFontStyle(int currentPosition, out TextRange textRange);

    void SetFontStyle(TextRange textRange, FontStyle fontStyle);

    FontWeight GetFontWeight(int currentPosition, out TextRange textRange);

    void SetFontWeight(TextRange textRange, FontWeight fontWeight);

    IInlineObject? GetInlineObject(int currentPosition, out TextRange textRange);

    /// <summary>
    /// An inline object takes the place of the characters in its range and is painted through
    /// ITextRenderer.DrawInlineObject.
    /// </summary>
    void SetInlineObject(TextRange textRange, IInlineObject? inlineObject);

    string GetLocaleName(int currentPosition, out TextRange textRange);

    void SetLocaleName(TextRange textRange, string? localeName);

    bool GetPairKerning(int currentPosition, out TextRange textRange);

    void SetPairKerning(TextRange textRange, bool isPairKerningEnabled);

    bool GetStrikethrough(int currentPosition, out TextRange textRange);

    /// <summary>
    /// A range marked here makes Draw also call the renderer's DrawStrikethrough for it.
    /// </summary>
    void SetStrikethrough(TextRange textRange, bool hasStrikethrough);

    ITypography? GetTypography(int currentPosition, out TextRange textRange);

    /// <summary>
    /// Applies the OpenType features collected in an ITypography to the range.
    /// </summary>
    void SetTypography(TextRange textRange, ITypography? typography);

    bool GetUnderline(int currentPosition, out TextRange textRange);

    /// <summary>
    /// A range marked here makes Draw also call the renderer's DrawUnderline for it.
    /// </summary>
    void SetUnderline(TextRange textRange, bool hasUnderline);
}

/// <summary>
/// Keys for a font's informational strings; the last three members are second names that share the
/// values of earlier members.
/// </summary>
public enum InformationalStringID
{
    None = DWRITE_INFORMATIONAL_STRING_NONE,
    CopyrightNotice = DWRITE_INFORMATIONAL_STRING_COPYRIGHT_NOTICE,
    VersionStrings = DWRITE_INFORMATIONAL_STRING_VERSION_STRINGS,
    Trademark = DWRITE_INFORMATIONAL_STRING_TRADEMARK,
    Manufacturer = DWRITE_INFORMATIONAL_STRING_MANUFACTURER,
    Designer = DWRITE_INFORMATIONAL_STRING_DESIGNER,
    DesignerUrl = DWRITE_INFORMATIONAL_STRING_DESIGNER_URL,
    Description = DWRITE_INFORMATIONAL_STRING_DESCRIPTION,
    FontVendorUrl = DWRITE_INFORMATIONAL_STRING_FONT_VENDOR_URL,
    LicenseDescription = DWRITE_INFORMATIONAL_STRING_LICENSE_DESCRIPTION,
    LicenseInfoUrl = DWRITE_INFORMATIONAL_STRING_LICENSE_INFO_URL,
    Win32FamilyNames = DWRITE_INFORMATIONAL_STRING_WIN32_FAMILY_NAMES,
    Win32SubfamilyNames = DWRITE_INFORMATIONAL_STRING_WIN32_SUBFAMILY_NAMES,
    TypographicFamilyNames = DWRITE_INFORMATIONAL_STRING_TYPOGRAPHIC_FAMILY_NAMES,
    TypographicSubfamilyNames = DWRITE_INFORMATIONAL_STRING_TYPOGRAPHIC_SUBFAMILY_NAMES,
    SampleText = DWRITE_INFORMATIONAL_STRING_SAMPLE_TEXT,
    FullName = DWRITE_INFORMATIONAL_STRING_FULL_NAME,
    PostscriptName = DWRITE_INFORMATIONAL_STRING_POSTSCRIPT_NAME,
    PostscriptCidName = DWRITE_INFORMATIONAL_STRING_POSTSCRIPT_CID_NAME,
    WeightStretchStyleFamilyName = DWRITE_INFORMATIONAL_STRING_WEIGHT_STRETCH_STYLE_FAMILY_NAME,
    DesignScriptLanguageTag = DWRITE_INFORMATIONAL_STRING_DESIGN_SCRIPT_LANGUAGE_TAG,
    SupportedScriptLanguageTag = DWRITE_INFORMATIONAL_STRING_SUPPORTED_SCRIPT_LANGUAGE_TAG,

    // enum duplication for easier cross-referencing to the MSDN documentation
    PreferredFamilyNames = TypographicFamilyNames,
    PreferredSubfamilyNames = TypographicSubfamilyNames,
    /// <summary>
    /// Has the same number as WeightStretchStyleFamilyName, so Enum.ToString on that value may
    /// print either name.
    /// </summary>
    WwsFamilyName = WeightStretchStyleFamilyName,
};

internal enum NumberSubstitutionMethod
{
    FromCulture = DWRITE_NUMBER_SUBSTITUTION_METHOD_FROM_CULTURE,
    Contextual = DWRITE_NUMBER_SUBSTITUTION_METHOD_CONTEXTUAL,
    None = DWRITE_NUMBER_SUBSTITUTION_METHOD_NONE,
    National = DWRITE_NUMBER_SUBSTITUTION_METHOD_NATIONAL,
    Traditional = DWRITE_NUMBER_SUBSTITUTION_METHOD_TRADITIONAL,
}

[Flags]
internal enum PaintAttributes
{
    None = DWRITE_PAINT_ATTRIBUTES_NONE,
    UsesPalette = DWRITE_PAINT_ATTRIBUTES_USES_PALETTE,
    UsesTextColor = DWRITE_PAINT_ATTRIBUTES_USES_TEXT_COLOR,
}

internal enum PaintFeatureLevel
{
    None = DWRITE_PAINT_FEATURE_LEVEL_NONE,
    ColrV0 = DWRITE_PAINT_FEATURE_LEVEL_COLR_V0,
    ColrV1 = DWRITE_PAINT_FEATURE_LEVEL_COLR_V1,
}

internal enum PaintType
{
    None = DWRITE_PAINT_TYPE_NONE,
    Layers = DWRITE_PAINT_TYPE_LAYERS,
    SolidGlyph = DWRITE_PAINT_TYPE_SOLID_GLYPH,
    Solid = DWRITE_PAINT_TYPE_SOLID,
    LinearGradient = DWRITE_PAINT_TYPE_LINEAR_GRADIENT,
    RadialGradient = DWRITE_PAINT_TYPE_RADIAL_GRADIENT,
    SweepGradient = DWRITE_PAINT_TYPE_SWEEP_GRADIENT,
    Glyph = DWRITE_PAINT_TYPE_GLYPH,
    ColorGlyph = DWRITE_PAINT_TYPE_COLOR_GLYPH,
    Transform = DWRITE_PAINT_TYPE_TRANSFORM,
    Composite = DWRITE_PAINT_TYPE_COMPOSITE,
}

/// <summary>
/// Leading and Trailing follow the reading direction, so with RightToLeft, Leading puts text
/// against the right edge.
/// </summary>
public enum TextAlignment
{
    Leading = DWRITE_TEXT_ALIGNMENT_LEADING,
    Trailing = DWRITE_TEXT_ALIGNMENT_TRAILING,
    Center = DWRITE_TEXT_ALIGNMENT_CENTER,
    Justified = DWRITE_TEXT_ALIGNMENT_JUSTIFIED
}

/// <summary>
/// Placement along the flow direction within MaxHeight: for horizontal text Near is the top and Far
/// the bottom.
/// </summary>
public enum ParagraphAlignment
{
    Near = DWRITE_PARAGRAPH_ALIGNMENT_NEAR,
    Far = DWRITE_PARAGRAPH_ALIGNMENT_FAR,
    Center = DWRITE_PARAGRAPH_ALIGNMENT_CENTER,
}

public enum WordWrapping
{
    Wrap = DWRITE_WORD_WRAPPING_WRAP,
    NoWrap = DWRITE_WORD_WRAPPING_NO_WRAP,
    EmergencyBreak = DWRITE_WORD_WRAPPING_EMERGENCY_BREAK,
    WholeWord = DWRITE_WORD_WRAPPING_WHOLE_WORD,
    Character = DWRITE_WORD_WRAPPING_CHARACTER,
}

public enum ReadingDirection
{
    LeftToRight = DWRITE_READING_DIRECTION_LEFT_TO_RIGHT,
    RightToLeft = DWRITE_READING_DIRECTION_RIGHT_TO_LEFT,
    TopToBottom = DWRITE_READING_DIRECTION_TOP_TO_BOTTOM,
    BottomToTop = DWRITE_READING_DIRECTION_BOTTOM_TO_TOP,
}

public enum TrimmingGranularity
{
    None = DWRITE_TRIMMING_GRANULARITY_NONE,
    Character = DWRITE_TRIMMING_GRANULARITY_CHARACTER,
    Word = DWRITE_TRIMMING_GRANULARITY_WORD,
};

public enum VerticalGlyphOrientation
{
    /// <summary> The rotation of glyphs depends on script and horizontal/vertical metric availability,
    /// as described in <see href="https://learn.microsoft.com/en-us/windows/win32/api/dwrite_3/ne-dwrite_3-dwrite_vertical_glyph_orientation">DWRITE_VERTICAL_GLYPH_ORIENTATION_DEFAULT</see>. </summary>
    Default = DWRITE_VERTICAL_GLYPH_ORIENTATION_DEFAULT,

    /// <summary> Glyphs are always stacked up, one glyph per character, before rotation that is determined by flow direction.
    /// It disables glyph orientation callback function even if it is specified for a drawing context. </summary>
    Stacked = DWRITE_VERTICAL_GLYPH_ORIENTATION_STACKED
}

public enum OpticalAlignment
{
    None = DWRITE_OPTICAL_ALIGNMENT_NONE,
    NoSideBearings = DWRITE_OPTICAL_ALIGNMENT_NO_SIDE_BEARINGS
}

public enum OutlineThreshold
{
    Antialiased = DWRITE_OUTLINE_THRESHOLD_ANTIALIASED,
    Aliased = DWRITE_OUTLINE_THRESHOLD_ALIASED
}

public enum LineSpacingMethod
{
    Default = DWRITE_LINE_SPACING_METHOD_DEFAULT,
    Uniform = DWRITE_LINE_SPACING_METHOD_UNIFORM,
    Proportional = DWRITE_LINE_SPACING_METHOD_PROPORTIONAL,
}
