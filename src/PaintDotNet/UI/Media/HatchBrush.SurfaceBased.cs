/*
 * Defines a freezable brush whose hatch style and foreground and background colors are dependency
 * properties, and renders it in Direct2D as a tiled 8×8 bitmap. Whenever the Direct2D resource is
 * created or updated, GDI+ paints the hatch into a CPU surface. That surface is converted in place
 * to premultiplied alpha and wrapped, without copying its pixels, as a premultiplied bitmap.
 * Creating the resource builds a device bitmap and a wrapping bitmap brush from that bitmap.
 * Updating it copies a freshly painted bitmap into the existing brush's bitmap.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Windows;
using PaintDotNet.Direct2D1;
using PaintDotNet.Drawing;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.UI.Media
{
    internal sealed class HatchBrush : Brush
    {
        /// <summary>
        /// Defaults to white, so a brush built with only a foreground color gets a white
        /// background.
        /// </summary>
        public static readonly DependencyProperty BackgroundColorProperty =
            DependencyProperty.Register(
                "BackgroundColor",
                typeof(ColorRgba128Float),
                typeof(HatchBrush),
                new PropertyMetadata((ColorRgba128Float)Colors.White));

        public static readonly DependencyProperty ForegroundColorProperty =
            DependencyProperty.Register(
                "ForegroundColor",
                typeof(ColorRgba128Float),
                typeof(HatchBrush),
                new PropertyMetadata((ColorRgba128Float)Colors.Black));

        /// <summary>
        /// The default is stored as a boxed enum from EnumUtil.GetBoxed, and the setter boxes new
        /// values through the same helper.
        /// </summary>
        public static readonly DependencyProperty HatchStyleProperty =
            DependencyProperty.Register(
                "HatchStyle",
                typeof(HatchStyle),
                typeof(HatchBrush),
                new PropertyMetadata(EnumUtil.GetBoxed(HatchStyle.Percent50)));

        public HatchBrush()
        {
        }

        public HatchBrush(HatchStyle hatchStyle, ColorRgba128Float foregroundColor)
        {
            this.HatchStyle = hatchStyle;
            this.ForegroundColor = foregroundColor;
        }

        public HatchBrush(HatchStyle hatchStyle, ColorRgba128Float foregroundColor, ColorRgba128Float backgroundColor)
        {
            this.HatchStyle = hatchStyle;
            this.ForegroundColor = foregroundColor;
            this.BackgroundColor = backgroundColor;
        }

        public ColorRgba128Float BackgroundColor
        {
            get
            {
                return (ColorRgba128Float)GetValue(BackgroundColorProperty);
            }

            set
            {
                SetValue(BackgroundColorProperty, value);
            }
        }

        public ColorRgba128Float ForegroundColor
        {
            get
            {
                return (ColorRgba128Float)GetValue(ForegroundColorProperty);
            }

            set
            {
                SetValue(ForegroundColorProperty, value);
            }
        }

        public HatchStyle HatchStyle
        {
            get
            {
                return (HatchStyle)GetValue(HatchStyleProperty);
            }

            set
            {
                SetValue(HatchStyleProperty, EnumUtil.GetBoxed(value));
            }
        }

        /// <summary>
        /// Freezable cloning needs a fresh instance, so this returns one with default property
        /// values.
        /// </summary>
        protected override System.Windows.Freezable CreateInstanceCore()
        {
            return new HatchBrush();
        }

        protected override IBrush CreateDirect2DResource(IServiceProvider services)
        {
            IRenderTarget renderTarget = services.GetService<IRenderTarget>();

            // The CPU bitmap and the device bitmap are both disposed when this method returns, so
            // only the brush reaches the caller.
            using (IBitmap bitmap = CreateHatchBitmap())
            {
                using (IDeviceBitmap premultipliedBitmap = renderTarget.CreateBitmap(bitmap, null))
                {
                    // Wrapping in both directions tiles the 8×8 pattern across any filled area.
                    // Nearest-neighbor sampling keeps each hatch pixel hard-edged when scaled.
                    var bitmapBrushProperties = new BitmapBrushProperties(ExtendMode.Wrap, ExtendMode.Wrap, InterpolationMode.NearestNeighbor);
                    var brushProperties = GetDirect2DBrushProperties();
                    return renderTarget.CreateBitmapBrush(premultipliedBitmap, bitmapBrushProperties, brushProperties);
                }
            }
        }

        /// <summary>
        /// Returning true makes every change go through UpdateDirect2DResource, which repaints the
        /// existing brush's bitmap instead of creating a new brush.
        /// </summary>
        protected override bool CanUpdateDirect2DResource(IBrush resource, long oldVersion)
        {
            return true;
        }

        protected override void UpdateDirect2DResource(IServiceProvider services, IBrush resource)
        {
            // The cast throws unless the resource is the bitmap brush made by
            // CreateDirect2DResource. Because both bitmaps are always 8×8, the copy with null
            // offset and rectangle covers the whole target.
            var bitmapBrush = (IBitmapBrush)resource;

            using (IBitmap bitmap = CreateHatchBitmap())
            {
                using (IDeviceBitmap target = bitmapBrush.GetBitmap())
                {
                    target.CopyFromBitmap(destinationOffset: null, bitmap, sourceRectangle: null);
                }
            }
        }

        internal unsafe IBitmap<ColorPbgra32> CreateHatchBitmap()
        {
            // Reading the dependency properties requires the calling thread to be this object's
            // owning thread.
            VerifyAccess();

            ISurfaceRef<ColorBgra> standardHatchSurface = CreateHatchSurface();
            ISurface<ColorBgra> surface = standardHatchSurface;
            // The pixels are converted in place, so the same memory can then be read as
            // ColorPbgra32.
            surface.ConvertToPremultipliedAlpha();

            // The bitmap points straight at the surface's Scan0 and stride, at 96 DPI in both
            // directions.
            var premultipliedHatchBitmap = new SharedBitmap<ColorPbgra32>(
                    standardHatchSurface,
                    ((IRenderer<ColorBgra>)surface).Width,
                    ((IRenderer<ColorBgra>)surface).Height,
                    (ColorPbgra32*)(void*)surface.Scan0,
                    surface.Stride,
                    96.0,
                    96.0);

            // The surface is not disposed here. It is handed to the bitmap as a cleanup object,
            // because the bitmap reads directly from its memory.
            premultipliedHatchBitmap.AddCleanupObject(standardHatchSurface);

            return premultipliedHatchBitmap;
        }

        [SuppressMessage("Framework", "CA2000:Dispose objects before losing scope", Justification = "The caller takes ownership and must dispose.")]
        internal ISurfaceRef<ColorBgra> CreateHatchSurface()
        {
            // The cast is by numeric value, so each HatchStyle member maps to the GDI+ member with
            // the same underlying value.
            System.Drawing.Drawing2D.HatchStyle gdipHatchStyle = (System.Drawing.Drawing2D.HatchStyle)HatchStyle;
            System.Drawing.Color foreColor = ForegroundColor.ToGdipColor();
            System.Drawing.Color backColor = BackgroundColor.ToGdipColor();
            return CreateHatchSurface(gdipHatchStyle, foreColor, backColor);
        }

        [SuppressMessage("Framework", "CA2000:Dispose objects before losing scope", Justification = "The caller takes ownership and must dispose.")]
        private static ISurfaceRef<ColorBgra> CreateHatchSurface(System.Drawing.Drawing2D.HatchStyle gdipHatchStyle, System.Drawing.Color foreColor, System.Drawing.Color backColor)
        {
            // GDI+ hatch patterns repeat every 8 pixels, so one 8×8 tile holds a full period.
            ISurfaceRef<ColorBgra> cpuSurface = SurfaceAllocator.Bgra.Allocate(8, 8);

            using (var ra = new RenderArgs(cpuSurface))
            {
                // SourceCopy writes the brush colors, alpha included, directly into the surface
                // instead of blending them over the newly allocated contents.
                ra.Graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;

                using (var hatchBrush = new System.Drawing.Drawing2D.HatchBrush(gdipHatchStyle, foreColor, backColor))
                {
                    ra.Graphics.FillRectangle(hatchBrush, new System.Drawing.Rectangle(0, 0, 8, 8));
                }
            }

            // Ownership of the surface passes to the caller.
            return cpuSurface;
        }
    }
}
