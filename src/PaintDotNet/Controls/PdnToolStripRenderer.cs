using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.Drawing;
using PaintDotNet.Rendering;
using PaintDotNet.UI.Media;
using PaintDotNet.VisualStyling;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Controls;

/// <summary>
/// The renderer of the program's menus and tool strips (the context menus of the rich text box
/// and the list view, the status strip through PdnStatusStripRenderer). It draws as the Windows
/// Forms professional renderer, with square edges, in the colours of the program's theme (the
/// themed look's colour scheme, or the system's colours in the classic look), and draws its items'
/// text with DirectWrite through the OnRenderItemText overload that takes a drawing context, which
/// a subclass may override (the status strip caches its labels' text).
/// </summary>
internal class PdnToolStripRenderer
    : ToolStripProfessionalRenderer
{
    public PdnToolStripRenderer()
        : base(new ThemedColorTable())
    {
        this.RoundedEdges = false;
    }

    /// <summary>
    /// The strip being drawn (set at each item's text, whose drawing may need the strip's colours
    /// or resources).
    /// </summary>
    protected ToolStrip ToolStrip { get; private set; } = null!;

    protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
    {
        ToolStripItem item = e.Item;
        string text = e.Text ?? string.Empty;

        if (text.Length == 0 || e.TextRectangle.Width <= 0 || e.TextRectangle.Height <= 0)
        {
            return;
        }

        this.ToolStrip = e.ToolStrip ?? item.Owner!;
        Rectangle itemContentRectangle = item.ContentRectangle;
        Color foreColor = item.Enabled ? e.TextColor : ThemedColorTable.DisabledTextColor;
        Color? backColor = item.BackColor.A == 255 ? item.BackColor : null;
        SizedFontProperties textFont = (e.TextFont ?? item.Font).ConvertToSizedFontProperties();

        using Direct2DFactoryPoolTicket d2dFactoryTicket = Direct2DFactory.Use();

        // The text is drawn into the item's content rectangle, blended over the background the
        // renderer has already drawn there.
        DrawingContextUtil.Draw(
            d2dFactoryTicket.Ref,
            e.Graphics,
            itemContentRectangle,
            true,
            dc =>
            {
                RectInt32 blackBoxRect = default;
                OnRenderItemText(
                    dc,
                    item.GetType(),
                    itemContentRectangle,
                    foreColor,
                    backColor,
                    item.Enabled,
                    text,
                    e.TextRectangle,
                    textFont,
                    e.TextFormat,
                    null,
                    ref blackBoxRect);
            });
    }

    /// <summary>
    /// Draws an item's text into its text rectangle (in the strip's coordinates) with the font,
    /// colour and format flags given (alignment, prefix handling, ellipsis), and reports the
    /// rectangle it drew into in <paramref name="blackBoxRect"/>. The back colour, when the item
    /// has its own, is what the text is drawn over.
    /// </summary>
    protected virtual void OnRenderItemText(
        IDrawingContext dc,
        Type itemType,
        RectInt32 itemContentRectangle,
        Color itemForeColor,
        Color? backColor,
        bool itemEnabled,
        string text,
        RectInt32 textRectangle,
        SizedFontProperties textFont,
        TextFormatFlags textFormat,
        IReadOnlyList<TextFormattingExtent>? textFormattingExtents,
        ref RectInt32 blackBoxRect)
    {
        if (backColor is Color back)
        {
            dc.FillRectangle((RectDouble)itemContentRectangle, new SolidColorBrush(back));
        }

        HotkeyRenderMode hotkeyRenderMode = textFormat.HasFlag(TextFormatFlags.NoPrefix)
            ? HotkeyRenderMode.Ignore
            : textFormat.HasFlag(TextFormatFlags.HidePrefix) ? HotkeyRenderMode.Hide : HotkeyRenderMode.Show;

        TextLayout textLayout = textFormattingExtents is null
            ? UIText.CreateLayout(dc, text, textFont, null, hotkeyRenderMode, textRectangle.Width, textRectangle.Height)
            : UIText.CreateLayout(dc, text, textFont, textFormattingExtents, null, hotkeyRenderMode, textRectangle.Width, textRectangle.Height);

        textLayout.TextAlignment =
            textFormat.HasFlag(TextFormatFlags.HorizontalCenter) ? PaintDotNet.DirectWrite.TextAlignment.Center
            : textFormat.HasFlag(TextFormatFlags.Right) ? PaintDotNet.DirectWrite.TextAlignment.Trailing
            : PaintDotNet.DirectWrite.TextAlignment.Leading;

        textLayout.ParagraphAlignment =
            textFormat.HasFlag(TextFormatFlags.VerticalCenter) ? ParagraphAlignment.Center
            : textFormat.HasFlag(TextFormatFlags.Bottom) ? ParagraphAlignment.Far
            : ParagraphAlignment.Near;

        if (textFormat.HasFlag(TextFormatFlags.SingleLine) || !textFormat.HasFlag(TextFormatFlags.WordBreak))
        {
            textLayout.WordWrapping = WordWrapping.NoWrap;
        }

        Color color = itemEnabled ? itemForeColor : ThemedColorTable.DisabledTextColor;
        dc.DrawTextLayout(textRectangle.X, textRectangle.Y, textLayout, new SolidColorBrush(color), DrawTextOptions.EnableColorFont);
        blackBoxRect = textRectangle;
    }

    /// <summary>
    /// The professional renderer's colours taken from the program's theme: in the themed look,
    /// the colour scheme's form, content, border and separator colours, with the system's
    /// highlight for the selected and pressed items; in the classic look, the system's colours.
    /// </summary>
    private sealed class ThemedColorTable
        : ProfessionalColorTable
    {
        private static bool IsThemed => ThemeConfig.EffectiveTheme == PdnTheme.Aero;

        public static Color DisabledTextColor => IsThemed && AeroColors.IsDark ? Color.FromArgb(128, 128, 128) : SystemColors.GrayText;

        private static Color Themed(Color aero, Color classic) => IsThemed ? aero : classic;

        private static Color Highlight(int alpha) => IsThemed
            ? Color.FromArgb(alpha, SystemColors.Highlight)
            : SystemColors.Highlight;

        public override Color ToolStripGradientBegin => Themed(AeroColors.FormBackColor, SystemColors.Control);
        public override Color ToolStripGradientMiddle => Themed(AeroColors.FormBackColor, SystemColors.Control);
        public override Color ToolStripGradientEnd => Themed(AeroColors.FormBackColor, SystemColors.Control);
        public override Color ToolStripBorder => Themed(AeroColors.BorderOuterColor, SystemColors.ControlDark);
        public override Color ToolStripDropDownBackground => Themed(AeroColors.ContentBackColor, SystemColors.Menu);
        public override Color ToolStripContentPanelGradientBegin => Themed(AeroColors.FormBackColor, SystemColors.Control);
        public override Color ToolStripContentPanelGradientEnd => Themed(AeroColors.FormBackColor, SystemColors.Control);
        public override Color StatusStripGradientBegin => Themed(AeroColors.FormBackColor, SystemColors.Control);
        public override Color StatusStripGradientEnd => Themed(AeroColors.FormBackColor, SystemColors.Control);
        public override Color MenuStripGradientBegin => Themed(AeroColors.FormBackColor, SystemColors.Control);
        public override Color MenuStripGradientEnd => Themed(AeroColors.FormBackColor, SystemColors.Control);
        public override Color MenuBorder => Themed(AeroColors.BorderOuterColor, SystemColors.ControlDark);
        public override Color MenuItemBorder => Themed(Color.FromArgb(160, SystemColors.Highlight), SystemColors.Highlight);
        public override Color MenuItemSelected => Highlight(48);
        public override Color MenuItemSelectedGradientBegin => Highlight(48);
        public override Color MenuItemSelectedGradientEnd => Highlight(48);
        public override Color MenuItemPressedGradientBegin => Themed(AeroColors.ContentBackColor, SystemColors.Menu);
        public override Color MenuItemPressedGradientMiddle => Themed(AeroColors.ContentBackColor, SystemColors.Menu);
        public override Color MenuItemPressedGradientEnd => Themed(AeroColors.ContentBackColor, SystemColors.Menu);
        public override Color ImageMarginGradientBegin => Themed(AeroColors.ContentBackColor, SystemColors.Menu);
        public override Color ImageMarginGradientMiddle => Themed(AeroColors.ContentBackColor, SystemColors.Menu);
        public override Color ImageMarginGradientEnd => Themed(AeroColors.ContentBackColor, SystemColors.Menu);
        public override Color ButtonSelectedHighlight => Highlight(48);
        public override Color ButtonSelectedGradientBegin => Highlight(48);
        public override Color ButtonSelectedGradientMiddle => Highlight(48);
        public override Color ButtonSelectedGradientEnd => Highlight(48);
        public override Color ButtonSelectedBorder => Themed(Color.FromArgb(160, SystemColors.Highlight), SystemColors.Highlight);
        public override Color ButtonPressedGradientBegin => Highlight(96);
        public override Color ButtonPressedGradientMiddle => Highlight(96);
        public override Color ButtonPressedGradientEnd => Highlight(96);
        public override Color ButtonCheckedGradientBegin => Highlight(72);
        public override Color ButtonCheckedGradientMiddle => Highlight(72);
        public override Color ButtonCheckedGradientEnd => Highlight(72);
        public override Color SeparatorDark => Themed(AeroColors.SeparatorLineLineColor, SystemColors.ControlDark);
        public override Color SeparatorLight => Themed(AeroColors.ContentBackColor, SystemColors.ControlLightLight);
        public override Color GripDark => Themed(AeroColors.SeparatorLineLineColor, SystemColors.ControlDark);
        public override Color GripLight => Themed(AeroColors.ContentBackColor, SystemColors.ControlLightLight);
    }
}
