/*
 * Owner-drawn push button that places an optional scaled image to the left of centered text. One
 * routine does both measuring and painting, so auto-sizing, preferred size and painting all use
 * the same geometry. The image bitmap, a disabled-looking copy and the image's transparent left
 * margin are built lazily and cached. These caches are dropped when the image changes, the theme
 * configuration changes or the control is disposed. Backgrounds come from visual styles when they
 * are in use, with a classic ControlPaint fallback when styling is off or the renderer throws.
 * Clicking copies the button's DialogResult onto the owning form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.Drawing;
using PaintDotNet.Gdi;
using PaintDotNet.ObjectModel;
using PaintDotNet.VisualStyling;
using IDeviceContext = System.Drawing.IDeviceContext;
using static PaintDotNet.Imaging.BitmapExtensions;
using static PaintDotNet.Imaging.BitmapLockExtensions;

#nullable enable

namespace PaintDotNet.Controls
{
    using TextAlignment = PaintDotNet.DirectWrite.TextAlignment;
    internal sealed unsafe class PdnPushButton
        : PdnPushButtonBase,
        IGlassNotify,
        IOnThemeConfigChanged
    {
        private bool isDisposed = false;

        #region Class Properties
        /// <summary>
        /// Scaled image shown beside the text; null means text only. Its Resource size and
        /// ScaleFactor determine the displayed size.
        /// </summary>
        private Resources.ScaledResource<Image>? image;
        public Resources.ScaledResource<Image>? Image
        {
            get => image;
            set
            {
                // Assigning the same instance does nothing. A different one drops the cached
                // bitmaps and inset, then lays out and repaints unless the control is disposed.
                if (!ReferenceEquals(value, image))
                {
                    FreeImageResources();
                    image = value;

                    if (!IsDisposed)
                    {
                        PerformLayout();
                        Invalidate();
                    }
                }
            }
        }
        #endregion

        #region Constructor & Destructor

        /// <summary>
        /// Single brush reused for every text draw; its color is reset to the current state's text
        /// color before each draw.
        /// </summary>
        private readonly PaintDotNet.UI.Media.SolidColorBrush textBrush = new();

        public PdnPushButton()
        {
            Name = "PdnPushButton";
            BackColor = Color.Transparent;
        }

        /// <see cref="PdnControl.OnDispose(bool)"/>
        protected override void OnDispose(bool disposing)
        {
            // The flag makes cache freeing run at most once, while base disposal still runs on
            // every call.
            if (!isDisposed)
            {
                if (disposing)
                {
                    FreeImageResources();
                }

                isDisposed = true;
            }

            base.OnDispose(disposing);
        }

        private PaintDotNet.UI.Media.DeviceBitmap? TryGetImageBitmap()
        {
            // Returns null when no image is set. Otherwise it builds the imaging bitmap and its
            // device wrapper on first use and returns the cached wrapper afterwards.
            Image? image = this.image?.Resource;

            if (image is null)
            {
                return null;
            }

            if (imageDeviceBitmap is null)
            {
                // Lazy instantiation.
                imageBitmap = image.ToImagingBitmap();
                imageDeviceBitmap = new(imageBitmap);
            }

            return imageDeviceBitmap;
        }

        private PaintDotNet.UI.Media.DeviceBitmap? TryGetDisabledImageBitmap()
        {
            Image? image = this.image?.Resource;

            if (image is null)
            {
                return null;
            }

            // On first use the image is copied to BGRA32 and converted in place under a read-write
            // lock before wrapping, so the cached bitmap already holds the disabled appearance.
            if (disabledImageDeviceBitmap is null)
            {
                // Lazy instantiation.
                disabledImageBitmap = image.ToImagingBitmap<Imaging.ColorBgra32>();

                using (var bitmapLock = disabledImageBitmap.Lock(Imaging.BitmapLockOptions.ReadWrite))
                {
                    VisualStyling.DisabledRendering.ConvertToDisabled(bitmapLock.AsRegionPtr());
                }

                disabledImageDeviceBitmap = new(disabledImageBitmap);
            }

            return disabledImageDeviceBitmap;
        }

        private void FreeImageResources()
        {
            // Each device bitmap is detached from its source before that source is freed. The
            // inset is reset to null so the next measure recomputes it for the new image.
            if (imageDeviceBitmap is not null)
            {
                imageDeviceBitmap.BitmapSource = null;
                imageDeviceBitmap = null;
            }

            DisposableUtil.Free(ref imageBitmap);

            if (disabledImageDeviceBitmap is not null)
            {
                disabledImageDeviceBitmap.BitmapSource = null;
                disabledImageDeviceBitmap = null;
            }

            DisposableUtil.Free(ref disabledImageBitmap);

            imageOpaqueInsetLeft = null;
        }
        #endregion

        /// <summary>
        /// Lazy caches filled by the TryGet methods and cleared by FreeImageResources; each device
        /// bitmap wraps the imaging bitmap declared beside it.
        /// </summary>
        private PaintDotNet.UI.Media.DeviceBitmap? imageDeviceBitmap;
        private PaintDotNet.Imaging.IBitmap? imageBitmap;
        private PaintDotNet.UI.Media.DeviceBitmap? disabledImageDeviceBitmap;
        private PaintDotNet.Imaging.IBitmap<Imaging.ColorBgra32>? disabledImageBitmap;
        /// <summary>
        /// Null means the value has not been computed yet; 0 is a valid cached result.
        /// </summary>
        private int? imageOpaqueInsetLeft;

        #region Miscellaneous Helper Methods
        private int GetImageOpaqueInsetLeft()
        {
            // Memoizes the inset, measured in source-image pixels; with no image the inset is 0.
            if (imageOpaqueInsetLeft is null)
            {
                Image? image = this.image?.Resource;
                imageOpaqueInsetLeft = image is null ? 0 : GetImageOpaqueInsetLeft(image);
            }

            return imageOpaqueInsetLeft.Value;
        }

        // determine how many pixels can be removed from the left of the image while keeping all opaque pixels
        private static int GetImageOpaqueInsetLeft(Image image)
        {
            using var bitmap = image.ToImagingBitmap<PaintDotNet.Imaging.ColorBgra32>();
            return GetBitmapOpaqueInsetLeft(bitmap);
        }

        /// <summary>
        /// Scans every row, and each row only up to the current width, lowering width to the first
        /// opaque column found. The result is the smallest leftmost-opaque x across all rows: rows
        /// whose first opaque pixels are at 5 and 3 give 3. A fully transparent bitmap leaves width
        /// unchanged and yields 0.
        /// </summary>
        private static int GetBitmapOpaqueInsetLeft(PaintDotNet.Imaging.IBitmap<PaintDotNet.Imaging.ColorBgra32> bitmap)
        {
            using var bitmapLock = bitmap.Lock(PaintDotNet.Imaging.BitmapLockOptions.Read);

            var bitmapRegion = bitmapLock.AsRegionPtr();

            int width = bitmapRegion.Width;

            for (int y = 0; y < bitmapRegion.Height; ++y)
            {
                var row = bitmapRegion.GetAddressOfRow(y);

                for (int x = 0; x < width; ++x)
                {
                    if (row[x].A > 0)
                    {
                        width = x;
                        break;
                    }
                }
            }

            return width == bitmapRegion.Width ? 0 : width;
        }
        #endregion

        protected override VisualStyleElement VisualStyleElement => VisualStyleElement.Button.PushButton.Normal;

        #region Overridden So Things Nest Nicely
        /// <see cref="PdnButtonBase.OnTextChanged"/>
        protected override void OnTextChanged(EventArgs e)
        {
            // Layout runs before the base handler so that auto-size picks up the new text's width.
            PerformLayout();
            base.OnTextChanged(e);
            AnimationDurationMs = 0;
            Invalidate();
        }

        /// <see cref="PdnButtonBase.OnClick(EventArgs)"/>
        protected override void OnClick(EventArgs e)
        {
            // The owning form's DialogResult is set before base click handling, and only when the
            // button sits on a form.
            Form? parentForm = FindForm();

            if (parentForm is not null)
            {
                parentForm.DialogResult = DialogResult;
            }

            base.OnClick(e);
        }
        #endregion

        /// <see cref="PaintDotNet.Controls.PdnControl.GetPreferredSize(System.Drawing.Size)"/>
        public override Size GetPreferredSize(Size proposedSize)
        {
            Size maxSize = new(Math.Min(Int16.MaxValue, proposedSize.Width), Math.Min(Int16.MaxValue, proposedSize.Height));

            using (Graphics g = CreateGraphics())
            {
                // The result comes from a measure-only pass: the content size plus Padding and
                // fixed button margins.
                return MeasureAndDraw(g, false, PdnPushButtonState.Normal, false, false);
            }
        }

        /// <see cref="Control.OnLayout(LayoutEventArgs)"/>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Only auto-sized, undisposed buttons resize. GrowAndShrink takes the measured size.
            // GrowOnly keeps the larger value per dimension, so a current 80x23 with a measured
            // 60x30 becomes 80x30. Other modes leave the size unchanged.
            if (AutoSize && !IsDisposed)
            {
                using (Graphics g = CreateGraphics())
                {
                    Size paintSize = MeasureAndDraw(g, false, PdnPushButtonState.Normal, false, false);
                    switch (GetAutoSizeMode())
                    {
                        case AutoSizeMode.GrowAndShrink:
                            ClientSize = paintSize;
                            break;

                        case AutoSizeMode.GrowOnly:
                            ClientSize = new(Math.Max(ClientSize.Width, paintSize.Width), Math.Max(ClientSize.Height, paintSize.Height));
                            break;
                    }
                }
            }

            base.OnLayout(levent);
        }

        /// <see cref="PdnPushButtonBase.OnPaintPushButton(IDeviceContext, PdnPushButtonState, bool, bool)"/>
        protected override void OnPaintPushButton(
            IDeviceContext dc,
            PdnPushButtonState buttonState,
            bool drawFocusCues,
            bool drawKeyboardCues)
        {
            MeasureAndDraw(dc, true, buttonState, drawFocusCues, drawKeyboardCues);
        }

        #region Painting
        /// <summary>
        /// Measures and/or draws the control.
        /// When measuring, it will only reflect the size of the text (not the control's ClientSize).
        /// When drawing, it will draw within the ClientRect exactly.
        /// </summary>
        private Size MeasureAndDraw(
            IDeviceContext dc,
            bool enableDrawing,
            PdnPushButtonState buttonState,
            bool drawFocusCues,
            bool drawKeyboardCues)
        {
            // Covers the full control, which the background step narrows to the content rectangle
            // inside the theme's borders.
            Rectangle clientRect = new(0, 0, Width, Height);

            Rectangle contentRect = MeasureAndDrawBackground(dc, enableDrawing, buttonState, clientRect);

            var hotkeyRenderMode = drawKeyboardCues ? HotkeyRenderMode.Show : HotkeyRenderMode.Hide;

            // When measuring, a null drawing context is used so the same layout math runs without
            // producing output.
            return DrawingHelpers.DrawWithErrorHandling<IDrawingContext, Size>(
                () => enableDrawing
                    ? Drawing.DrawingContextUtil.BeginDraw(dc, contentRect, false)
                    : DrawingContext.BeginDrawNull(),
                (dc) =>
                {
                    // First let's set everything up

                    var scalingContext = UIScaleFactor.Current;
                    // A 2-DIP gap between image and text, converted to pixels for the current
                    // scale.
                    int imageAndTextPadding = scalingContext.ConvertDipsToPixelsInt(2); // [ImageAndTextPadding]

                    // Width is effectively unbounded at 65535. Height is the content height when
                    // drawing and unbounded when measuring.
                    var textLayout = UI.Media.UIText.CreateLayout(dc,
                        Text,
                        this.Font,
                        null,
                        hotkeyRenderMode,
                        65535,
                        enableDrawing ? contentRect.Height : 65535);

                    textLayout.ParagraphAlignment = ParagraphAlignment.Center;
                    textLayout.TextAlignment = TextAlignment.Center;

                    // Once measured, the layout is shrunk to the text's natural width, and to its
                    // natural height when measuring, so centering happens within the text block
                    // itself.
                    var textMetrics = dc.GetCachedOrCreateResource(textLayout).Metrics;
                    textLayout.MaxWidth = textMetrics.WidthMax;
                    textLayout.MaxHeight = enableDrawing ? contentRect.Height : textMetrics.Height;

                    // Next, measure and draw image
                    int imageRealX;
                    int finalNonTextWidth;
                    int postTextOffset;

                    if (image?.Resource is null)
                    {
                        // With no image, the text is centered across the whole control: width 100
                        // and text 40 give x 30.
                        imageRealX = (int)(Width - textMetrics.WidthMax) / 2;
                        finalNonTextWidth = 0;
                        postTextOffset = 0;
                    }
                    else
                    {
                        int imageDisplayWidth = UIScaleFactor.RescalePixelsInt(image.Resource.Width, image.ScaleFactor, UIScaleFactor.Current);
                        int imageDisplayHeight = UIScaleFactor.RescalePixelsInt(image.Resource.Height, image.ScaleFactor, UIScaleFactor.Current);

                        // With text present, the image's transparent left margin is converted from
                        // source to display pixels and cropped out. An inset of 4 in a 16-pixel
                        // source shown at 32 removes 8.
                        int whitespaceToRemove = string.IsNullOrEmpty(Text) ? 0 : GetImageOpaqueInsetLeft() * imageDisplayWidth / image.Resource.Width;
                        int displayedImageWidth = imageDisplayWidth - whitespaceToRemove;
                        postTextOffset = imageDisplayHeight;

                        // Image, padding and text are centered together as one block. For example,
                        // width 100, text 40, padding 2 and a displayed image of 24 leave 34, so
                        // the block starts at 17. The start is then moved left by the removed
                        // margin of 8, to 9, so the opaque part begins at 17.
                        int nonTextWidth = (int)(Width - textMetrics.WidthMax - imageAndTextPadding - displayedImageWidth);
                        imageRealX = (nonTextWidth / 2) - whitespaceToRemove;

                        // Nudge the image a little to the right if there's no text.
                        if (string.IsNullOrEmpty(Text))
                        {
                            imageRealX += 2;
                        }

                        // The image is centered vertically in the whole control: height 30 and
                        // image 16 give y 7.
                        int imageRealY = (Height - imageDisplayHeight) / 2;
                        var imageRealRect = new Rendering.RectFloat(imageRealX, imageRealY, imageDisplayWidth, imageDisplayHeight);

                        if (enableDrawing)
                        {
                            // A disabled control draws the pre-converted disabled copy; nothing is
                            // drawn if no bitmap is available.
                            var imageBitmap = Enabled ? TryGetImageBitmap() : TryGetDisabledImageBitmap();
                            if (imageBitmap is not null)
                            {
                                dc.DrawBitmap(imageBitmap, imageRealRect, 1.0, InterpolationMode.Linear);
                            }
                        }

                        // The width reported for the image counts only its cropped part plus
                        // padding, so the removed margin is not included in the size.
                        finalNonTextWidth = displayedImageWidth + imageAndTextPadding;
                        // Text x follows the full image width plus padding. Because the image was
                        // shifted left by the margin, text lands just after the opaque part: 9 +
                        // 32 + 2 = 43.
                        imageRealX += imageDisplayWidth;
                        imageRealX += imageAndTextPadding;
                    }

                    // Next, measure and draw text.
                    if (enableDrawing)
                    {
                        var textColor = GetTextColor(buttonState);
                        textBrush.Color = textColor;
                        // Drawn from the content rectangle's top; the layout's centered paragraph
                        // alignment and its height handle vertical centering.
                        dc.DrawTextLayout(imageRealX, contentRect.Top, textLayout, textBrush, DrawTextOptions.EnableColorFont);
                    }

                    // Return the final size
                    int directTextWidthInt = (int)Math.Ceiling(textMetrics.WidthMax);

                    int finalWidth = finalNonTextWidth + directTextWidthInt;
                    // Content height is the taller of the text height and the image display
                    // height.
                    int finalHeight = Math.Max((int)Math.Ceiling(textMetrics.Height), postTextOffset);

                    var imageAndTextSize = new Size(finalWidth, finalHeight);

                    // Next, draw focus cues if needed.
                    if (enableDrawing && drawFocusCues)
                    {
                        // Focus rectangle is inset 4 pixels from the top-left and 3 from the
                        // bottom-right.
                        dc.DrawFocusRectangle(new(4, 4, ClientSize.Width - 7, ClientSize.Height - 7));
                    }

                    scalingContext = UIScaleFactor.Current;
                    int buttonRadiusDips = scalingContext.ConvertDipsToPixelsInt(14);
                    scalingContext = UIScaleFactor.Current;
                    int verticalSpaceBetweenButton = scalingContext.ConvertDipsToPixelsInt(9);
                    // Adds Padding plus 14 DIPs horizontally and 9 DIPs vertically, both scaled.
                    // At 100% with no padding, content of 74x16 gives 88x25.
                    return new(imageAndTextSize.Width + Padding.Horizontal + buttonRadiusDips, imageAndTextSize.Height + Padding.Vertical + verticalSpaceBetweenButton);
                });
        }

        /// <summary>
        /// Measures and/or draws the control's background, and also calculates the button's content rectangle.
        /// </summary>
        private Rectangle MeasureAndDrawBackground(
            IDeviceContext dc,
            bool enableDrawing,
            PdnPushButtonState buttonState,
            Rectangle clientRect)
        {
            // A non-transparent BackColor is first cleared with GDI; the default Transparent skips
            // this step.
            Color color = this.BackColor;

            if (enableDrawing && color.A > 0)
            {
                using (var hdc = dc.UseHdc())
                {
                    GdiPaint.ClearRect((nint)hdc, clientRect, ((Imaging.ColorBgra32)color).Bgr);
                }
            }

            bool drawProper = false;
            Rectangle contentRect = clientRect;

            // The loop finishes in one pass: either visual styling succeeds, or the fallback block
            // sets the flag.
            while (!drawProper)
            {
                try
                {
                    if (UseVisualStyling)
                    {
                        var vsr = VisualStyling.VisualStyleRendererUtil.GetRenderer(
                            this.VisualStyleElement.ClassName,
                            this.VisualStyleElement.Part,
                            (int)buttonState
                        );

                        if (enableDrawing)
                        {
                            // Hot and pressed states are drawn on top of the default state.
                            if (buttonState == PdnPushButtonState.Hot || buttonState == PdnPushButtonState.Pressed)
                            {
                                var defaultVsr = VisualStyling.VisualStyleRendererUtil.GetRenderer(this.VisualStyleElement.ClassName,
                                    this.VisualStyleElement.Part, (int)PdnPushButtonState.Default);

                                defaultVsr.DrawBackground(dc, clientRect);
                            }

                            vsr.DrawBackground(dc, clientRect);
                        }

                        // Content rectangle comes from the theme part's content margins and is
                        // computed even when only measuring.
                        contentRect = vsr.GetBackgroundContentRectangle(dc, clientRect);
                        drawProper = true;
                    }
                }
                catch (InvalidOperationException)
                {
                    // A renderer failure falls through to classic drawing.
                    drawProper = false;
                }

                if (!drawProper)
                {
                    ButtonState fallbackButtonState;

                    // Classic drawing maps Pressed to Pushed and Disabled to Inactive; Hot,
                    // Default and the other states draw as Normal.
                    switch (buttonState)
                    {
                        case PdnPushButtonState.Pressed:
                            fallbackButtonState = ButtonState.Pushed;
                            break;

                        case PdnPushButtonState.Disabled:
                            fallbackButtonState = ButtonState.Inactive;
                            break;

                        default:
                            fallbackButtonState = ButtonState.Normal;
                            break;
                    }

                    if (enableDrawing)
                    {
                        using var dcHdc = dc.UseHdc();
                        using Graphics g = Graphics.FromHdc((nint)dcHdc);

                        ControlPaint.DrawButton(g, clientRect, fallbackButtonState);
                    }

                    // Fallback content is the client rectangle inset on every side by the system
                    // 3D border size.
                    Size borderSize = SystemInformation.Border3DSize;
                    contentRect = clientRect;
                    contentRect.Inflate(-borderSize.Width, -borderSize.Height);

                    drawProper = true;
                }
            }

            return contentRect;
        }

        /// <summary>
        /// Figures out what the text color should be.
        /// </summary>
        private Color GetTextColor(PdnPushButtonState buttonState)
        {
            Color textColor = Color.Transparent;
            bool gotTextColor = false;

            if (!gotTextColor)
            {
                try
                {
                    if (UseVisualStyling)
                    {
                        // Theme text color for the state; a renderer failure or disabled styling
                        // falls back to ForeColor, or to GrayText when the control is disabled.
                        textColor = VisualStyling.VisualStyleRendererUtil.GetRenderer(
                            this.VisualStyleElement.ClassName,
                            this.VisualStyleElement.Part,
                            (int)buttonState).GetColor(ColorProperty.TextColor);
                        gotTextColor = true;
                    }
                }
                catch (InvalidOperationException)
                {
                    gotTextColor = false;
                }
            }

            if (!gotTextColor)
            {
                textColor = this.Enabled ? this.ForeColor : SystemColors.GrayText;
                gotTextColor = true;
            }

            return textColor;
        }
        #endregion

        #region Glass
        void IGlassNotify.NotifyGlassSetting(bool isControlOnGlass)
        {
            // Animations stop and the duration is zeroed before BackColor changes. On glass the
            // back becomes transparent; otherwise it copies the parent's, and with no parent it is
            // left unchanged.
            StopAnimations();
            AnimationDurationMs = 0;

            // In case this button is being used for tab-like buttons.
            if (isControlOnGlass)
            {
                BackColor = Color.Transparent;
            }
            else if (Parent is not null)
            {
                BackColor = Parent.BackColor;
            }
        }
        #endregion

        void IOnThemeConfigChanged.OnThemeConfigChanged()
        {
            // Drops the cached bitmaps, including the disabled copy, so they are rebuilt from the
            // image on next paint.
            FreeImageResources();
        }
    }
}
