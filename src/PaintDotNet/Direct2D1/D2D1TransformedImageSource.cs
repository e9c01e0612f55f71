/*
 * Defines the managed property set of a Direct2D transformed image source, plus a wrapper over the
 * native object that exposes its source image and those properties. The Properties getter fills
 * the native properties struct and reinterprets it with a bit cast, so the managed struct must
 * match the native one in size and field layout. The wrapper works like the WIC image source
 * wrapper: each member takes a SelfHandle that checks disposal and keeps the wrapper alive across
 * the native call. The Source wrapper is created on first read and freed on Dispose, and the Try
 * factory forms return null when QueryInterface fails.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Field order and types must stay in step with D2D1_TRANSFORMED_IMAGE_SOURCE_PROPERTIES, because
/// Properties bit-casts the native struct into this one; reordering or adding members would
/// misplace values.
/// </summary>
internal struct TransformedImageSourceProperties
    : IEquatable<TransformedImageSourceProperties>
{
    public Orientation Orientation { get; set; }

    public float ScaleX { get; set; }

    public float ScaleY { get; set; }

    public InterpolationMode InterpolationMode { get; set; }

    public TransformedImageSourceOptions Options { get; set; }

    public TransformedImageSourceProperties(
        Orientation orientation,
        float scaleX,
        float scaleY,
        InterpolationMode interpolationMode,
        TransformedImageSourceOptions options)
    {
        Orientation = orientation;
        ScaleX = scaleX;
        ScaleY = scaleY;
        InterpolationMode = interpolationMode;
        Options = options;
    }

    /// <summary>
    /// The by-value overload satisfies IEquatable and forwards to the in overload.
    /// </summary>
    public readonly bool Equals(TransformedImageSourceProperties other)
    {
        return this.Equals(in other);
    }

    /// <summary>
    /// Scales are compared with float.Equals, so NaN matches NaN here, while operator == uses float
    /// == where it does not: with both ScaleX set to NaN, Equals returns true but == returns false.
    /// </summary>
    public readonly bool Equals(in TransformedImageSourceProperties other)
    {
        return Orientation == other.Orientation
            && ScaleX.Equals(other.ScaleX)
            && ScaleY.Equals(other.ScaleY)
            && InterpolationMode == other.InterpolationMode
            && Options == other.Options;
    }

    public override readonly bool Equals(object? obj)
    {
        return EquatableUtil.Equals<TransformedImageSourceProperties, object?>(this, obj);
    }

    public static bool operator ==(in TransformedImageSourceProperties a, in TransformedImageSourceProperties b)
    {
        return a.Orientation == b.Orientation
            && a.ScaleX == b.ScaleX
            && a.ScaleY == b.ScaleY
            && a.InterpolationMode == b.InterpolationMode
            && a.Options == b.Options;
    }

    public static bool operator !=(in TransformedImageSourceProperties a, in TransformedImageSourceProperties b)
    {
        return !(a == b);
    }

    /// <summary>
    /// Hashes the same five fields that Equals compares, so values that compare equal get equal
    /// hashes.
    /// </summary>
    public override readonly int GetHashCode()
    {
        return HashCodeUtil.CombineHashCodes((int)Orientation, ScaleX.GetHashCode(), ScaleY.GetHashCode(), (int)InterpolationMode, (int)Options);
    }
}

[ComObjectRefImpl<ID2D1TransformedImageSource>]
internal class D2D1TransformedImageSource
    : D2D1Image,
      ITransformedImageSource
{
    /// <summary>
    /// Null until the Source getter first runs, and again after Dispose frees it.
    /// </summary>
    private IImageSource? source;

    public unsafe D2D1TransformedImageSource(ID2D1TransformedImageSource* pObject)
        : base((ID2D1Image*)pObject)
    {
    }

    /// <inheritdoc/>
    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.source, disposing);
        base.Dispose(disposing);
    }

    public unsafe IImageSource Source
    {
        get
        {
            using var selfHandle = AcquireSelfHandle();

            // The native source is fetched and wrapped only on the first read; the cached wrapper
            // is owned by this object and freed in Dispose.
            if (this.source == null)
            {
                using ComPtr<ID2D1ImageSource> spSource = default;
                selfHandle.pD2D1TransformedImageSource->GetSource(spSource.GetAddressOf());
                this.source = ComObjectRef.CreateRef<IImageSource>(spSource).NotNull();
            }

            return this.source;
        }
    }

    public unsafe TransformedImageSourceProperties Properties
    {
        get
        {
            using var selfHandle = AcquireSelfHandle();
            // Left uninitialized on purpose; GetProperties fills every field before the bit cast
            // reads it.
            D2D1_TRANSFORMED_IMAGE_SOURCE_PROPERTIES props;
            selfHandle.pD2D1TransformedImageSource->GetProperties(&props);
            // Unsafe.BitCast requires both structs to be the same size, and it copies bytes
            // without conversion.
            return Unsafe.BitCast<D2D1_TRANSFORMED_IMAGE_SOURCE_PROPERTIES, TransformedImageSourceProperties>(props);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new (this);

    internal static unsafe D2D1TransformedImageSource Create(ID2D1TransformedImageSource* pObject)
    {
        return new D2D1TransformedImageSource(pObject);
    }

    internal static unsafe D2D1TransformedImageSource? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<ID2D1TransformedImageSource> pObject = default;
        // Returns null instead of throwing when the native object lacks the interface; the ComPtr
        // releases its QueryInterface reference on return.
        return pUnknown->QueryInterface(__uuidof<ID2D1TransformedImageSource>(), (void**)pObject.GetAddressOf()).SUCCEEDED ? Create(pObject.Get()) : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        ID2D1TransformedImageSource* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.D2D1TransformedImageSourceProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1TransformedImageSource> pObject = default;
        return pUnknown->QueryInterface(__uuidof<ID2D1TransformedImageSource>(), (void**)pObject.GetAddressOf()).SUCCEEDED ? CreateProxy(innerRef, pObject.Get(), proxyOptions) : null;
    }

    /// <summary>
    /// Stack-only guard: construction throws on a disposed wrapper, and Dispose keeps the wrapper
    /// reachable until the native call has finished with its pointer.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D2D1TransformedImageSource self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1TransformedImageSource self)
        {
            self.VerifyNotDisposed();

            this.self = self;
        }

        /// <summary>
        /// The pointer carries no added reference and is valid only while the handle keeps the
        /// wrapper alive.
        /// </summary>
        public unsafe ID2D1TransformedImageSource* pD2D1TransformedImageSource
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1TransformedImageSource*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(this.self);
        }
    }
}
