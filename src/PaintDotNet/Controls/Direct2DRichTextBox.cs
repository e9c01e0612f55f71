/*
 * A read-only, multiline text viewer drawn with Direct2D and DirectWrite, with mouse selection,
 * copying, clickable http/https links, zoom and scrolling. The text is turned into a DirectWrite
 * layout that is cached for one layout width. Measuring, hit testing and keeping the top line in
 * view on zoom all borrow references to that cached layout, so any change to text, font, zoom,
 * wrapping or links must drop it first. Each layout pass measures the content, decides which
 * scrollbars to show and clamps the scroll offsets. Scrolling from keys, wheel, autoscroll timer
 * and scrollbars goes through SetScrollOffset, and the selection is held as an anchor and caret
 * pair of character indexes.
 */
using PaintDotNet.Clipboard;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.Drawing;
using PaintDotNet.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.Input;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNet.UI.Media;
using PaintDotNet.VisualStyling;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IDeviceContext = PaintDotNet.Direct2D1.IDeviceContext;
using SystemColors = System.Drawing.SystemColors;

namespace PaintDotNet.Controls;
using TextAlignment = PaintDotNet.DirectWrite.TextAlignment;

internal sealed partial class Direct2DRichTextBox
    : InternalDirect2DControlHW
    , IMouseHWheelSink
    , IOnThemeConfigChanged
{
    /// <summary>
    /// Width in pixels of the frame around the control; the text area and both scrollbars are inset
    /// by it on every side.
    /// </summary>
    private const int borderThickness = 1;
    /// <summary>
    /// Interval of the autoscroll timer while a drag is outside the text area, about twenty ticks
    /// per second.
    /// </summary>
    private const int autoScrollIntervalMs = 50;
    /// <summary>
    /// Range accepted by the ZoomFactor setter, 1/64 up to 64; values outside it throw.
    /// </summary>
    private const float minZoomFactor = 0.015625f;
    private const float maxZoomFactor = 64f;
    /// <summary>
    /// The narrower range that Ctrl+wheel zooming clamps to, moving by wheelZoomStep for each full
    /// wheel notch.
    /// </summary>
    private const float minWheelZoomFactor = 0.1f;
    private const float maxWheelZoomFactor = 5f;
    private const float wheelZoomStep = 0.1f;

    private readonly PdnVScrollBar vScrollBar;
    private readonly PdnHScrollBar hScrollBar;
    private System.Windows.Forms.Timer? autoScrollTimer;
    private PdnContextMenuStrip? contextMenu;
    private readonly PdnToolStripMenuItem copyMenuItem;
    private readonly PdnToolStripMenuItem selectAllMenuItem;
    /// <summary>
    /// Wheel delta not yet turned into zoom steps, so the small deltas of high-resolution wheels
    /// add up until they make a full notch.
    /// </summary>
    private int zoomWheelDeltaAccumulator;
    private bool isForeColorSet;
    private bool isBackColorSet;
    /// <summary>
    /// Selection as character indexes: the anchor is where it began and the caret is where it has
    /// been extended to; either one may be the larger.
    /// </summary>
    private int selectionAnchor;
    private int selectionCaret;
    /// <summary>
    /// True while a left-button drag is extending the selection; mouse-up and loss of capture clear
    /// it.
    /// </summary>
    private bool isMouseSelecting;
    /// <summary>
    /// Latest pointer position from OnMouseMove, read by the autoscroll timer, whose ticks carry no
    /// position of their own.
    /// </summary>
    private Point lastMousePosition;
    /// <summary>
    /// Where a press on a link started, used for the drag threshold and as the selection start if
    /// the press turns into a drag.
    /// </summary>
    private Point mouseDownPosition;
    private int mouseDownCaretPosition;
    /// <summary>
    /// Scroll offsets in layout pixels, kept within 0 to MaxScrollOffsetX and MaxScrollOffsetY.
    /// </summary>
    private int scrollOffsetX;
    private int scrollOffsetY;
    /// <summary>
    /// Size of the laid-out text from the last UpdateScrollState, the basis of the scroll limits.
    /// </summary>
    private int contentWidth;
    private int contentHeight;
    /// <summary>
    /// Scrollbar visibility decided by UpdateScrollState; the parameterless GetTextAreaBounds reads
    /// these flags to shrink the text area.
    /// </summary>
    private bool isVScrollBarVisible;
    private bool isHScrollBarVisible;
    /// <summary>
    /// Layout owned by this control and valid only for cachedLayoutWidth; a width of -1 marks that
    /// nothing is cached.
    /// </summary>
    private ITextLayout? cachedTextLayout;
    /// <summary>
    /// Index into links of a press that waits for its mouse-up to activate, or -1 when there is
    /// none.
    /// </summary>
    private int mouseDownLinkIndex = -1;
    private int cachedLayoutWidth = -1;

    public Direct2DRichTextBox()
    {
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        SetStyle(ControlStyles.ResizeRedraw, true);
        SetStyle(ControlStyles.Selectable, true);
        SetStyle(ControlStyles.StandardDoubleClick, true);
        SetStyle(ControlStyles.CacheText, true);
        SetStyle(ControlStyles.UseTextForAccessibility, false);

        SuspendLayout();

        TabStop = true;

        // Both scrollbars start hidden; UpdateScrollState shows and places them once the content
        // has been measured.
        vScrollBar = new PdnVScrollBar
        {
            Name = "vScrollBar",
            Visible = false,
        };

        vScrollBar.ValueChanged += OnVScrollBarValueChanged;
        Controls.Add(vScrollBar);

        hScrollBar = new PdnHScrollBar
        {
            Name = "hScrollBar",
            Visible = false,
        };

        hScrollBar.ValueChanged += OnHScrollBarValueChanged;
        Controls.Add(hScrollBar);

        // The timer is created here but not started; UpdateAutoScrollTimer starts and stops it
        // during drags.
        autoScrollTimer = new System.Windows.Forms.Timer();
        autoScrollTimer.Interval = autoScrollIntervalMs;
        autoScrollTimer.Tick += OnAutoScrollTimerTick;

        // ShortcutKeyDisplayString only shows the key in the menu; OnKeyDown is what handles
        // Ctrl+C and Ctrl+A.
        copyMenuItem = new PdnToolStripMenuItem
        {
            Text = PdnResources.GetString("Menu.Edit.Copy.Text"),
            Image = UIImageResource.Get("Icons.MenuEditCopyIcon").ScaledImage?.Resource,
            ShortcutKeyDisplayString = new KeysConverter().ConvertToString(Keys.Control | Keys.C),
        };

        copyMenuItem.Click += OnCopyMenuItemClick;

        selectAllMenuItem = new PdnToolStripMenuItem
        {
            Text = PdnResources.GetString("Menu.Edit.SelectAll.Text"),
            Image = UIImageResource.Get("Icons.MenuEditSelectAllTextIcon").ScaledImage?.Resource,
            ShortcutKeyDisplayString = new KeysConverter().ConvertToString(Keys.Control | Keys.A),
        };

        selectAllMenuItem.Click += OnSelectAllMenuItemClick;

        contextMenu = new PdnContextMenuStrip();
        contextMenu.Renderer = new PdnToolStripRenderer();
        contextMenu.Items.Add(copyMenuItem);
        contextMenu.Items.Add(selectAllMenuItem);
        contextMenu.Opening += OnContextMenuOpening;
        ContextMenuStrip = contextMenu;

        ResumeLayout(false);
    }

    /// <summary>
    /// Releases the timer, context menu and cached layout that this control creates, then hands
    /// over to base disposal.
    /// </summary>
    protected override void OnDispose(bool disposing)
    {
        DisposableUtil.Free(ref autoScrollTimer, disposing);
        DisposableUtil.Free(ref contextMenu, disposing);
        DisposableUtil.Free(ref cachedTextLayout, disposing);
        base.OnDispose(disposing);
    }

    /// <summary>
    /// Item states are worked out each time the menu opens: Copy needs a non-empty selection, and
    /// Select All needs any text at all.
    /// </summary>
    private void OnContextMenuOpening(object? sender, CancelEventArgs e)
    {
        copyMenuItem.Enabled = SelectionLength > 0;
        selectAllMenuItem.Enabled = Text.Length > 0;
    }

    private void OnCopyMenuItemClick(object? sender, EventArgs e)
    {
        Copy();
    }

    private void OnSelectAllMenuItemClick(object? sender, EventArgs e)
    {
        SelectAll();
    }

    private protected override void OnConfigureHwndSwapChain(
        IDeviceContext deviceContext,
        ref HwndSwapChainConfigInfo swapChainConfig)
    {
        swapChainConfig.IsCompositionTopmost = false;

        base.OnConfigureHwndSwapChain(deviceContext, ref swapChainConfig);
    }

    /// <summary>
    /// Default inner spacing of 3 DIPs, converted to pixels for the current UI scale, placed
    /// between the border and the text area.
    /// </summary>
    protected override Padding DefaultPadding => new Padding(UIScaleFactor.Current.ConvertDipsToPixelsInt(3));

    /// <summary>
    /// Returns a theme-based color until one is assigned; assigning sets isForeColorSet so the
    /// chosen color then wins over theme changes, and ResetForeColor goes back to following the
    /// theme.
    /// </summary>
    public override Color ForeColor
    {
        get
        {
            if (isForeColorSet)
            {
                return base.ForeColor;
            }
            else if (ThemeConfig.EffectiveTheme != PdnTheme.Aero)
            {
                return SystemColors.WindowText;
            }
            else
            {
                return AeroColors.FormTextColor;
            }
        }

        set
        {
            isForeColorSet = true;
            base.ForeColor = value;
        }
    }

    public override void ResetForeColor()
    {
        base.ResetForeColor();
        isForeColorSet = false;
    }

    /// <summary>
    /// Same scheme as ForeColor: a theme-based default until a color is assigned, with
    /// ResetBackColor restoring theme tracking.
    /// </summary>
    public override Color BackColor
    {
        get
        {
            if (isBackColorSet)
            {
                return base.BackColor;
            }
            else if (ThemeConfig.EffectiveTheme != PdnTheme.Aero)
            {
                return SystemColors.Window;
            }
            else
            {
                return AeroColors.ContentBackColor;
            }
        }

        set
        {
            isBackColorSet = true;
            base.BackColor = value;
        }
    }

    public override void ResetBackColor()
    {
        base.ResetBackColor();
        isBackColorSet = false;
    }

    /// <summary>
    /// These theme colors are expression-bodied, so they are read again on each access and a theme
    /// change shows on the next repaint.
    /// </summary>
    private static Color BorderColor =>
        ThemeConfig.EffectiveTheme != PdnTheme.Aero
            ? SystemColors.ControlDark
            : AeroColors.BorderOuterColor;

    private static Color CornerColor =>
        ThemeConfig.EffectiveTheme != PdnTheme.Aero
            ? SystemColors.Control
            : AeroColors.FormBackColor;

    /// <summary>
    /// Under a dark Aero theme a fixed ARGB value is used; otherwise links use the system HotTrack
    /// color.
    /// </summary>
    private static Color LinkColor =>
        ThemeConfig.EffectiveTheme == PdnTheme.Aero && AeroColors.IsDark
            ? Color.FromArgb(unchecked((int)0xFF54B3FF))
            : SystemColors.HotTrack;

    private readonly SolidColorBrush textBrush = new();
    private readonly SolidColorBrush selectionBackBrush = new();
    private readonly SolidColorBrush borderBrush = new();
    private readonly SolidColorBrush backBrush = new();
    private readonly SolidColorBrush cornerBrush = new();
    /// <summary>
    /// Character ranges of detected URLs, in ascending start order because UpdateLinks scans
    /// forward; mouseDownLinkIndex and HitTest report indexes into this list.
    /// </summary>
    private readonly List<TextRange> links = [];

    private bool detectUrls = true;

    /// <summary>
    /// Turning detection off clears links, and with them the underlines and link hit testing;
    /// turning it on rescans the current text.
    /// </summary>
    public bool DetectUrls
    {
        get => detectUrls;
        set
        {
            if (detectUrls != value)
            {
                detectUrls = value;
                UpdateLinks();
                Invalidate();
            }
        }
    }

    private float zoomFactor = 1.0f;

    /// <summary>
    /// The setter rejects NaN explicitly because NaN fails both range comparisons, then lays the
    /// text out again while keeping the same text at the top of the view.
    /// </summary>
    public float ZoomFactor
    {
        get => zoomFactor;
        set
        {
            if (value < minZoomFactor || value > maxZoomFactor || float.IsNaN(value))
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    $"{nameof(ZoomFactor)} must be between {minZoomFactor} and {maxZoomFactor}");
            }

            if (zoomFactor != value)
            {
                // Read before zoomFactor changes, because it hit-tests the layout built at the old
                // zoom.
                int firstVisiblePos = GetFirstVisibleTextPosition();
                float oldZoom = zoomFactor;
                zoomFactor = value;

                // The horizontal offset scales with the zoom: 100 px at 1.0 becomes 200 px at 2.0,
                // and the layout pass that follows clamps it again.
                scrollOffsetX = (int)Math.Round(scrollOffsetX * (value / oldZoom));

                // The layout is dropped before PerformLayout so measuring uses the new font size;
                // ScrollTextPositionToTop then needs the new scroll limits from that pass.
                InvalidateTextLayout();
                PerformLayout();
                ScrollTextPositionToTop(firstVisiblePos);
                Invalidate();
            }
        }
    }

    private bool wordWrap = true;

    /// <summary>
    /// The horizontal offset resets because wrapped text fits the area width and unwrapped text
    /// starts from its left edge again.
    /// </summary>
    public bool WordWrap
    {
        get => wordWrap;
        set
        {
            if (wordWrap != value)
            {
                wordWrap = value;
                scrollOffsetX = 0;
                InvalidateTextLayout();
                PerformLayout();
                Invalidate();
            }
        }
    }

    private RichTextBoxScrollBars scrollBars = RichTextBoxScrollBars.Both;

    /// <summary>
    /// Only None, Horizontal, Vertical and Both are accepted: the uint cast makes the Forced
    /// values, and any negative value, compare above Both and throw.
    /// </summary>
    public RichTextBoxScrollBars ScrollBars
    {
        get => scrollBars;
        set
        {
            if ((uint)value > (uint)RichTextBoxScrollBars.Both)
            {
                throw new NotImplementedException($"{nameof(RichTextBoxScrollBars)}.{value} is not implemented");
            }

            if (scrollBars != value)
            {
                scrollBars = value;
                PerformLayout();
                Invalidate();
            }
        }
    }

    /// <summary>
    /// Always true; assigning false throws and assigning true has no effect. Multiline below
    /// follows the same pattern.
    /// </summary>
    public bool ReadOnly
    {
        get => true;

        set
        {
            if (!value)
            {
                throw new NotImplementedException("Editing is not implemented; ReadOnly must be true");
            }
        }
    }

    public bool Multiline
    {
        get => true;

        set
        {
            if (!value)
            {
                throw new NotImplementedException("Single-line mode is not implemented; Multiline must be true");
            }
        }
    }

    /// <summary>
    /// Anchor and caret may come in either order: an anchor of 7 and a caret of 3 give start 3 and
    /// length 4.
    /// </summary>
    public int SelectionStart => Math.Min(selectionAnchor, selectionCaret);

    public int SelectionLength => Math.Abs(selectionCaret - selectionAnchor);

    /// <summary>
    /// Depends on anchor and caret lying within 0 to Text.Length, which the selection paths here
    /// keep by clamping and which OnTextChanged restores by resetting.
    /// </summary>
    public string SelectedText => Text.Substring(SelectionStart, SelectionLength);

    public event LinkClickedEventHandler? LinkClicked;

    private void OnLinkClicked(LinkClickedEventArgs e)
    {
        LinkClicked?.Invoke(this, e);
    }

    /// <summary>
    /// Clamps into the text: with 12 characters, Select(8, 10) selects 8 to 12, and a negative
    /// length counts as 0. The start becomes the anchor and the end becomes the caret.
    /// </summary>
    public void Select(int start, int length)
    {
        int max = Text.Length;
        int newStart = Math.Clamp(start, 0, max);
        int newEnd = Math.Clamp(newStart + Math.Max(0, length), 0, max);
        SetSelection(newStart, newEnd);
    }

    public void SelectAll()
    {
        SetSelection(0, Text.Length);
    }

    /// <summary>
    /// Does nothing when the selection is empty. Clipboard exceptions are swallowed unless
    /// IsCriticalNonOomException classes them as critical, and those are rethrown.
    /// </summary>
    public void Copy()
    {
        string selectedText = SelectedText;

        if (selectedText.Length == 0)
        {
            return;
        }

        try
        {
            PdnClipboard.Instance.SetText(selectedText);
        }
        catch (Exception ex)
        {
            if (ex.IsCriticalNonOomException())
            {
                throw;
            }
        }
    }

    /// <summary>
    /// Repaints only when the anchor or caret actually changes, so repeated mouse moves over the
    /// same character do not invalidate.
    /// </summary>
    private void SetSelection(int anchor, int caret)
    {
        if (selectionAnchor != anchor || selectionCaret != caret)
        {
            selectionAnchor = anchor;
            selectionCaret = caret;
            Invalidate();
        }
    }

    /// <summary>
    /// The old selection, scroll offsets and link index may point past the new text, so all are
    /// reset before the links are rescanned and PerformLayout measures again.
    /// </summary>
    protected override void OnTextChanged(EventArgs e)
    {
        selectionAnchor = 0;
        selectionCaret = 0;
        scrollOffsetX = 0;
        scrollOffsetY = 0;
        mouseDownLinkIndex = -1;
        InvalidateTextLayout();
        UpdateLinks();
        PerformLayout();
        Invalidate();
        base.OnTextChanged(e);
    }

    /// <summary>
    /// Font size drives both the layout and LineHeight, so the layout is rebuilt and the scroll
    /// limits are worked out again.
    /// </summary>
    protected override void OnFontChanged(EventArgs e)
    {
        InvalidateTextLayout();
        PerformLayout();
        Invalidate();
        base.OnFontChanged(e);
    }

    /// <summary>
    /// Repaint only: the enabled state changes link coloring and the cursor, and focus decides
    /// through IsSelectionVisible whether the selection is shown.
    /// </summary>
    protected override void OnEnabledChanged(EventArgs e)
    {
        Invalidate();
        base.OnEnabledChanged(e);
    }

    protected override void OnGotFocus(EventArgs e)
    {
        Invalidate();
        base.OnGotFocus(e);
    }

    protected override void OnLostFocus(EventArgs e)
    {
        Invalidate();
        base.OnLostFocus(e);
    }

    void IOnThemeConfigChanged.OnThemeConfigChanged()
    {
        Invalidate();
    }

    private void UpdateLinks()
    {
        links.Clear();
        mouseDownLinkIndex = -1;
        InvalidateTextLayout();

        if (!detectUrls)
        {
            return;
        }

        string text = Text;

        int searchFromCharacterIndex = 0;
        while (searchFromCharacterIndex < text.Length)
        {
            int httpIndex = text.IndexOf("http://", searchFromCharacterIndex, StringComparison.OrdinalIgnoreCase);
            int httpsIndex = text.IndexOf("https://", searchFromCharacterIndex, StringComparison.OrdinalIgnoreCase);

            if (httpIndex < 0 && httpsIndex < 0)
            {
                break;
            }

            // Takes the earlier of the two matches; a -1 from either search means that prefix does
            // not occur again.
            int startIndex = httpIndex < 0 ? httpsIndex : (httpsIndex < 0 ? httpIndex : Math.Min(httpIndex, httpsIndex));
            int endIndex = startIndex;

            while (endIndex < text.Length && !char.IsWhiteSpace(text[endIndex]))
            {
                ++endIndex;
            }

            while (endIndex > startIndex && IsTrailingUrlPunctuation(text[endIndex - 1]))
            {
                --endIndex;
            }

            int length = endIndex - startIndex;
            if (length > 0)
            {
                links.Add(new TextRange(startIndex, length));
            }

            // Resuming at the end of the link skips its text; the startIndex + 1 floor keeps the
            // loop moving forward even when a match yields no link.
            searchFromCharacterIndex = Math.Max(endIndex, startIndex + 1);
        }
    }

    private static bool IsTrailingUrlPunctuation(char c)
    {
        // Exclude trailing punctuation that's often non-URL content.
        return c == '.' || c == ',' || c == ';' || c == ':' || c == ')' || c == ']' || c == '>' || c == '\'' || c == '"';
    }

    /// <summary>
    /// Linear search that returns the first range holding the position, with the end excluded: a
    /// link at 4 with length 6 covers 4 to 9.
    /// </summary>
    private int FindLinkIndex(int textPosition)
    {
        // See if this hit-test is inside a relevant text range.
        for (int i = 0; i < links.Count; ++i)
        {
            TextRange link = links[i];

            if (textPosition >= link.StartPosition && textPosition < link.StartPosition + link.Length)
            {
                return i;
            }
        }

        return -1;
    }

    private Rectangle GetTextAreaBounds()
    {
        return GetTextAreaBounds(isVScrollBarVisible, isHScrollBarVisible);
    }

    /// <summary>
    /// Client rectangle minus the border and padding on each side, and minus whichever scrollbars
    /// are asked for. Sizes are floored at 0, so a tiny control yields an empty area.
    /// UpdateScrollState uses this overload to try combinations not yet shown.
    /// </summary>
    private Rectangle GetTextAreaBounds(bool withVScrollBar, bool withHScrollBar)
    {
        Padding padding = Padding;
        int left = borderThickness + padding.Left;
        int top = borderThickness + padding.Top;
        int right = ClientSize.Width - borderThickness - padding.Right;
        int bottom = ClientSize.Height - borderThickness - padding.Bottom;

        if (withVScrollBar)
        {
            right -= vScrollBar.Width;
        }

        if (withHScrollBar)
        {
            bottom -= hScrollBar.Height;
        }

        return new Rectangle(left, top, Math.Max(0, right - left), Math.Max(0, bottom - top));
    }

    /// <summary>
    /// Without wrapping the layout gets 65535 as its width so lines do not break, and the measured
    /// width then drives horizontal scrolling.
    /// </summary>
    private int GetLayoutWidth(Rectangle textArea)
    {
        return wordWrap ? textArea.Width : 65535;
    }

    /// <summary>
    /// Font height scaled by the zoom, rounded up and at least 1 px: 15.2 px at zoom 1.0 gives 16,
    /// which makes ColumnWidth 8.
    /// </summary>
    private int LineHeight => Math.Max(1, (int)Math.Ceiling(Font.GetHeight() * zoomFactor));

    private int ColumnWidth => Math.Max(1, LineHeight / 2);

    /// <summary>
    /// The furthest scroll that still fills the area: content 1000 px tall in a 300 px area gives
    /// 700. Content smaller than the area gives 0, which also makes CanScrollHorizontally or
    /// CanScrollVertically false.
    /// </summary>
    private int MaxScrollOffsetX => Math.Max(0, contentWidth - GetTextAreaBounds().Width);

    private int MaxScrollOffsetY => Math.Max(0, contentHeight - GetTextAreaBounds().Height);

    private bool CanScrollHorizontally => MaxScrollOffsetX > 0;

    private bool CanScrollVertically => MaxScrollOffsetY > 0;

    /// <summary>
    /// Every layout pass, whether from resizing or from the explicit PerformLayout calls, works out
    /// the content size and the scrollbars again.
    /// </summary>
    protected override void OnLayout(LayoutEventArgs levent)
    {
        UpdateScrollState();
        base.OnLayout(levent);
    }

    /// <summary>
    /// Measures the content, chooses which scrollbars to show, stores the results, clamps the
    /// offsets and then places and configures the bars.
    /// </summary>
    private void UpdateScrollState()
    {
        bool wantVScroll = scrollBars == RichTextBoxScrollBars.Vertical || scrollBars == RichTextBoxScrollBars.Both;
        bool wantHScroll = scrollBars == RichTextBoxScrollBars.Horizontal || scrollBars == RichTextBoxScrollBars.Both;
        bool withVScrollBar = false;
        bool withHScrollBar = false;
        SizeInt32 contentSize = default;

        // Start with the assumption that neither scrollbar is visible, and measure the content against that.
        // Adding either scrollbar shrinks the text area, which can force re-wrapping and thus changes the measured
        // content size. Each display change in turn changes the size of the text area and thus the content
        // measurement, so a display change requires a remeasure before another may be decided. Since a scrollbar, once
        // visible, is never removed, the cycle settles within a few passes.
        for (int pass = 0; pass < 3; ++pass)
        {
            Rectangle textArea = GetTextAreaBounds(withVScrollBar, withHScrollBar);
            contentSize = MeasureContent(GetLayoutWidth(textArea));

            // A bar once taken is kept (the withVScrollBar and withHScrollBar terms), so each pass
            // either stops or turns at least one flag on. With two flags, three passes always end
            // on a pass that confirms the last measurement.
            bool needsVScroll = withVScrollBar || (wantVScroll && contentSize.Height > textArea.Height);
            bool needsHScroll = withHScrollBar || (wantHScroll && contentSize.Width > textArea.Width);

            if (needsVScroll == withVScrollBar && needsHScroll == withHScrollBar)
            {
                break;
            }

            withVScrollBar = needsVScroll;
            withHScrollBar = needsHScroll;
        }

        // The visibility flags must be stored before the clamps below, because MaxScrollOffsetX
        // and MaxScrollOffsetY measure against GetTextAreaBounds, which reads them.
        contentWidth = contentSize.Width;
        contentHeight = contentSize.Height;
        isVScrollBarVisible = withVScrollBar;
        isHScrollBarVisible = withHScrollBar;

        Rectangle finalTextArea = GetTextAreaBounds();
        scrollOffsetX = Math.Clamp(scrollOffsetX, 0, MaxScrollOffsetX);
        scrollOffsetY = Math.Clamp(scrollOffsetY, 0, MaxScrollOffsetY);

        SizeInt32 clientSize = (SizeInt32)ClientSize;

        if (withVScrollBar)
        {
            vScrollBar.Bounds = new Rectangle(
                clientSize.Width - borderThickness - vScrollBar.Width,
                borderThickness,
                vScrollBar.Width,
                Math.Max(0, clientSize.Height - (borderThickness * 2) - (withHScrollBar ? hScrollBar.Height : 0)));

            vScrollBar.LargeChange = Math.Max(1, finalTextArea.Height);
            vScrollBar.SmallChange = LineHeight;
            vScrollBar.SetScrollInfo(0, Math.Max(0, contentHeight - 1), scrollOffsetY);
            vScrollBar.Visible = true;
        }
        else
        {
            vScrollBar.Visible = false;
        }

        if (withHScrollBar)
        {
            hScrollBar.Bounds = new Rectangle(
                borderThickness,
                clientSize.Height - borderThickness - hScrollBar.Height,
                Math.Max(0, clientSize.Width - (borderThickness * 2) - (withVScrollBar ? vScrollBar.Width : 0)),
                hScrollBar.Height);

            hScrollBar.Minimum = 0;
            // With WinForms scrollbar rules the highest value a user can reach is Maximum -
            // LargeChange + 1: 1000 px of content in a 300 px area gives Maximum 999, LargeChange
            // 300 and a top value of 700, matching MaxScrollOffsetX.
            hScrollBar.Maximum = Math.Max(0, contentWidth - 1);
            hScrollBar.LargeChange = Math.Max(1, finalTextArea.Width);
            hScrollBar.SmallChange = ColumnWidth;
            // Value is clamped before it is assigned, because a WinForms ScrollBar throws for a
            // Value outside Minimum to Maximum.
            hScrollBar.Value = Math.Clamp(scrollOffsetX, hScrollBar.Minimum, hScrollBar.Maximum);
            hScrollBar.Visible = true;
        }
        else
        {
            hScrollBar.Visible = false;
        }

        Invalidate();
    }

    /// <summary>
    /// Size of the laid-out text in pixels, rounded up. Trailing whitespace counts toward the
    /// width, so a line that ends in spaces can still be scrolled to them. No text, or a width of
    /// zero, measures as zero.
    /// </summary>
    private SizeInt32 MeasureContent(int layoutWidth)
    {
        using var dwTextLayout = GetTextLayout(layoutWidth);

        if (dwTextLayout is null)
        {
            return SizeInt32.Zero;
        }

        var metrics = dwTextLayout.Metrics;
        int width = (int)Math.Ceiling(metrics.WidthIncludingTrailingWhitespace);
        int height = (int)Math.Ceiling(metrics.Height);
        return new SizeInt32(width, height);
    }

    /// <summary>
    /// A cached width of -1 can never match a request, since GetTextLayout returns early for widths
    /// of 0 or less.
    /// </summary>
    private void InvalidateTextLayout()
    {
        DisposableUtil.Free(ref cachedTextLayout);
        cachedLayoutWidth = -1;
    }

    /// <summary>
    /// Returns null for no text or no width. Otherwise it reuses the cache when the width matches,
    /// or rebuilds the cache. Callers here dispose the result with using, so each gets its own
    /// reference from CreateRef while the field keeps ownership of the cached layout.
    /// </summary>
    private ITextLayout? GetTextLayout(int layoutWidth)
    {
        if (layoutWidth <= 0 || Text.Length == 0)
        {
            return null;
        }
        else if (cachedTextLayout is not null && cachedLayoutWidth == layoutWidth)
        {
            return cachedTextLayout.CreateRef();
        }
        else
        {
            InvalidateTextLayout();

            // If DrawWithErrorHandling yields null, the cache stays empty with width -1, and the
            // next call tries again.
            cachedTextLayout = DrawingHelpers.DrawWithErrorHandling(
                DrawingContext.BeginDrawNull,
                dc =>
                {
                    var newTextLayout = CreateTextLayout(dc, layoutWidth);
                    return (ITextLayout)dc.CreateResource(newTextLayout);
                });

            if (cachedTextLayout is null)
            {
                return null;
            }
            else
            {
                cachedLayoutWidth = layoutWidth;
                return cachedTextLayout.CreateRef();
            }
        }
    }

    /// <summary>
    /// The font's DIP size is multiplied by zoomFactor, so 9 DIPs at 2.0 becomes 18. Layout height
    /// is capped at 65535 and wrapping follows wordWrap. Links are underlined here, which is why a
    /// change to links must drop the cached layout.
    /// </summary>
    private TextLayout CreateTextLayout(IDrawingContext dc, int layoutWidth)
    {
        var conformingFontProps = Font.ConvertToSizedFontProperties();
        var zoomedFontProps = new SizedFontProperties(conformingFontProps, conformingFontProps.DipSize * zoomFactor);

        var textLayout = UIText.CreateLayout(
            dc,
            Text,
            zoomedFontProps,
            null,
            HotkeyRenderMode.Suppressed,
            Math.Max(0, layoutWidth),
            65535);

        textLayout.ParagraphAlignment = ParagraphAlignment.Near;
        textLayout.TextAlignment = TextAlignment.Leading;
        textLayout.WordWrapping = wordWrap ? WordWrapping.Wrap : WordWrapping.NoWrap;

        foreach (var link in links)
        {
            textLayout.FormattingExtents.Add(
                new TextFormattingExtent(
                    link,
                    TextFormattingProperty.Underline,
                    true));
        }

        return textLayout;
    }

    /// <summary>
    /// Clears drawing effects over the whole text first so colors from an earlier link set or
    /// selection do not linger, then colors the links (gray text while disabled) and the selected
    /// range when it is visible.
    /// </summary>
    private void ApplyDrawingEffects(IDrawingContext dc, ITextLayout dwTextLayout)
    {
        dwTextLayout.SetDrawingEffect(new TextRange(0, Text.Length), null);

        if (links.Count > 0)
        {
            Color linkColor = Enabled ? LinkColor : SystemColors.GrayText;
            var linkColorResource = dc.GetCachedOrCreateResource(
                SolidColorBrushCache.Get((ColorRgba128Float)linkColor));

            foreach (var link in links)
            {
                dwTextLayout.SetDrawingEffect(link, linkColorResource);
            }
        }

        if (IsSelectionVisible)
        {
            var selectionBackBrush = dc.GetCachedOrCreateResource(
                SolidColorBrushCache.Get((ColorRgba128Float)SystemColors.HighlightText));

            dwTextLayout.SetDrawingEffect(
                new TextRange(SelectionStart, SelectionLength),
                selectionBackBrush);
        }
    }

    /// <summary>
    /// The selection is drawn only while the control has focus, which is why gaining and losing
    /// focus repaint.
    /// </summary>
    private bool IsSelectionVisible => Focused && SelectionLength > 0;

    protected override void OnRender(IDrawingContext dc, RectFloat clipRectF)
    {
        OnRenderImpl(dc, clipRectF);
        base.OnRender(dc, clipRectF);
    }

    /// <summary>
    /// Maps a client point into layout space by removing the text-area origin and adding the scroll
    /// offset, then asks DirectWrite for the nearest character. A hit on the right half of
    /// character 5 gives position 6, clamped to 0 to Text.Length.
    /// </summary>
    private (int textPosition, int linkIndex) HitTest(Point clientPoint)
    {
        int textLength = Text.Length;
        var textArea = GetTextAreaBounds();

        if (textArea.Width <= 0 || textLength == 0)
        {
            return (0, -1);
        }

        using var dwTextLayout = GetTextLayout(GetLayoutWidth(textArea));

        if (dwTextLayout is null)
        {
            return (0, -1);
        }

        float pointX = clientPoint.X - textArea.X + scrollOffsetX;
        float pointY = clientPoint.Y - textArea.Y + scrollOffsetY;

        var hitTestPoint = dwTextLayout.HitTestPoint(new Point2Float(pointX, pointY));

        int hitCharacterIndex = hitTestPoint.Metrics.TextPosition;
        int textPosition = Math.Clamp(
            hitTestPoint.IsTrailingHit ? hitCharacterIndex + hitTestPoint.Metrics.Length : hitCharacterIndex,
            0,
            textLength);

        // A link is reported only when the hit lands on actual text inside the text area. A point
        // past the end of a line, which DirectWrite snaps to the nearest character, or a point
        // over the padding reports none.
        int linkIndex = hitTestPoint.IsInside && textArea.Contains(clientPoint) ? FindLinkIndex(hitCharacterIndex) : -1;
        return (textPosition, linkIndex);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        // Focus is taken for any button so that keys and selection display follow the click.
        Focus();

        if (e.Button == MouseButtons.Left)
        {
            var (textPosition, linkIndex) = HitTest(e.Location);
            mouseDownPosition = e.Location;
            mouseDownCaretPosition = textPosition;

            bool hasShift = (ModifierKeys & Keys.Shift) == Keys.Shift;

            if (e.Clicks >= 2)
            {
                // A word selection supersedes any pending link-activation.
                mouseDownLinkIndex = -1;
                isMouseSelecting = false;
                SelectWordAt(textPosition);
            }
            else if (linkIndex >= 0 && !hasShift)
            {
                // Activate the link on a click confirmed by the mouse-up.
                mouseDownLinkIndex = linkIndex;
                isMouseSelecting = false;
            }
            else
            {
                mouseDownLinkIndex = -1;
                isMouseSelecting = true;
                Capture = true;
                // Shift+click keeps the current anchor and moves only the caret, which extends the
                // selection; otherwise both collapse to the click point. Capture keeps move events
                // coming when the pointer leaves the control.
                SetSelection(hasShift ? selectionAnchor : textPosition, textPosition);
            }
        }

        base.OnMouseDown(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        lastMousePosition = e.Location;

        if (mouseDownLinkIndex >= 0 && (e.Button & MouseButtons.Left) == MouseButtons.Left)
        {
            // A press on a link turns into a selection drag once the pointer moves more than half
            // the system drag size on either axis (more than 2 px for a 4 by 4 size). The
            // selection then starts where the button went down, not at the current point.
            var dragSize = SystemInformation.DragSize;

            if (Math.Abs(e.X - mouseDownPosition.X) > dragSize.Width / 2
                || Math.Abs(e.Y - mouseDownPosition.Y) > dragSize.Height / 2)
            {
                mouseDownLinkIndex = -1;
                isMouseSelecting = true;
                Capture = true;
                SetSelection(mouseDownCaretPosition, mouseDownCaretPosition);
            }
        }

        if (isMouseSelecting)
        {
            UpdateSelectionFromMouse(e.Location);
            UpdateAutoScrollTimer(e.Location);
        }
        else
        {
            // When no drag is in progress, hovering hit-tests only to choose the cursor.
            var (_, linkIndex) = HitTest(e.Location);
            UpdateCursor(e.Location, linkIndex);
        }

        base.OnMouseMove(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left)
        {
            // The link fires only if the button is released over the same link it was pressed on;
            // releasing anywhere else cancels the click without any event.
            if (mouseDownLinkIndex >= 0)
            {
                var (_, linkIndex) = HitTest(e.Location);
                int clickedLinkIndex = mouseDownLinkIndex;
                mouseDownLinkIndex = -1;

                if (linkIndex == clickedLinkIndex)
                {
                    var link = links[clickedLinkIndex];
                    string linkText = Text.Substring(link.StartPosition, link.Length);
                    OnLinkClicked(new LinkClickedEventArgs(linkText, link.StartPosition, link.Length));
                }
            }

            // Releasing the left button always ends dragging, releases capture and stops
            // autoscroll, whether or not a link was involved.
            isMouseSelecting = false;
            Capture = false;
            autoScrollTimer?.Stop();
        }

        base.OnMouseUp(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        // During a drag, capture keeps events arriving, so the cursor is left as it is.
        if (!isMouseSelecting)
        {
            Cursor = Cursors.Default;
        }

        base.OnMouseLeave(e);
    }

    protected override void OnMouseCaptureChanged(EventArgs e)
    {
        // Capture can be lost without a mouse-up, so the drag, any pending link click and the
        // autoscroll are cleared here as well.
        if (!Capture)
        {
            isMouseSelecting = false;
            mouseDownLinkIndex = -1;
            autoScrollTimer?.Stop();
        }

        base.OnMouseCaptureChanged(e);
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
        // Base runs first so that MouseWheel subscribers can mark the event handled, which
        // suppresses both zoom and scrolling.
        base.OnMouseWheel(e);

        if (e is HandledMouseEventArgs { Handled: true })
        {
            return;
        }

        if ((ModifierKeys & Keys.Control) == Keys.Control)
        {
            // With a 120 notch, two deltas of 60 add up to one step, +0.1 zoom. Integer division
            // truncates toward zero, so -130 gives -1 step and leaves -10 pending.
            zoomWheelDeltaAccumulator += e.Delta;

            int wheelSteps = zoomWheelDeltaAccumulator / SystemInformation.MouseWheelScrollDelta;

            if (wheelSteps != 0)
            {
                zoomWheelDeltaAccumulator -= wheelSteps * SystemInformation.MouseWheelScrollDelta;
                float newZoom = zoomFactor + (wheelSteps * wheelZoomStep);
                // Clamped to the wheel range 0.1 to 5, so a ZoomFactor set above 5 through the
                // property drops to 5 on the first wheel step.
                ZoomFactor = Math.Clamp(newZoom, minWheelZoomFactor, maxWheelZoomFactor);
            }

            // Marked handled even when no full step was reached, so a partial Ctrl+wheel never
            // scrolls.
            if (e is HandledMouseEventArgs handledWheelZoom)
            {
                handledWheelZoom.Handled = true;
            }

            return;
        }

        // Shift+wheel scrolls horizontally, for mice that lack a horizontal wheel. The horizontal wheel itself is
        // handled by OnMouseHWheel.
        bool scrollOnXAxis = (ModifierKeys & Keys.Shift) == Keys.Shift && CanScrollHorizontally;
        bool canScroll = scrollOnXAxis || CanScrollVertically;
        if (!canScroll)
        {
            return;
        }

        // Negated because a positive wheel delta means rolling away from the user, which should
        // move toward the top, that is, to lower offsets.
        ScrollByWheel(-e.Delta, scrollOnXAxis);

        if (e is HandledMouseEventArgs handledMouseEventArgs)
        {
            handledMouseEventArgs.Handled = true;
        }

        // Scrolling moves the text under a pointer that stays still, so a drag in progress
        // hit-tests again to keep the caret under the pointer.
        if (isMouseSelecting)
        {
            UpdateSelectionFromMouse(e.Location);
        }
    }

    /// <summary>
    /// The horizontal wheel delta is used without negation, so a positive tilt raises the
    /// horizontal offset. The event carries screen coordinates, which are converted for the
    /// selection update.
    /// </summary>
    void IMouseHWheelSink.OnMouseHWheel(MouseHWheelEventArgs e)
    {
        if (e.Handled || !CanScrollHorizontally)
        {
            return;
        }

        ScrollByWheel(e.Delta, true);
        e.Handled = true;

        if (isMouseSelecting)
        {
            UpdateSelectionFromMouse(PointToClient(new Point(e.ScreenX, e.ScreenY)));
        }
    }

    /// <summary>
    /// Converts a wheel delta to pixels. In line mode the unit is LineHeight vertically and three
    /// column widths horizontally. A negative MouseWheelScrollLines selects page mode, which moves
    /// one area height or width per notch.
    /// </summary>
    private void ScrollByWheel(int delta, bool horizontal)
    {
        var textArea = GetTextAreaBounds();
        int wheelScrollLines = SystemInformation.MouseWheelScrollLines;
        int deltaPixels;

        if (wheelScrollLines < 0)
        {
            // Scroll by whole pages.
            int pageSize = horizontal ? textArea.Width : textArea.Height;
            deltaPixels = delta * pageSize / SystemInformation.MouseWheelScrollDelta;
        }
        else
        {
            // Scroll by a number of lines; horizontally this is columns.
            int unitSize = horizontal ? ColumnWidth * 3 : LineHeight;
            // Multiplying before dividing keeps partial notches from rounding to zero: with 3
            // lines of 16 px, delta 120 gives 48 px and delta 40 gives 16 px.
            deltaPixels = delta * wheelScrollLines * unitSize / SystemInformation.MouseWheelScrollDelta;
        }

        if (horizontal)
        {
            ScrollBy(deltaPixels, 0);
        }
        else
        {
            ScrollBy(0, deltaPixels);
        }
    }

    /// <summary>
    /// Claims Prior through Down (PageUp, PageDown, End, Home and the four arrows) so they reach
    /// OnKeyDown instead of being used for focus navigation.
    /// </summary>
    protected override bool IsInputKey(Keys keyData)
    {
        Keys keyCode = keyData & Keys.KeyCode;

        if (keyCode is >= Keys.Prior and <= Keys.Down)
        {
            return true;
        }

        return base.IsInputKey(keyData);
    }

    /// <summary>
    /// Keys here only scroll, copy or select all; Ctrl+A is the only key that changes the
    /// selection. Handled keys also suppress the KeyPress that would follow.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        bool handled = true;

        if (e.Control && e.KeyCode == Keys.A)
        {
            SelectAll();
        }
        else if (e.Control && e.KeyCode == Keys.C || e.Control && e.KeyCode == Keys.Insert)
        {
            Copy();
        }
        else
        {
            switch (e.KeyCode)
            {
                case Keys.Up:
                    ScrollBy(0, -LineHeight);
                    break;

                case Keys.Down:
                    ScrollBy(0, LineHeight);
                    break;

                case Keys.Left:
                    ScrollBy(-ColumnWidth, 0);
                    break;

                case Keys.Right:
                    ScrollBy(ColumnWidth, 0);
                    break;

                case Keys.PageUp:
                    ScrollBy(0, -GetTextAreaBounds().Height);
                    break;

                case Keys.PageDown:
                    ScrollBy(0, GetTextAreaBounds().Height);
                    break;

                case Keys.Home:
                    // Home and End jump to the top and the bottom, and both reset the horizontal
                    // offset to 0.
                    SetScrollOffset(0, 0);
                    break;

                case Keys.End:
                    SetScrollOffset(0, MaxScrollOffsetY);
                    break;

                default:
                    handled = false;
                    break;
            }
        }

        if (handled)
        {
            e.Handled = true;
            e.SuppressKeyPress = true;
        }

        base.OnKeyDown(e);
    }

    /// <summary>
    /// Words are runs of non-whitespace. The caret is clamped to the last character, so a double
    /// click past the end selects the final word. In foo bar a caret of 5 spreads left to 4 and
    /// right to 7, selecting bar. On whitespace the selection collapses at that point.
    /// </summary>
    private void SelectWordAt(int caretPosition)
    {
        string text = Text;

        if (text.Length == 0)
        {
            return;
        }

        int position = Math.Clamp(caretPosition, 0, text.Length - 1);

        if (char.IsWhiteSpace(text[position]))
        {
            SetSelection(position, position);
            return;
        }

        int wordStart = position;
        while (wordStart > 0 && !char.IsWhiteSpace(text[wordStart - 1]))
        {
            --wordStart;
        }

        int wordEnd = position;
        while (wordEnd < text.Length && !char.IsWhiteSpace(text[wordEnd]))
        {
            ++wordEnd;
        }

        SetSelection(wordStart, wordEnd);
    }

    private void UpdateSelectionFromMouse(Point clientPoint)
    {
        // Keeps the anchor and moves only the caret to the character under the point.
        int caretPosition = HitTest(clientPoint).textPosition;
        SetSelection(selectionAnchor, caretPosition);
    }

    /// <summary>
    /// Hand over links only while enabled, I-beam elsewhere inside the text area, and the default
    /// cursor over the border and padding.
    /// </summary>
    private void UpdateCursor(Point clientPoint, int linkIndex)
    {
        if (linkIndex >= 0 && Enabled)
        {
            Cursor = Cursors.Hand;
        }
        else if (GetTextAreaBounds().Contains(clientPoint))
        {
            Cursor = Cursors.IBeam;
        }
        else
        {
            Cursor = Cursors.Default;
        }
    }

    /// <summary>
    /// The timer runs only while the pointer is outside the text area on an axis that can actually
    /// scroll; moving back inside stops it.
    /// </summary>
    private void UpdateAutoScrollTimer(Point clientPoint)
    {
        if (autoScrollTimer is null)
        {
            return;
        }

        var textArea = GetTextAreaBounds();
        bool needsVertical = CanScrollVertically && (clientPoint.Y < textArea.Top || clientPoint.Y >= textArea.Bottom);
        bool needsHorizontal = CanScrollHorizontally && (clientPoint.X < textArea.Left || clientPoint.X >= textArea.Right);

        if (needsVertical || needsHorizontal)
        {
            autoScrollTimer.Start();
        }
        else
        {
            autoScrollTimer.Stop();
        }
    }

    private void OnAutoScrollTimerTick(object? sender, EventArgs e)
    {
        // Ticks queued after the drag ended stop the timer instead of scrolling.
        if (!isMouseSelecting)
        {
            autoScrollTimer?.Stop();
            return;
        }

        var textArea = GetTextAreaBounds();
        int deltaX = 0;

        if (lastMousePosition.X < textArea.Left)
        {
            deltaX = -GetAutoScrollStep(textArea.Left - lastMousePosition.X, ColumnWidth);
        }
        else if (lastMousePosition.X >= textArea.Right)
        {
            // The +1 makes a pointer lying exactly on the right or bottom edge, which already
            // counts as outside, count as one pixel past it.
            deltaX = GetAutoScrollStep(lastMousePosition.X - textArea.Right + 1, ColumnWidth);
        }

        int deltaY = 0;

        if (lastMousePosition.Y < textArea.Top)
        {
            deltaY = -GetAutoScrollStep(textArea.Top - lastMousePosition.Y, LineHeight);
        }
        else if (lastMousePosition.Y >= textArea.Bottom)
        {
            deltaY = GetAutoScrollStep(lastMousePosition.Y - textArea.Bottom + 1, LineHeight);
        }

        // Scrolls toward the pointer, then extends the selection to the saved pointer position so
        // the caret follows the newly shown text.
        ScrollBy(deltaX, deltaY);
        UpdateSelectionFromMouse(lastMousePosition);
    }

    // Returns the distance to scroll on one autoscroll tick, given how far the mouse is past the edge of the text
    // area. The distance grows with that distance measured in "units" (a line height when scrolling vertically, or
    // a column width when scrolling horizontally), such that moving the mouse further out scrolls faster.
    private static int GetAutoScrollStep(int distancePastEdge, int unit)
    {
        // With a 16 px line, 32 px past the edge is 2 units, a scale of 0.3 + 1.5 = 1.8, and about
        // 29 px per tick; 1 px past gives 6 px.
        double units = distancePastEdge / (double)unit;
        double scale = 0.3 + (units * 0.75);
        return Math.Max(1, (int)Math.Round(scale * unit));
    }

    private int GetFirstVisibleTextPosition()
    {
        // Hit-tests the left edge at the current vertical offset, giving a character on the
        // topmost visible line, or 0 when there is no layout.
        using var dwTextLayout = GetTextLayout(GetLayoutWidth(GetTextAreaBounds()));

        if (dwTextLayout is null)
        {
            return 0;
        }

        var hitTestPoint = dwTextLayout.HitTestPoint(new Point2Float(0, scrollOffsetY));
        return hitTestPoint.Metrics.TextPosition;
    }

    private void ScrollTextPositionToTop(int textPosition)
    {
        using var dwTextLayout = GetTextLayout(GetLayoutWidth(GetTextAreaBounds()));

        if (dwTextLayout is null)
        {
            return;
        }

        // The position is clamped to the last character index. The line's top becomes the vertical
        // offset while X stays, and SetScrollOffset may stop short of that top near the end of the
        // text.
        int clampedTextPosition = Math.Clamp(textPosition, 0, Math.Max(0, Text.Length - 1));
        var hitTestTextPosition = dwTextLayout.HitTestTextPosition(clampedTextPosition, false);
        SetScrollOffset(scrollOffsetX, (int)Math.Round(hitTestTextPosition.Metrics.Top));
    }

    private void ScrollBy(int deltaX, int deltaY)
    {
        SetScrollOffset(scrollOffsetX + deltaX, scrollOffsetY + deltaY);
    }

    private void SetScrollOffset(int newOffsetX, int newOffsetY)
    {
        // Both offsets are clamped to the current limits, so callers may pass any value, including
        // a negative one.
        int clampedOffsetX = Math.Clamp(newOffsetX, 0, MaxScrollOffsetX);
        int clampedOffsetY = Math.Clamp(newOffsetY, 0, MaxScrollOffsetY);

        // This early return also ends the loop this method starts: setting a scrollbar Value
        // raises ValueChanged, which calls back here with offsets already stored, so that call
        // returns at once.
        if (clampedOffsetX == scrollOffsetX && clampedOffsetY == scrollOffsetY)
        {
            return;
        }

        scrollOffsetX = clampedOffsetX;
        scrollOffsetY = clampedOffsetY;

        if (isHScrollBarVisible && hScrollBar.Value != clampedOffsetX)
        {
            hScrollBar.Value = Math.Clamp(clampedOffsetX, hScrollBar.Minimum, hScrollBar.Maximum);
        }

        if (isVScrollBarVisible && vScrollBar.Value != clampedOffsetY)
        {
            vScrollBar.Value = Math.Clamp(clampedOffsetY, vScrollBar.Minimum, vScrollBar.Maximum);
        }

        Invalidate();
    }

    /// <summary>
    /// Scrolling with a bar lands here; the offset of the other axis is kept.
    /// </summary>
    private void OnVScrollBarValueChanged(object? sender, EventArgs e)
    {
        SetScrollOffset(scrollOffsetX, vScrollBar.Value);
    }

    private void OnHScrollBarValueChanged(object? sender, EventArgs e)
    {
        SetScrollOffset(hScrollBar.Value, scrollOffsetY);
    }

    protected override AccessibleObject CreateAccessibilityInstance()
    {
        return new Direct2DRichTextBoxAccessibleObject(this);
    }

    /// <summary>
    /// Presents the control to accessibility clients as read-only static text whose value is the
    /// whole Text; attempts to set the value are ignored.
    /// </summary>
    private sealed class Direct2DRichTextBoxAccessibleObject(Direct2DRichTextBox owner)
        : ControlAccessibleObject(owner)
    {
        private readonly Direct2DRichTextBox owner = owner;

        public override AccessibleRole Role => AccessibleRole.StaticText;

        public override string? Value
        {
            get => owner.Text;
            set { }
        }

        public override AccessibleStates State => base.State | AccessibleStates.ReadOnly;
    }
}
