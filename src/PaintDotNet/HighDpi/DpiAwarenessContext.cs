using TerraFX.Interop.Windows;

namespace PaintDotNet.HighDpi;

using Windows = TerraFX.Interop.Windows.Windows;

/// <summary>
/// Value wrapper around a native DPI awareness context handle. Equality compares the raw handle
/// values only, so two contexts that mean the same awareness but have different handle values
/// compare unequal.
/// </summary>
internal readonly struct DpiAwarenessContext
    : IEquatable<DpiAwarenessContext>
{
    /// <summary>
    /// Holds the native handle unchanged. The default value of this struct is equal to Null.
    /// </summary>
    private readonly DPI_AWARENESS_CONTEXT value;

    /// <summary>
    /// Null DPI awareness context.
    /// </summary>
    public static readonly DpiAwarenessContext Null = new(DPI_AWARENESS_CONTEXT.NULL);

    /// <inheritdoc cref="Windows.DPI_AWARENESS_CONTEXT_UNAWARE" />
    public static readonly DpiAwarenessContext Unaware = new(Windows.DPI_AWARENESS_CONTEXT_UNAWARE);

    /// <inheritdoc cref="Windows.DPI_AWARENESS_CONTEXT_SYSTEM_AWARE" />
    public static readonly DpiAwarenessContext SystemAware = new(Windows.DPI_AWARENESS_CONTEXT_SYSTEM_AWARE);

    /// <inheritdoc cref="Windows.DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE" />
    public static readonly DpiAwarenessContext PerMonitorAware = new(Windows.DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE);
    
    /// <inheritdoc cref="Windows.DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE_V2" />
    public static readonly DpiAwarenessContext PerMonitorAwareV2 = new(Windows.DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE_V2);
    
    /// <inheritdoc cref="Windows.DPI_AWARENESS_CONTEXT_UNAWARE_GDISCALED" />
    public static readonly DpiAwarenessContext UnawareGdiScaled = new(Windows.DPI_AWARENESS_CONTEXT_UNAWARE_GDISCALED);

    /// <summary>
    /// The constructor is private, but the implicit conversion from DPI_AWARENESS_CONTEXT still
    /// lets any handle value in, including ones that are not among the predefined fields.
    /// </summary>
    private DpiAwarenessContext(DPI_AWARENESS_CONTEXT value) => this.value = value;

    /// <summary>
    /// Implicitly converts an instance of <see cref="DPI_AWARENESS_CONTEXT"/> into a <see
    /// cref="DpiAwarenessContext"/>.
    /// </summary>
    /// <param name="context">The instance of <see cref="DPI_AWARENESS_CONTEXT"/> to convert.</param>
    /// <returns>An instance of <see cref="DpiAwarenessContext"/>.</returns>
    public static implicit operator DpiAwarenessContext(DPI_AWARENESS_CONTEXT context) =>
        new DpiAwarenessContext(context);

    /// <summary>
    /// Implicitly converts an instance of <see cref="DpiAwarenessContext"/> into a 
    /// <see cref="DPI_AWARENESS_CONTEXT"/>.
    /// </summary>
    /// <param name="context">The instance of <see cref="DpiAwarenessContext"/> to convert.</param>
    /// <returns>An instance of <see cref="DPI_AWARENESS_CONTEXT"/>.</returns>
    public static implicit operator DPI_AWARENESS_CONTEXT(DpiAwarenessContext context) => context.value;

    /// <summary>
    /// Determines whether two <see cref="DpiAwarenessContext"/> instances are equal.
    /// </summary>
    /// <param name="a">The first instance of <see cref="DpiAwarenessContext"/> to compare.</param>
    /// <param name="b">The second instance of <see cref="DpiAwarenessContext"/> to compare.</param>
    /// <returns><see langword="true"/> if the two instances are equal, <see langword="false"/> otherwise.</returns>
    public static bool operator ==(DpiAwarenessContext a, DpiAwarenessContext b) => a.value == b.value;

    /// <summary>
    /// Determines whether two <see cref="DpiAwarenessContext"/> instances are unequal.
    /// </summary>
    /// <param name="a">The first instance of <see cref="DpiAwarenessContext"/> to compare.</param>
    /// <param name="b">The second instance of <see cref="DpiAwarenessContext"/> to compare.</param>
    /// <returns><see langword="true"/> if the two instances are unequal, <see langword="false"/> otherwise.</returns>
    public static bool operator !=(DpiAwarenessContext a, DpiAwarenessContext b) => !(a == b);

    /// <summary>
    /// Determines whether this instance is equal to a specified object.
    /// </summary>
    /// <param name="obj">The object to be compared with this instance.</param>
    /// <returns><see langword="true"/> if the object is equal to this instance, <see langword="false"/> otherwise.</returns>
    public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals<DpiAwarenessContext, object>(this, obj);

    /// <inheritdoc/>
    public bool Equals(DpiAwarenessContext other) => this.value == other.value;
}
