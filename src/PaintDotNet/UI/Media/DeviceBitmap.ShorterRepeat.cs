/*
 * Wraps a bitmap source as a device image whose state lives in dependency properties. Assigning
 * BitmapSource runs a change callback that frees any reference held so far, takes a new reference
 * to the source and caches its pixel size. PixelSize and Size then read that cached state rather
 * than querying the source each time. Invalidate only bumps the version, and in-place updates of
 * the Direct2D resource are refused outright.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.Windows;
using PaintDotNet.Imaging;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.UI.Media;

internal sealed class DeviceBitmap
    : DeviceImage, 
      IResourceProvider<IDeviceBitmap>
{
    public static readonly DependencyProperty BitmapSourceProperty = DependencyProperty.Register(
        nameof(BitmapSource),
        typeof(IBitmapSource),
        typeof(DeviceBitmap),
        new PropertyMetadata(
            null,
            (s, e) => ((DeviceBitmap)s).BitmapSourcePropertyChanged(e)),
        ValidateBitmapSourceProperty);

    public static readonly DependencyProperty IsShareableProperty = DependencyProperty.Register(
        nameof(IsShareable),
        typeof(bool),
        typeof(DeviceBitmap),
        new PropertyMetadata(BooleanUtil.GetBoxed(true)));

    /// <summary>
    /// A frozen instance with no source, so its Size reports zero.
    /// </summary>
    internal static DeviceBitmap Empty { get; } = new DeviceBitmap().EnsureFrozen();

    public DeviceBitmap()
    {
    }

    public DeviceBitmap(IBitmapSource? bitmapSource)
    {
        this.BitmapSource = bitmapSource;
    }

    protected override Freezable CreateInstanceCore()
    {
        return new DeviceBitmap();
    }

    /// <summary>
    /// Leaves every property unchanged and only increments the version inside a write scope, which
    /// moves the ResourceVersion that DeviceImage reports.
    /// </summary>
    public void Invalidate()
    {
        using (UseWriteScope())
        {
            this.IncrementVersion();
        }
    }

    /// <inheritdoc cref="IBitmapSource.Size"/>
    public SizeInt32 PixelSize
    {
        get
        {
            this.ReadPreamble();
            // Returns the size captured when BitmapSource was last set to a source; later changes
            // inside the source are not seen here.
            return this.cachedPixelSize;
        }
    }

    public SizeDouble Size
    {
        get
        {
            this.ReadPreamble();
            // With no source there is no resolution to divide by, so the size is zero.
            if (this.bitmapSourceRef == null)
            {
                return SizeDouble.Zero;
            }
            else
            {
                SizeInt32 pixelSize = this.cachedPixelSize;
                // Sizes are in 96-DPI units: a 200x100 pixel bitmap at 192 DPI gives 100x50.
                double dpiScaleX = 96.0 / bitmapSourceRef.Resolution.X;
                double dpiScaleY = 96.0 / bitmapSourceRef.Resolution.Y;
                double width = pixelSize.Width * dpiScaleX;
                double height = pixelSize.Height * dpiScaleY;
                return new(width, height);
            }
        }
    }

    public IBitmapSource? BitmapSource
    {
        get => (IBitmapSource?)GetValue(BitmapSourceProperty);
        set => SetValue(BitmapSourceProperty, value);
    }

    private IBitmapSource? bitmapSourceRef = null;
    private SizeInt32 cachedPixelSize = SizeInt32.Zero;

    private void BitmapSourcePropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        // Release the reference taken for the previous source before taking one for the new value.
        DisposableUtil.Free(ref this.bitmapSourceRef);

        if (e.NewValue is IBitmapSource bitmapSource)
        {
            // Prefer a reference typed as a full bitmap when the source offers one, and otherwise
            // fall back to a general reference.
            this.bitmapSourceRef = bitmapSource.TryCreateRef<IBitmap>() ?? bitmapSource.CreateRef();
            this.cachedPixelSize = this.bitmapSourceRef?.Size ?? SizeInt32.Zero;
        }
    }

    /// <summary>
    /// Accepts null, which clears the source, and rejects any other type and any source that is
    /// already disposed.
    /// </summary>
    private static bool ValidateBitmapSourceProperty(object? value)
    {
        if (value is null)
        {
            return true;
        }

        if (value is not IBitmapSource bitmapSource)
        {
            return false;
        }

        if (bitmapSource.IsDisposed)
        {
            return false;
        }

        return true;
    }

    public bool IsShareable
    {
        get => (bool)GetValue(IsShareableProperty).NotNull();
        set => SetValue(IsShareableProperty, value.GetBoxed());
    }

    /// <summary>
    /// Returns false for every resource and version, so in-place updates are never offered.
    /// </summary>
    protected override bool CanUpdateDirect2DResource(IDeviceImage resource, long oldVersion)
    {
        return false;
    }

    protected override void UpdateDirect2DResource(IServiceProvider services, IDeviceImage resource, long oldVersion)
    {
        // Reaching here contradicts CanUpdateDirect2DResource, which never allows an update.
        throw new InvalidOperationException();
    }

    private static readonly object isDeviceBitmapUpdatableKey = new();
}
