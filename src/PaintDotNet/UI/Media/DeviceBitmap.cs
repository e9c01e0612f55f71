/*
 * DeviceBitmap is a device image backed by an IBitmapSource. When the BitmapSource property
 * changes, it keeps its own reference to the new source, and PixelSize and Size are read from that
 * reference. The Direct2D resource is never updated in place: CanUpdateDirect2DResource returns
 * false and UpdateDirect2DResource throws, so a stale resource has to be recreated. Invalidate
 * raises the version so that recreation can be triggered even when no property changed.
 * GetTargetFormat maps a source pixel format to the pixel format, DXGI format and alpha mode for
 * the device bitmap.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.Windows;
using PaintDotNet.Direct2D;
using PaintDotNet.Collections;
using IDeviceBitmap1 = PaintDotNet.Direct2D1.IDeviceBitmap;

namespace PaintDotNet.UI.Media
{
    internal sealed partial class DeviceBitmap
        : DeviceImage,
        IResourceProvider<IDeviceBitmap1>
    {
        private static readonly object isDeviceBitmapUpdatableKey = new object();

        /// <summary>
        /// Empty is a shared frozen instance with no source, so its PixelSize and Size are zero.
        /// </summary>
        internal static DeviceBitmap Empty { get; } = new DeviceBitmap().EnsureFrozen();

        /// <summary>
        /// Values are first checked by ValidateBitmapSourceProperty. When one is accepted,
        /// BitmapSourcePropertyChanged replaces the held reference.
        /// </summary>
        public static readonly DependencyProperty BitmapSourceProperty =
            DependencyProperty.Register(
                nameof(BitmapSource),
                typeof(IBitmapSource),
                typeof(DeviceBitmap),
                new PropertyMetadata(null, (s, e) => ((DeviceBitmap)s).BitmapSourcePropertyChanged(e)),
                ValidateBitmapSourceProperty);

        /// <summary>
        /// IsShareable defaults to true.
        /// </summary>
        public static readonly DependencyProperty IsShareableProperty =
            DependencyProperty.Register(
                nameof(IsShareable),
                typeof(bool),
                typeof(DeviceBitmap),
                new PropertyMetadata(BooleanUtil.GetBoxed(true)));

        public DeviceBitmap()
            : base()
        {
        }

        public DeviceBitmap(IBitmapSource bitmapSource)
            : this()
        {
            this.BitmapSource = bitmapSource;
        }

        /// <summary>
        /// This is the reference owned by this object. It is freed on every source change and is
        /// null when no source is set.
        /// </summary>
        private IBitmapSource? bitmapSourceRef;

        protected override Freezable CreateInstanceCore()
        {
            return new DeviceBitmap();
        }

        /// <summary>
        /// This raises the version reported through ResourceVersion. Because in-place updates are
        /// refused, the change leads to a fresh resource.
        /// </summary>
        public void Invalidate()
        {
            this.IncrementVersion();
        }

        public SizeInt32 PixelSize
        {
            get
            {
                // ReadPreamble is the Freezable access check done before reading state.
                this.ReadPreamble();

                if (this.bitmapSourceRef is null)
                {
                    return SizeInt32.Zero;
                }
                else
                {
                    return this.bitmapSourceRef.Size;
                }
            }
        }

        public SizeDouble Size
        {
            get
            {
                this.ReadPreamble();

                if (this.bitmapSourceRef is null)
                {
                    return SizeDouble.Zero;
                }
                else
                {
                    SizeInt32 pixelSize = this.bitmapSourceRef.Size;
                    // The division is in doubles, so a resolution of 0 gives Infinity, or NaN when
                    // the pixel count is also 0, rather than an exception.
                    Vector2Double resolution = this.bitmapSourceRef.Resolution;

                    // Pixel size is scaled by 96 over DPI, e.g. 200 px at 192 DPI gives 100 units.
                    const double baseDpi = 96.0;
                    SizeDouble size = new SizeDouble(
                        pixelSize.Width * (baseDpi / resolution.X),
                        pixelSize.Height * (baseDpi / resolution.Y));
                    return size;
                }
            }
        }

        public IBitmapSource BitmapSource
        {
            get
            {
                return (IBitmapSource)this.GetValue(BitmapSourceProperty);
            }

            set
            {
                this.SetValue(BitmapSourceProperty, value);
            }
        }

        private void BitmapSourcePropertyChanged(
            DependencyPropertyChangedEventArgs e)
        {
            // The old reference is freed first, so it is released even when the new value is null.
            DisposableUtil.Free(ref this.bitmapSourceRef);

            var bitmapSource = (IBitmapSource)e.NewValue;

            if (bitmapSource is not null)
            {
                // An IBitmap-typed reference is preferred when the source provides one; a plain
                // reference is used otherwise.
                this.bitmapSourceRef =
                    bitmapSource.TryCreateRef<IBitmap>() ??
                    bitmapSource.CreateRef();
            }
        }

        /// <summary>
        /// Null is accepted and clears the source. Non-IBitmapSource values and disposed sources
        /// are rejected, and a rejected value makes SetValue throw ArgumentException.
        /// </summary>
        private static bool ValidateBitmapSourceProperty(
            object value)
        {
            if (value is null)
            {
                return true;
            }
            else if (value is not IBitmapSource bitmapSource)
            {
                return false;
            }
            else if (bitmapSource.IsDisposed)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public bool IsShareable
        {
            get => (bool)this.GetValue(IsShareableProperty);
            set => this.SetValue(IsShareableProperty, BooleanUtil.GetBoxed(value));
        }

        protected override bool CanUpdateDirect2DResource(
            IDeviceImage resource,
            long oldVersion)
        {
            // Do not support updating -- just recreate it.
            return false;
        }

        /// <summary>
        /// Bgr32 and Bgr24 both map to Bgr32 with alpha ignored, so 24-bit input is widened to 32
        /// bits. Bgra32 and Pbgra32 both map to premultiplied Pbgra32. Alpha8 maps to A8 with
        /// straight alpha. Any other format falls back to premultiplied Pbgra32.
        /// </summary>
        private static (PixelFormat, DxgiFormat, AlphaMode) GetTargetFormat(PixelFormat srcPixelFormat)
        {
            if (srcPixelFormat == PixelFormats.Bgr32)
            {
                return (PixelFormats.Bgr32, DxgiFormat.B8G8R8A8_UNorm, AlphaMode.Ignore);
            }
            else if (srcPixelFormat == PixelFormats.Bgr24)
            {
                return (PixelFormats.Bgr32, DxgiFormat.B8G8R8A8_UNorm, AlphaMode.Ignore);
            }
            else if (srcPixelFormat == PixelFormats.Bgra32)
            {
                return (PixelFormats.Pbgra32, DxgiFormat.B8G8R8A8_UNorm, AlphaMode.Premultiplied);
            }
            else if (srcPixelFormat == PixelFormats.Pbgra32)
            {
                return (PixelFormats.Pbgra32, DxgiFormat.B8G8R8A8_UNorm, AlphaMode.Premultiplied);
            }
            else if (srcPixelFormat == PixelFormats.Alpha8)
            {
                return (PixelFormats.Alpha8, DxgiFormat.A8_UNorm, AlphaMode.Straight);
            }
            else
            {
                return (PixelFormats.Pbgra32, DxgiFormat.B8G8R8A8_UNorm, AlphaMode.Premultiplied);
            }
        }

        protected override void UpdateDirect2DResource(
            IServiceProvider services,
            IDeviceImage resource,
            long oldVersion)
        {
            // Updating not supported -- just recreate it.
            throw new InvalidOperationException();
        }
    }
}
