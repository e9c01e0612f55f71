/*
 * Draws status strip item text once into an offscreen bitmap, then copies that bitmap on later
 * paints instead of drawing the text again. Each ToolStrip keeps a single cached entry whose key
 * holds every input to the text drawing. When a paint's key differs from the stored one, the base
 * renderer draws the text into a bitmap taken from the strip's own bitmap cache, and the entry is
 * replaced. A theme config change empties the table, so text is redrawn under the new theme.
 */
namespace PaintDotNet.Controls;

using PaintDotNet.Collections;
using PaintDotNet.DirectWrite;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.VisualStyling;
using PaintDotNet.Windows.DirectWrite;
using PaintDotNet.UI.Media;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using D2D1 = PaintDotNet.Direct2D1;

internal sealed class PdnStatusStripRenderer
    : PdnToolStripRenderer
    , IOnThemeConfigChanged // to clear our text cache when theme config changes
{
    /// <summary>
    /// Weak keys let a ToolStrip be collected along with its entry, and each strip holds only the
    /// entry for the last item text it rendered.
    /// </summary>
    private readonly ConditionalWeakTable<ToolStrip, ItemTextCacheEntry> renderItemTextCache = new();

    void IOnThemeConfigChanged.OnThemeConfigChanged()
    {
        this.renderItemTextCache.Clear();
    }

    /// <summary>
    /// Record struct equality compares every field, so any change in clip, colors, text, font,
    /// format or extents forces a redraw; extents are kept as a snapshot rather than the caller's
    /// list.
    /// </summary>
    private record struct ItemTextKey(
        RectInt32 VisibleClipBounds,
        Type ItemType,
        RectInt32 ItemContentRectangle,
        Color ItemForeColor,
        Color BackColor,
        bool ItemEnabled,
        string Text,
        RectInt32 TextRectangle,
        SizedFontProperties TextFont,
        TextFormatFlags TextFormat,
        IListSnapshot<TextFormattingExtent> TextFormattingExtents);

    private record struct ItemTextValue(
        RectInt32 Bounds,
        ILockedBitmap<ColorBgr32> Bitmap);

    private sealed record ItemTextCacheEntry(
        ItemTextKey Key,
        ItemTextValue Value);

    protected override unsafe void OnRenderItemText(PaintDotNet.Direct2D1.IDrawingContext dc, Type itemType, RectInt32 itemContentRectangle, Color itemForeColor, Color? backColor, bool itemEnabled, string text, RectInt32 textRectangle, SizedFontProperties textFont, TextFormatFlags textFormat, IReadOnlyList<TextFormattingExtent>? textFormattingExtents, ref RectInt32 blackBoxRect)
    {
        var visibleClipBounds = dc.VisbleClipBounds;

        // Clamping to the visible clip keeps the key and the bitmap size limited to the part that
        // can actually be seen.
        itemContentRectangle = itemContentRectangle.Clamp(visibleClipBounds);
        textRectangle = textRectangle.Clamp(visibleClipBounds);
        // Resolving a null back color here gives the key a concrete color to compare.
        backColor ??= this.ToolStrip.BackColor;

        var newKey = new ItemTextKey(visibleClipBounds, itemType, itemContentRectangle, itemForeColor, backColor.Value, itemEnabled, text, textRectangle, textFont, textFormat, textFormattingExtents.AsSnapshot());

        if (!this.renderItemTextCache.TryGetValue(this.ToolStrip, out var entry) || newKey != entry.Key)
        {
            // The string id covers only text, fore color, type, back color and text size, so items
            // that share those values are served from the same strip-level bitmap slot.
            var newBitmap = this.ToolStrip.GetCachedOrCreateBitmap(
                text + "~" + itemForeColor + "~" + itemType + "~" + backColor + "~" + textRectangle.Size.ToString(),
                itemContentRectangle.Size,
                () => default,
                (id, result, existingBounds, existingBitmap) =>
                {
                    // draw new text
                    RectInt32 blackBoxRect0 = default;
                    // The base renderer draws onto a transparent white clear, and its black box
                    // output is discarded.
                    result.Draw(
                        dc => base.OnRenderItemText(
                            dc,
                            newKey.ItemType,
                            newKey.ItemContentRectangle,
                            newKey.ItemForeColor,
                            newKey.BackColor,
                            newKey.ItemEnabled,
                            newKey.Text,
                            newKey.TextRectangle,
                            newKey.TextFont,
                            newKey.TextFormat,
                            newKey.TextFormattingExtents,
                            ref blackBoxRect0),
                        RgbaF.FromBgrF(1f, 1f, 1f, 0f));

                    return (result.Bounds, result.Bitmap);
                });

            entry = new ItemTextCacheEntry(newKey, new ItemTextValue(newBitmap.Bounds, newBitmap.Bitmap));
            this.renderItemTextCache.AddOrUpdate(this.ToolStrip, entry);
        }

        // The bitmap was created at itemContentRectangle's size, so nearest neighbor copies pixels
        // one to one with no scaling.
        dc.DrawBitmap(
            entry.Value.Bitmap,
            entry.Value.Bounds,
            itemContentRectangle,
            1f,
            D2D1.BitmapInterpolationMode.NearestNeighbor);

        // Callers receive the clamped text rectangle as the black box, not a measured text extent.
        blackBoxRect = textRectangle;
    }
}
