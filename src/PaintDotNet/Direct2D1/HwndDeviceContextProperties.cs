namespace PaintDotNet.Direct2D1;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;

/// <summary>
/// Stores information on how to create a <see cref="HwndDeviceContext"/>.
/// </summary>
/// <doc-path path="Direct2D1/ID2D1Device/D2D1_HWND_RENDER_TARGET_PROPERTIES" name=""/>
public struct HwndDeviceContextProperties
    : IEquatable<HwndDeviceContextProperties>
{
    /// <summary>
    /// The window handle is kept as a raw nint. Equality compares handle values only, not the
    /// windows they refer to.
    /// </summary>
    private nint hwnd;
    private SizeInt32 pixelSize;
    private PresentOptions presentOptions;

    /// <summary>
    /// The handle to the window that will receive the output of the render target.
    /// </summary>
    /// <doc-path path="Direct2D1/ID2D1Device/D2D1_HWND_RENDER_TARGET_PROPERTIES/hwnd" name=""/>
    public nint Hwnd
    {
        readonly get => this.hwnd;
        set => this.hwnd = value;
    }

    /// <summary>
    /// The size, in pixels, of the render target to create.
    /// </summary>
    /// <doc-path path="Direct2D1/ID2D1Device/D2D1_HWND_RENDER_TARGET_PROPERTIES/pixelSize" name=""/>
    public SizeInt32 PixelSize
    {
        readonly get => this.pixelSize;
        set => this.pixelSize = value;
    }

    /// <summary>
    /// Specifies whether the window's contents should be retained when Direct2D draws and
    /// whether Direct2D should wait to present pixels to the window until the window receives a
    /// WM_PAINT message.
    /// </summary>
    /// <doc-path path="Direct2D1/ID2D1Device/D2D1_HWND_RENDER_TARGET_PROPERTIES/presentOptions" name=""/>
    public PresentOptions PresentOptions
    {
        readonly get => this.presentOptions;
        set => this.presentOptions = value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="HwndDeviceContextProperties"/> struct.
    /// </summary>
    /// <param name="hwnd">Handle to window that will receive the output of the render target.</param>
    /// <param name="pixelSize">The size, in pixels, of the render target to create.</param>
    /// <param name="presentOptions">Specifies whether the window's contents should be retained when Direct2D draws and whether Direct2D should wait to present pixels to the window until the window receives a WM_PAINT message.</param>
    public HwndDeviceContextProperties(nint hwnd, SizeInt32 pixelSize, PresentOptions presentOptions)
    {
        this.hwnd = hwnd;
        this.pixelSize = pixelSize;
        this.presentOptions = presentOptions;
    }

    /// <summary>
    /// Determines whether this instance equals another instance of <see cref="HwndDeviceContextProperties"/>.
    /// </summary>
    public readonly bool Equals(HwndDeviceContextProperties other)
    {
        return this.Equals(in other);
    }

    /// <summary>
    /// Determines whether this instance equals another instance of <see cref="HwndDeviceContextProperties"/>.
    /// </summary>
    [OverloadResolutionPriority(1)]
    public readonly bool Equals(in HwndDeviceContextProperties other)
    {
        // Two property sets are equal only when the handle, the pixel size and the present options
        // all match.
        return
            this.hwnd == other.hwnd && 
            this.pixelSize.Equals(other.pixelSize) && 
            this.presentOptions == other.presentOptions;
    }

    /// <summary>
    /// Determines whether this instance equals another object of type <see cref="HwndDeviceContextProperties"/>.<br/>
    /// </summary>
    public override readonly bool Equals(
        [NotNullWhen(true)]
        object? obj)
    {
        return EquatableUtil.Equals(this, obj);
    }

    /// <summary>
    /// Determines whether this instance equals another object of type <see cref="HwndDeviceContextProperties"/>.<br/>
    /// </summary>
    public static bool operator ==(in HwndDeviceContextProperties a, in HwndDeviceContextProperties b)
    {
        // Unlike the other structs here, == delegates to Equals, so the operator and Equals cannot
        // disagree.
        return a.Equals(in b);
    }

    /// <summary>
    /// Determines whether this instance does not equal another object of type <see cref="HwndDeviceContextProperties"/>.<br/>
    /// </summary>
    public static bool operator !=(in HwndDeviceContextProperties a, in HwndDeviceContextProperties b)
    {
        return !(a == b);
    }

    /// <summary>
    /// Gets a hash code for this object.
    /// </summary>
    public override readonly int GetHashCode()
    {
        // The handle's hash is combined with the size hash and the integer value of the present
        // options.
        return HashCodeUtil.CombineHashCodes(
            this.hwnd.GetHashCode(),
            this.pixelSize.GetHashCode(),
            (int)this.presentOptions);
    }
}
