/*
 * A read-only drop-down list whose closed face is painted frame by frame through a
 * GdiBufferedAnimationHandler, which gets every window message first and calls back into
 * GdiPaintAnimationFrame, while rows of the opened list are drawn by OnDrawItem with Direct2D text
 * over a selection highlight. Mouse, drop-down and focus events set the isHot and isPressed flags,
 * and PerformVisualStateChange turns them into buttonState and an animation duration before
 * invalidating or refreshing. Each frame uses the Aero renderer when the Aero theme and user
 * visual styles are both on, otherwise the classic one, and draws background, arrow, text and
 * focus rectangle. GetPreferredSize takes its width from the widest item text, measured in
 * parallel.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Drawing;
using PaintDotNet.DirectWrite;
using PaintDotNet.Gdi;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using PaintDotNet.UI.Media;
using PaintDotNet.VisualStyling;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using SystemBrushes = System.Drawing.SystemBrushes;
using SystemColors = System.Drawing.SystemColors;

namespace PaintDotNet.Controls
{
    using TextAlignment = PaintDotNet.DirectWrite.TextAlignment;

    // Mimicks behavior of MS DropDownList, but provides animation when transitioning from one state to another
    internal sealed class PdnDropDownList
        : PdnComboBox, IGdiBufferedAnimationHost
    {
        /// <summary>
        /// True while the pointer is over the control; set on enter and on every move, cleared on
        /// leave, drop-down close and focus loss.
        /// </summary>
        private bool isHot = false;
        /// <summary>
        /// True from OnDropDown until OnDropDownClosed or focus loss; it outranks every other flag
        /// in UpdateVisualState.
        /// </summary>
        private bool isPressed = false;

        /// <summary>
        /// Replaced on every size change, so code must read this field each time rather than keep a
        /// reference to the handler.
        /// </summary>
        private GdiBufferedAnimationHandler<PdnDropDownList> animationHandler;
        /// <summary>
        /// The state last computed by UpdateVisualState; both renderers draw from it, and the
        /// change from its previous value picks the animation duration.
        /// </summary>
        private ComboBoxState buttonState = ComboBoxState.Normal;
        /// <summary>
        /// Shared by all row draws; OnDrawItem sets its HighlightState before each use.
        /// </summary>
        private SelectionHighlightRenderer selectionHighlightRenderer = new(DeviceColorSpace.Srgb);

        public PdnDropDownList()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // With UserPaint off, OnPaint is not the painting path; the closed face is drawn
            // through the animation handler's callback.
            SetStyle(ControlStyles.UserPaint, false);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            DropDownStyle = ComboBoxStyle.DropDownList;
            FlatStyle = FlatStyle.Flat;
            DrawMode = DrawMode.OwnerDrawFixed;
            // Written through base because this class's BackColor setter always throws.
            base.BackColor = Color.Transparent;

            animationHandler = new GdiBufferedAnimationHandler<PdnDropDownList>(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Both objects are freed only on explicit disposal, not on the finalizer path.
                DisposableUtil.Free(ref animationHandler);
                DisposableUtil.Free(ref selectionHighlightRenderer);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Exposes the protected GetStyle to the animation handler.
        /// </summary>
        bool IGdiBufferedAnimationHost.GetStyle(ControlStyles style) => GetStyle(style);

        protected override void WndProc(ref Message m)
        {
            // The handler sees each message first; when it returns true it has consumed the
            // message and the base combo box never processes it.
            if (!animationHandler.RelayWndProc(ref m))
            {
                base.WndProc(ref m);
            }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // Only the height is kept from the base suggestion.
            var suggestedSize = base.GetPreferredSize(proposedSize);

            // Width is the widest item plus 25 DIPs, but never below the proposed width; e.g. at
            // 100% scale a widest item of 120 px gives 145, while a proposed width of 200 gives
            // 200.
            var preferredWidth = Math.Max(
                GetMaxWidthOfComboBoxItems() + UIScaleFactor.Current.ConvertDipsToPixelsInt(25), proposedSize.Width);
            return new(
                preferredWidth,
                suggestedSize.Height);
        }

        public int GetMaxWidthOfComboBoxItems()
        {
            using (var _ = Systrace.BeginEvent($"{GetType().Name}::{nameof(GetMaxWidthOfComboBoxItems)}"))
            {
                var itemCount = Items.Count;
                var maxWidth = 0;

                // Texts are gathered first so the parallel loop below never touches the Items
                // collection.
                string[] valueTexts = Items.Cast<object>().Select(i => GetItemText(i)).ToArray();

                // Font properties are converted once and shared by every iteration.
                var sizedFontProps = FontUtil.ConvertToSizedFontProperties(Font);

                if (valueTexts.Length > 0)
                {
                    // One slot per item; each iteration writes only its own index, so no locking
                    // is needed.
                    var layoutWidths = new int[valueTexts.Length];

                    // The widths are read right after this call, so it relies on every iteration
                    // having finished before ParallelFor returns.
                    Work.ParallelFor(WaitType.SourceThread, 0, valueTexts.Length, i =>
                    {
                        // A null item text is measured as an empty string.
                        var valueText = valueTexts[i] ?? string.Empty;

                        using (Systrace.BeginEvent(valueText))
                        {
                            DrawingContext.DrawNull(dc =>
                            {
                                // Layout bounds of 65535 leave the text unconstrained for any
                                // realistic item width.
                                var textLayout = UIText.CreateLayout(
                                    dc,
                                    valueText,
                                    sizedFontProps,
                                    maxWidth: 65535.0,
                                    maxHeight: 65535.0);

                                // Fractional widths round up, so a measured 80.2 becomes 81.
                                var widthToUse = (int)Math.Ceiling(dc.GetCachedOrCreateResource(textLayout).Metrics.Width);
                                // maxWidth is still 0 while the loop runs, so this stores
                                // widthToUse itself.
                                layoutWidths[i] = Math.Max(maxWidth, widthToUse);
                            });
                        }
                    });

                    // Only reached with at least one item; with no items the method returns 0.
                    maxWidth = layoutWidths.AsSpan().Max();
                }

                return maxWidth;
            }
        }

        /// <summary>
        /// Fixed at the Transparent value set in the constructor; assigning any color throws
        /// InvalidOperationException.
        /// </summary>
        public sealed override Color BackColor
        {
            get
            {
                return base.BackColor;
            }

            set
            {
                throw new InvalidOperationException();
            }
        }

        private static bool UseVisualStyling
        {
            get
            {
                // Both conditions must hold, the Aero theme and user-enabled visual styles;
                // otherwise frames use the classic renderer and transitions get no duration.
                return ThemeConfig.EffectiveTheme == PdnTheme.Aero && VisualStyleInformation.IsEnabledByUser;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // The old handler is freed and a new one built after each size change; anything it
            // held is discarded.
            DisposableUtil.Free(ref animationHandler);
            animationHandler = new GdiBufferedAnimationHandler<PdnDropDownList>(this);

            base.OnSizeChanged(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            isHot = true;
            // Not immediate: a changed state is repainted through invalidation on the next paint
            // cycle.
            PerformVisualStateChange(false);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            isHot = false;
            PerformVisualStateChange(false);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            isHot = true;
            // Move sets hot again, covering cases where the flag was cleared while the pointer
            // stayed inside, such as after the drop-down closes.
            PerformVisualStateChange(false);
        }

        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);

            isPressed = true;
            PerformVisualStateChange(false);
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);

            isPressed = false;
            isHot = false; // reset the hot flag so it doesn't paint a hot border after lostfocus when mouse already left
            PerformVisualStateChange(false);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            isPressed = false;
            isHot = false;
            // Forced and synchronous: the focus rectangle depends on Focused rather than
            // buttonState, so the repaint must happen even when the state is unchanged.
            PerformVisualStateChange(true, true);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            // Forced for the same reason: gaining focus adds the focus rectangle without changing
            // buttonState.
            PerformVisualStateChange(false, true);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Only recomputes; no flag is set here, so a click alone changes nothing until
            // OnDropDown sets isPressed.
            PerformVisualStateChange(false);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // Runs before the base handler; Enabled already holds its new value, so a disabled
            // control becomes Disabled unless it is still hot or pressed.
            PerformVisualStateChange(false);
            base.OnEnabledChanged(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            // We don't want to animate on text change, because it would
            // feel wrong. Thus, we reset the Duration to 0, then paint.
            animationHandler.AnimationDurationMs = 0;
            // The zero duration stays in effect until UpdateVisualState next sees a state change
            // and sets a new one.
            Invalidate();
        }

        private void PerformVisualStateChange(bool immediateRefresh, bool forceUpdate = false)
        {
            // With forceUpdate true the || short-circuits, so UpdateVisualState does not run and
            // neither buttonState nor the animation duration is recomputed.
            if (forceUpdate || UpdateVisualState())
            {
                if (immediateRefresh)
                {
                    // If we don't refresh immediately (it's synchronous), OnPaint does get
                    // called, but "pevent.ClipRectangle = {X=0,Y=0,Width=0,Height=0}"
                    // so it redraws in the normal mode, and not the transitioning state!
                    Refresh();
                }
                else
                {
                    // The control state has been updated, so a refresh is needed.
                    Invalidate(true);
                }
            }
        }

        /// <summary>
        /// Priority is Pressed, then Hot, then Disabled, then Normal; e.g. a disabled control with
        /// isHot still true resolves to Hot. Returns true only when the state differs from the
        /// previous one.
        /// </summary>
        private bool UpdateVisualState()
        {
            ComboBoxState lastState = buttonState;

            // Set default state.
            if (isPressed)
            {
                buttonState = ComboBoxState.Pressed;
            }
            else if (isHot)
            {
                buttonState = ComboBoxState.Hot;
            }
            else if (!Enabled)
            {
                buttonState = ComboBoxState.Disabled;
            }
            else
            {
                buttonState = ComboBoxState.Normal;
            }

            if (lastState != buttonState)
            {
                // Get animation Duration for transition.
                animationHandler.AnimationDurationMs = GetAnimationDuration(lastState, buttonState);
            }

            return lastState != buttonState;
        }

        /// <summary>
        /// Asks the theme for the ComboBox ReadOnly part's transition time between the two states,
        /// passing the enum values as theme state numbers; returns 0 when visual styling is off or
        /// the lookup throws a non-critical exception.
        /// </summary>
        private static int GetAnimationDuration(ComboBoxState fromState, ComboBoxState toState)
        {
            int durationMs = 0;

            if (UseVisualStyling)
            {
                try
                {
                    durationMs = VisualStyleRendererUtil.GetStateTransitionDurationMs(
                        VisualStyleRendererUtil.GetRenderer(VisualStyleElementEx.ComboBox.ReadOnly),
                        (int)fromState,
                        (int)toState);
                }
                catch (Exception ex) when (!ex.IsCriticalException())
                {
                    // Invalid for some of the states? Got an InvalidOperationException once ...
                    durationMs = 0;
                }
            }

            return durationMs;
        }

        /// <summary>
        /// Left empty so no background is erased before the animation frame paints the face.
        /// </summary>
        protected sealed override void OnPaintBackground(PaintEventArgs pevent)
        {
            // seriously Microsoft? Seriously?!
        }

        protected sealed override void OnPaint(PaintEventArgs pevent)
        {
            // this doesn't get called anymore
            base.OnPaint(pevent);
        }

        /// <summary>
        /// Called by the animation handler for each frame; the Graphics wraps the handler's HDC and
        /// is disposed when the frame ends.
        /// </summary>
        void IGdiBufferedAnimationHost.GdiPaintAnimationFrame(IGdiPaintContext ctx)
        {
            using var g = Graphics.FromHdc(ctx.Hdc);

            if (UseVisualStyling)
            {
                try
                {
                    // Any InvalidOperationException escaping the Aero renderer's own per-call
                    // fallbacks makes the whole frame redraw with the classic renderer, over
                    // whatever Aero already drew.
                    PaintAnimationFrame(g, new AeroRenderer());
                }
                catch (InvalidOperationException)
                {
                    PaintAnimationFrame(g, new ClassicRenderer());
                }
            }
            else
            {
                PaintAnimationFrame(g, new ClassicRenderer());
            }
        }

        /// <summary>
        /// Order matters: background first, then arrow and text on top, and the focus rectangle
        /// last.
        /// </summary>
        private void PaintAnimationFrame(Graphics g, Renderer renderer)
        {
            // Paint the background.
            Rectangle clientRect = ClientRectangle;

            renderer.DrawBackground(g, clientRect, buttonState);

            Rectangle contentRect = renderer.GetContentRectangle(g, clientRect);

            // The arrow starts 16 DIPs before the content's right edge and its width adds
            // contentRect.X, so with a symmetric inset it ends at the client's right edge; e.g. at
            // 100% scale, client (0,0,150,22) with an inset of 3 gives content (3,3,144,16) and an
            // arrow spanning X 131 to 150.
            Rectangle arrowRect = new Rectangle(
                contentRect.Right - UIScaleFactor.Current.ConvertDipsToPixelsInt(16),
                clientRect.Y,
                contentRect.X + UIScaleFactor.Current.ConvertDipsToPixelsInt(16),
                clientRect.Height);
            renderer.DrawArrow(g, arrowRect, buttonState);

            // Text color follows only Enabled, not buttonState.
            Color textColor = Enabled ? SystemColors.ControlText : SystemColors.GrayText;
            renderer.DrawText(g, Text, Font, textColor, contentRect);

            // Drawn only when focused with focus cues shown, and only if the client is at least 2
            // DIPs each way, so the 1-DIP inset on every side leaves a non-negative rectangle.
            if (ShowFocusCues && Focused)
            {
                if (clientRect.Width >= UIScaleFactor.Current.ConvertDipsToPixelsInt(2) && clientRect.Height >= UIScaleFactor.Current.ConvertDipsToPixelsInt(2))
                {
                    var focusRectangle = Rectangle.Inflate(
                        clientRect,
                        -UIScaleFactor.Current.ConvertDipsToPixelsInt(1),
                        -UIScaleFactor.Current.ConvertDipsToPixelsInt(1));
                    ControlPaint.DrawFocusRectangle(g, focusRectangle);
                }
            }
        }

        /// <summary>
        /// Base for both face renderers: subclasses supply content area, background and arrow, and
        /// all share the Direct2D text drawing. Dispose does nothing.
        /// </summary>
        private abstract class Renderer : IDisposable
        {
            public abstract Rectangle GetContentRectangle(Graphics g, Rectangle clientRect);
            public abstract void DrawBackground(Graphics g, Rectangle bounds, ComboBoxState state);
            public abstract void DrawArrow(Graphics g, Rectangle bounds, ComboBoxState state);

            void IDisposable.Dispose() { }

            /// <summary>
            /// Reused by every DrawText call on this instance; only its color changes per call.
            /// </summary>
            private SolidColorBrush textBrush = new();

            public void DrawText(Graphics g, string text, Font font, Color color, Rectangle bounds)
            {
                // Null or empty text draws nothing, leaving only background and arrow.
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }

                // The factory ticket is held for the whole draw and released by the using.
                using var ticket = Direct2DFactory.Use();

                DrawingContextUtil.Draw(
                    ticket.Ref,
                    g,
                    bounds,
                    drawBackground: false, // will render with ClearType on transparent alpha - but we're actually pushing an opaque layer, so that's OK
                    dc =>
                    {
                        // Create the text format.
                        var layout = UIText.CreateLayout(dc, text, font, maxWidth: bounds.Width - 1, maxHeight: bounds.Height);

                        // A single line, vertically centered and leading-aligned, cut at a
                        // character with an ellipsis once it exceeds the bounds width minus one
                        // pixel.
                        layout.ParagraphAlignment = ParagraphAlignment.Center;
                        layout.TextAlignment = TextAlignment.Leading;
                        layout.TrimmingGranularity = TrimmingGranularity.Character;
                        layout.TrimmingStyle = TextTrimmingStyle.Ellipsis;
                        layout.WordWrapping = WordWrapping.NoWrap;

                        // Draw the text.
                        textBrush.Color = color;
                        // The 1-DIP offset shifts the text right inside the content rectangle.
                        var leftMarginPx = UIScaleFactor.Current.ConvertDipsToPixelsInt(1);
                        dc.DrawTextLayout(bounds.X + leftMarginPx, bounds.Y, layout, textBrush, DrawTextOptions.EnableColorFont);
                    });
            }
        }

        /// <summary>
        /// Draws with the current visual style; each method catches InvalidOperationException from
        /// the theme and falls back to its own ClassicRenderer for that call only.
        /// </summary>
        private sealed class AeroRenderer
            : Renderer
        {
            private static readonly VisualStyleElement vseReadOnly = VisualStyleElementEx.ComboBox.ReadOnly;
            private static readonly VisualStyleElement vseDropDownRight = VisualStyleElementEx.ComboBox.DropDownRight;
            private ClassicRenderer fallbackRenderer = new ClassicRenderer();

            public AeroRenderer()
            {
            }

            public override Rectangle GetContentRectangle(Graphics g, Rectangle clientRect)
            {
                try
                {
                    var cbRenderer = VisualStyleRendererUtil.GetRenderer(vseReadOnly);
                    return cbRenderer.GetBackgroundContentRectangle(g, clientRect);
                }
                catch (InvalidOperationException)
                {
                    return fallbackRenderer.GetContentRectangle(g, clientRect);
                }
            }

            public override void DrawBackground(Graphics g, Rectangle bounds, ComboBoxState state)
            {
                try
                {
                    if (state == ComboBoxState.Hot)
                    {
                        // Draw the normal background; the hot one is partially transparent
                        var normalRenderer = VisualStyleRendererUtil.GetRenderer(vseReadOnly.ClassName, vseReadOnly.Part, (int)ComboBoxState.Normal);
                        normalRenderer.DrawBackground(g, bounds);
                    }

                    // For every state this draws the ReadOnly part in that state, using the enum
                    // value as the theme state number.
                    var cbRenderer = VisualStyleRendererUtil.GetRenderer(vseReadOnly.ClassName, vseReadOnly.Part, (int)state);
                    cbRenderer.DrawBackground(g, bounds);
                }
                catch (InvalidOperationException)
                {
                    fallbackRenderer.DrawBackground(g, bounds, state);
                }
            }

            public override void DrawArrow(Graphics g, Rectangle bounds, ComboBoxState state)
            {
                try
                {
                    // Only Disabled selects a distinct arrow state; Normal, Hot and Pressed all
                    // draw the same arrow.
                    var arrowState = (state == ComboBoxState.Disabled)
                        ? 4
                        : 1;
                    var arrowRenderer = VisualStyleRendererUtil.GetRenderer(vseDropDownRight.ClassName, vseDropDownRight.Part, arrowState);
                    arrowRenderer.DrawBackground(g, bounds);
                }
                catch (InvalidOperationException)
                {
                    fallbackRenderer.DrawArrow(g, bounds, state);
                }
            }
        }

        /// <summary>
        /// Theme-independent drawing with ControlPaint and system colors, used when visual styling
        /// is off and as Aero's per-call fallback.
        /// </summary>
        private sealed class ClassicRenderer
            : Renderer
        {
            public override Rectangle GetContentRectangle(Graphics g, Rectangle clientRect)
            {
                // Content is the DropDownRectangle minus the bevel and the extra pixel on the right
                int pixelsInset = SystemInformation.Border3DSize.Width + 1;
                // clientRect is a copy, so shrinking it in place leaves the caller's rectangle
                // intact; e.g. with a 3D border width of 2 the inset is 3 and (0,0,150,22) becomes
                // (3,3,144,16).
                clientRect.Inflate(-pixelsInset, -pixelsInset);
                return clientRect;
            }

            public override void DrawBackground(Graphics g, Rectangle bounds, ComboBoxState state)
            {
                // Hot has no classic look of its own and draws like Normal.
                switch (state)
                {
                    case ComboBoxState.Pressed:
                        ControlPaint.DrawButton(g, bounds, ButtonState.Pushed);
                        break;

                    case ComboBoxState.Disabled:
                        ControlPaint.DrawButton(g, bounds, ButtonState.Inactive);
                        break;

                    default:
                        ControlPaint.DrawButton(g, bounds, ButtonState.Normal);
                        break;
                }
            }

            /// <summary>
            /// Reused point buffer, overwritten on every DrawArrow call.
            /// </summary>
            readonly Point[] drawArrowPoints3 = new Point[3];

            public override void DrawArrow(Graphics g, Rectangle bounds, ComboBoxState state)
            {
                // A downward triangle 8 DIPs wide and 4 tall around the center; e.g. bounds
                // (131,0,19,22) at 100% give center (140,11), the odd width moves it to 141, and
                // the points are (145,9), (141,13) and (137,9).
                Point center = new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);

                // make sure the arrow is relatively centered. If odd width, add 1.
                center.X += bounds.Width % 2;
                drawArrowPoints3[0] = new Point(center.X + UIScaleFactor.Current.ConvertDipsToPixelsInt(4), center.Y - UIScaleFactor.Current.ConvertDipsToPixelsInt(2));
                drawArrowPoints3[1] = new Point(center.X, center.Y + UIScaleFactor.Current.ConvertDipsToPixelsInt(2));
                drawArrowPoints3[2] = new Point(center.X - UIScaleFactor.Current.ConvertDipsToPixelsInt(4), center.Y - UIScaleFactor.Current.ConvertDipsToPixelsInt(2));

                // Always ControlText, so a disabled classic arrow looks the same as an enabled
                // one.
                g.FillPolygon(SystemBrushes.ControlText, drawArrowPoints3);
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // The edit area is skipped because GdiPaintAnimationFrame paints the closed face; only
            // rows of the opened list are drawn here.
            if (e.State.HasFlag(DrawItemState.ComboBoxEdit))
            {
                return;
            }

            // No item (index -1) or a zero-area row draws nothing.
            if (e.Index == -1 || e.Bounds.HasArea() == false)
            {
                return;
            }

            var item = Items[e.Index];
            // Null item text draws as empty, leaving only the background and highlight.
            var displayText = GetItemText(item) ?? string.Empty;

            using var _ = Systrace.BeginEvent($"{nameof(PdnDropDownList)}::{nameof(OnDrawItem)}({displayText})");

            // Only Selected matters; focus and other item state flags do not change the look.
            HighlightState highlightState = e.State.HasFlag(DrawItemState.Selected)
                ? HighlightState.Selected
                : HighlightState.Normal;

            // The shared renderer is switched per row before its text brush is read, so the brush
            // matches that row's highlight.
            this.selectionHighlightRenderer.HighlightState = highlightState;
            var textBrush = this.selectionHighlightRenderer.EmbeddedTextBrush;

            // Background follows the theme: the Aero content color, otherwise the system window
            // color.
            var textBackColor = ThemeConfig.EffectiveTheme == PdnTheme.Aero
                ? AeroColors.ContentBackColor
                : SystemColors.Window;

            var leftMarginPx = UIScaleFactor.Current.ConvertDipsToPixelsInt(3);

            using var ticket = Direct2DFactory.Use();

            DrawingContextUtil.Draw(
                ticket.Ref,
                e.Graphics,
                e.Bounds,
                false,
                dc =>
                {
                    // Cleared first so the highlight renders over an opaque background rather than
                    // whatever the row held.
                    dc.Clear(textBackColor);
                    this.selectionHighlightRenderer.RenderBackground(dc, e.Bounds);

                    // The layout width leaves out the 3-DIP left margin so trimmed text still ends
                    // inside the row.
                    var layout = UIText.CreateLayout(dc, displayText, this.Font, maxWidth: e.Bounds.Width - leftMarginPx, maxHeight: e.Bounds.Height);

                    layout.ParagraphAlignment = ParagraphAlignment.Center;
                    layout.TextAlignment = TextAlignment.Leading;
                    layout.TrimmingGranularity = TrimmingGranularity.Character;
                    layout.TrimmingStyle = TextTrimmingStyle.Ellipsis;
                    layout.WordWrapping = WordWrapping.NoWrap;

                    dc.DrawTextLayout(e.Bounds.X + leftMarginPx, e.Bounds.Y, layout, textBrush, DrawTextOptions.EnableColorFont);
                });
        }
    }
}
