/*
 * Paints a push button that has optional text and an optional image. The base class passes its
 * current visual state into OnPaintPushButton, which calls MeasureAndDraw. MeasureAndDraw first
 * gets a content rectangle from MeasureAndDrawBackground, using a visual-style renderer or the
 * classic ControlPaint look, and then places the image and the text as one horizontally centered
 * group. GetPreferredSize and OnLayout call the same MeasureAndDraw with drawing turned off, so a
 * measured size comes from the same layout that painting uses. Device bitmaps for the normal image
 * and for a greyed copy are built on first paint and kept until the image changes, the theme
 * configuration changes or the control is disposed.
 */
using PaintDotNet.Collections;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.DirectWrite;
using PaintDotNet.Drawing;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.Windows;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using PaintDotNet.Gdi;
using PaintDotNet.Resources;
using PaintDotNet.UI;
using PaintDotNet.UI.Media;
using PaintDotNet.VisualStyling;

namespace PaintDotNet.Controls
{
    internal sealed class PdnPushButton
        : PdnPushButtonBase,
        IGlassNotify,
        IOnThemeConfigChanged
    {
        /// <summary>
        /// Makes OnDispose free the image resources at most once.
        /// </summary>
        private bool isDisposed;
        private ScaledResource<Image>? image;
        /// <summary>
        /// The bitmap built from the image's resource and the device bitmap that wraps it; both are
        /// created together by TryGetImageBitmap.
        /// </summary>
        private IBitmap? imageBitmap;
        private DeviceBitmap? imageDeviceBitmap;
        /// <summary>
        /// A BGRA32 copy of the image, rewritten in place into its disabled look, together with its
        /// device bitmap; built by TryGetDisabledImageBitmap.
        /// </summary>
        private IBitmap<ColorBgra32>? disabledImageBitmap;
        private DeviceBitmap? disabledImageDeviceBitmap;

        public ScaledResource<Image>? Image
        {
            get => this.image;
            set
            {
                // Assigning the same instance again does nothing; a different one drops both
                // cached bitmap pairs, so the next paint rebuilds them from the new resource.
                if (value != this.image)
                {
                    FreeImageResources();
                    this.image = value;

                    // Layout and repaint are skipped once the control is disposed.
                    if (!IsDisposed)
                    {
                        PerformLayout();
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// A single brush is reused for every paint; its color is set from the button state just
        /// before the text is drawn.
        /// </summary>
        private readonly SolidColorBrush textBrush = new();

        public PdnPushButton()
            : base()
        {
            Name = "PdnPushButton";
            // A fully transparent BackColor makes MeasureAndDrawBackground skip its GDI fill,
            // because that fill runs only when alpha is not zero.
            BackColor = Color.Transparent;
        }

        protected override void OnDispose(bool disposing)
        {
            if (!this.isDisposed)
            {
                if (disposing)
                {
                    FreeImageResources();
                }

                this.isDisposed = true;
            }

            base.OnDispose(disposing);
        }

        private DeviceBitmap? TryGetImageBitmap()
        {
            // The cache is checked only for null, so the device bitmap is reused until
            // FreeImageResources clears it.
            var image = this.image?.Resource;

            if (image is null)
            {
                return null;
            }

            if (this.imageDeviceBitmap is null)
            {
                // The intermediate bitmap is kept in a field so FreeImageResources can free it
                // later.
                this.imageBitmap = image.ToImagingBitmap();
                this.imageDeviceBitmap = new DeviceBitmap(this.imageBitmap);
            }

            return this.imageDeviceBitmap;
        }

        private DeviceBitmap? TryGetDisabledImageBitmap()
        {
            var image = this.image?.Resource;

            if (image is null)
            {
                return null;
            }

            if (this.disabledImageDeviceBitmap is null)
            {
                // The conversion to ColorBgra32 gives a pixel format that ConvertToDisabled can
                // rewrite; the lock is opened for both read and write because the pixels are read
                // and modified in place.
                this.disabledImageBitmap = image.ToImagingBitmap<ColorBgra32>();

                using (var bitmapLock = this.disabledImageBitmap.Lock(BitmapLockOptions.Read | BitmapLockOptions.Write))
                {
                    DisabledRendering.ConvertToDisabled(bitmapLock.AsRegionPtr());
                }

                this.disabledImageDeviceBitmap = new DeviceBitmap(this.disabledImageBitmap);
            }

            return this.disabledImageDeviceBitmap;
        }

        private void FreeImageResources()
        {
            // Each device bitmap's BitmapSource is cleared before the bitmap behind it is freed.
            if (this.imageDeviceBitmap is not null)
            {
                this.imageDeviceBitmap.BitmapSource = null;
                this.imageDeviceBitmap = null;
            }

            DisposableUtil.Free(ref this.imageBitmap);

            if (this.disabledImageDeviceBitmap is not null)
            {
                this.disabledImageDeviceBitmap.BitmapSource = null;
                this.disabledImageDeviceBitmap = null;
            }

            DisposableUtil.Free(ref this.disabledImageBitmap);
        }

        protected override VisualStyleElement VisualStyleElement
        {
            get
            {
                return VisualStyleElement.Button.PushButton.Normal;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // Layout runs before the base handler, so an auto-sized button is resized to fit the
            // new text.
            PerformLayout();
            base.OnTextChanged(e);
            // The animation duration is zeroed after the base handler runs, so the repaint that
            // Invalidate requests uses no transition time.
            AnimationDurationMs = 0;
            Invalidate();
        }

        /// <summary>
        /// Copies the value of DialogResult to the owner form.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            // FindForm returns null when the button is not on a form, and then only the base click
            // runs; on a modal form, any value other than None closes the form.
            var form = FindForm();

            if (form is not null)
            {
                form.DialogResult = DialogResult;
            }

            base.OnClick(e);
        }

        /// <inheritdoc/>
        public override Size GetPreferredSize(Size proposedSize)
        {
            // proposedSize is ignored; the size comes from the layout pass with drawing turned
            // off, in the Normal state.
            using (Graphics g = CreateGraphics())
            {
                return MeasureAndDraw(g, false, PdnPushButtonState.Normal, false, false);
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (this.AutoSize && !this.IsDisposed)
            {
                using (Graphics g = this.CreateGraphics())
                {
                    Size preferredSize = MeasureAndDraw(
                        g,
                        false,
                        PdnPushButtonState.Normal,
                        false,
                        false);

                    // GrowAndShrink takes the preferred size exactly, while GrowOnly keeps the
                    // larger size in each dimension: with a client size of 100x30 and a preferred
                    // size of 80x40, the result is 100x40.
                    switch (GetAutoSizeMode())
                    {
                        case AutoSizeMode.GrowAndShrink:
                            ClientSize = preferredSize;
                            break;

                        case AutoSizeMode.GrowOnly:
                            ClientSize = new Size(
                                Math.Max(ClientSize.Width, preferredSize.Width),
                                Math.Max(ClientSize.Height, preferredSize.Height));
                            break;
                    }
                }
            }

            base.OnLayout(levent);
        }

        protected override void OnPaintPushButton(
            IDeviceContext dc, 
            PdnPushButtonState buttonState,
            bool drawFocusCues, 
            bool drawKeyboardCues)
        {
            MeasureAndDraw(
                dc,
                true,
                buttonState, 
                drawFocusCues, 
                drawKeyboardCues);
        }

        private Size MeasureAndDraw(
            IDeviceContext dc,
            bool enableDrawing,
            PdnPushButtonState buttonState,
            bool drawFocusCues,
            bool drawKeyboardCues)
        {
            var clientRect = new Rectangle(0, 0, Width, Height);
            // The content rectangle comes from the background pass even when nothing is drawn;
            // text is placed at its top.
            var contentRect = MeasureAndDrawBackground(dc, enableDrawing, buttonState, clientRect);

            // The keyboard-cue flag decides whether hotkey text is rendered with hotkeys enabled.
            HotkeyRenderMode hotkeyRenderMode = drawKeyboardCues ? HotkeyRenderMode.Enabled : HotkeyRenderMode.Disabled;

            return
                DrawingHelpers.DrawWithErrorHandling<IDrawingContext, Size>(
                    // this begin-draw function is invoked after the error check, to allow
                    // for the caller to supply an HDC to use for drawing before attempting
                    // to use a new one created during BeginDraw (in case the original IDC
                    // passed-in is actually invalid)
                    () => enableDrawing ? DrawingContextUtil.BeginDraw(dc, contentRect, false) : DrawingContext.BeginDrawNull(),
                    (dc) =>
                    {
                        // A gap of 2 DIPs between the image and the text, converted to pixels at
                        // the current scale.
                        var spacing =
                            UIScaleFactor.Current.ConvertDipsToPixelsInt(2);

                        // The width limit is 65535 in both modes; the height limit is the content
                        // rectangle only when drawing.
                        var textLayout = UIText.CreateLayout(
                            dc,
                            this.Text,
                            this.Font,
                            default,
                            hotkeyRenderMode,
                            65535,
                            enableDrawing ? contentRect.Height : 65535);

                        textLayout.ParagraphAlignment = ParagraphAlignment.Center;
                        textLayout.TextAlignment = TextAlignment.Center;

                        // After the metrics are read, MaxWidth is shrunk to the measured text
                        // width so that centered alignment works inside the text's own box, which
                        // then starts at textX.
                        var textMetrics = dc.GetCachedOrCreateResource<ITextLayout>(textLayout).Metrics;

                        textLayout.MaxWidth = textMetrics.WidthMax;
                        textLayout.MaxHeight = enableDrawing ? contentRect.Height : textMetrics.Height;

                        int textX;
                        int imageExtent;
                        int imageHeight;

                        if (this.image?.Resource is null)
                        {
                            // With no image the text box is centered in the full width: for a
                            // Width of 100 and text 60 wide, textX is 20.
                            textX = (int)(this.Width - textMetrics.WidthMax) / 2;
                            imageExtent = 0;
                            imageHeight = 0;
                        }
                        else
                        {
                            // The image size is rescaled from the resource's scale factor to the
                            // current UI scale.
                            int imageWidth = UIScaleFactor.RescalePixelsInt(this.image.Resource.Width, this.image.ScaleFactor,
                                UIScaleFactor.Current);

                            imageHeight = UIScaleFactor.RescalePixelsInt(this.image.Resource.Height, this.image.ScaleFactor,
                                UIScaleFactor.Current);

                            // The image, the gap and the text are centered as one group: for a
                            // Width of 100, text 50, spacing 2 and an image 16 wide, x =
                            // (100-50-2-16)/2 = 16 and textX = 16+18 = 34.
                            int x = (int)(this.Width - textMetrics.WidthMax - spacing - imageWidth) / 2;

                            // When there is no text, the image is shifted 2 pixels to the right.
                            if (string.IsNullOrEmpty(this.Text))
                            {
                                x += 2;
                            }

                            // The image is centered vertically in the whole control height, not in
                            // the content rectangle.
                            int y = (this.Height - imageHeight) / 2;
                            var imageRect = new RectFloat(x, y, imageWidth, imageHeight);

                            if (enableDrawing)
                            {
                                // A disabled button draws the cached greyed copy of the image.
                                var imageBitmap = this.Enabled ? TryGetImageBitmap() : TryGetDisabledImageBitmap();

                                if (imageBitmap is not null)
                                {
                                    dc.DrawBitmap(imageBitmap, imageRect, 1.0, InterpolationMode.Linear);
                                }
                            }

                            imageExtent = imageWidth + spacing;
                            textX = x + imageExtent;
                        }

                        if (enableDrawing)
                        {
                            var textColor = GetTextColor(buttonState);
                            this.textBrush.Color = textColor;

                            // Text is drawn from the top of the content rectangle; vertical
                            // centering comes from ParagraphAlignment.Center, with MaxHeight set
                            // to the content height.
                            dc.DrawTextLayout(
                                textX,
                                contentRect.Top,
                                textLayout,
                                this.textBrush,
                                DrawTextOptions.EnableColorFont);
                        }

                        // The measured width is the image extent plus the text width rounded up,
                        // and the height is the larger of the text and image heights; for example,
                        // an image extent of 18 with text 50.3x15.2 and an image 16 high gives
                        // 69x16.
                        int width = imageExtent + (int)Math.Ceiling(textMetrics.WidthMax);
                        int height = Math.Max((int)Math.Ceiling(textMetrics.Height), imageHeight);
                        Size measuredSize = new Size(width, height);

                        if (enableDrawing && drawFocusCues)
                        {
                            // For a ClientSize of 75x23, the focus rectangle gets arguments 4, 4,
                            // 68, 16.
                            var focusRect =
                                new RectFloat(
                                    4,
                                    4,
                                    ClientSize.Width - 7,
                                    ClientSize.Height - 7);

                            dc.DrawFocusRectangle(focusRect);
                        }

                        // The returned size adds Padding and a fixed 14 pixels across and 9 down:
                        // a measured size of 69x16 with zero padding gives 83x25.
                        Size retSzChn = new Size(
                            measuredSize.Width + Padding.Horizontal + 14,
                            measuredSize.Height + Padding.Vertical + 9);

                        return retSzChn;
                    });
        }

        private Rectangle MeasureAndDrawBackground(
            IDeviceContext dc,
            bool enableDrawing,
            PdnPushButtonState buttonState,
            Rectangle clientRect)
        {
            Color backColor = BackColor;

            // The background fill runs only when drawing and when BackColor is not fully
            // transparent.
            if (enableDrawing && backColor.A != 0)
            {
                using (var hdcScope = dc.UseHdc())
                {
                    GdiPaint.ClearRect(hdcScope, clientRect, ((ColorBgra32)BackColor).Bgr);
                }
            }

            // okay starts false, so the visual-style attempt is always made; if visual styling is
            // off, or the renderer throws InvalidOperationException, the classic path below draws
            // the background instead.
            bool okay = false;
            Rectangle contentRect = clientRect;

            if (!okay)
            {
                try
                {
                    if (this.UseVisualStyling)
                    {
                        var pbRenderer = VisualStyleRendererUtil.GetRenderer(
                            VisualStyleElement.ClassName,
                            VisualStyleElement.Part,
                            (int)buttonState);

                        if (enableDrawing)
                        {
                            // For Hot and Pressed, the Default-state background is painted first
                            // and the state's own background is painted over it.
                            if (buttonState == PdnPushButtonState.Hot || buttonState == PdnPushButtonState.Pressed)
                            {
                                var pbDefaultRenderer = VisualStyleRendererUtil.GetRenderer(
                                    VisualStyleElement.ClassName,
                                    VisualStyleElement.Part,
                                    (int)PdnPushButtonState.Default);

                                pbDefaultRenderer.DrawBackground(dc, clientRect);
                            }

                            pbRenderer.DrawBackground(dc, clientRect);
                        }

                        contentRect = pbRenderer.GetBackgroundContentRectangle(dc, clientRect);
                        okay = true;
                    }
                }
                catch (InvalidOperationException)
                {
                    okay = false;
                }
            }

            if (!okay)
            {
                // Pressed maps to Pushed, Disabled maps to Inactive, and every other state,
                // including Hot and Default, maps to Normal.
                ButtonState cps;

                switch (buttonState)
                {
                    case PdnPushButtonState.Pressed:
                        cps = ButtonState.Pushed;
                        break;

                    case PdnPushButtonState.Disabled:
                        cps = ButtonState.Inactive;
                        break;

                    default:
                        cps = ButtonState.Normal;
                        break;
                }

                if (enableDrawing)
                {
                    using (var hdcScope = dc.UseHdc())
                    using (Graphics g = Graphics.FromHdc(hdcScope))
                    {
                        ControlPaint.DrawButton(
                            g,
                            clientRect,
                            cps);
                    }
                }

                // The classic content rectangle shrinks by the 3D border on each side: with a 2x2
                // border, a 75x23 client rectangle becomes 71x19 at (2,2).
                Size border3DSize = SystemInformation.Border3DSize;
                contentRect = clientRect;
                contentRect.Inflate(-border3DSize.Width, -border3DSize.Height);
                okay = true;
            }

            return contentRect;
        }

        /// <summary>
        /// Reads the text color for the state from the visual-style renderer; when that is
        /// unavailable or throws, it uses ForeColor, or GrayText if the button is disabled.
        /// </summary>
        private Color GetTextColor(PdnPushButtonState buttonState)
        {
            Color textColor = Color.Transparent;
            bool okay = false;

            if (!okay)
            {
                try
                {
                    if (this.UseVisualStyling)
                    {
                        var pbRenderer = VisualStyleRendererUtil.GetRenderer(
                            VisualStyleElement.ClassName,
                            VisualStyleElement.Part,
                            (int)buttonState);

                        textColor = pbRenderer.GetColor(ColorProperty.TextColor);
                        okay = true;
                    }
                }
                catch (InvalidOperationException)
                {
                    okay = false;
                }
            }

            if (!okay)
            {
                textColor = Enabled ? ForeColor : SystemColors.GrayText;
                okay = true;
            }

            return textColor;
        }

        void IGlassNotify.NotifyGlassSetting(bool isControlOnGlass)
        {
            // Running animations are stopped and the duration is zeroed before BackColor changes,
            // so the new background is not animated.
            StopAnimations();
            AnimationDurationMs = 0;

            if (isControlOnGlass)
            {
                BackColor = Color.Transparent;
            }
            else if (Parent is not null)
            {
                BackColor = Parent.BackColor;
            }
        }

        void IOnThemeConfigChanged.OnThemeConfigChanged()
        {
            // Drops both cached bitmap pairs so they are rebuilt on the next paint.
            FreeImageResources();
        }
    }
}
