/*
 * Wraps a native Direct2D color context and exposes its type, color spaces, simple profile and ICC
 * profile bytes. GetProfileBytes does the main work: it returns cached bytes while a weak
 * reference still holds them, otherwise it uses the shared sRGB or scRGB arrays when the color
 * space matches, or reads the profile from the native object and swaps in a shared array when the
 * contents match a built-in profile. It also records a hash of the bytes in a field guarded by
 * Sync, which ProfileBytesBigHash fills on demand by calling GetProfileBytes.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

using Windows = TerraFX.Interop.Windows.Windows;


[ComObjectRefImpl<ID2D1ColorContext1>]
internal class D2D1ColorContext1
    : D2D1ThreadUnsafeObject,
      IDeviceColorContext
{
    /// <summary>
    /// Static weak references to the shared built-in profile arrays, so instances whose profile is
    /// sRGB or scRGB hand out those same arrays instead of their own copies.
    /// </summary>
    private static readonly WeakReference<byte[]> weakSrgbProfileBytes = new(D2D1ColorProfileBytes.Srgb);
    private static readonly WeakReference<byte[]> weakScRgbProfileBytes = new(D2D1ColorProfileBytes.ScRgb);

    /// <summary>
    /// Per-instance cache: the weak reference lets the profile bytes be collected when nothing else
    /// holds them, while the hash is held strongly and is read and written under Sync.
    /// </summary>
    private WeakReference<byte[]>? weakProfileBytes;
    private ColorProfileBigHash? profileBytesBigHash;

    /// <inheritdoc cref="D2D1Resource.D2D1Resource(ID2D1Resource*)"/>
    public unsafe D2D1ColorContext1(ID2D1ColorContext1* pObject)
        : base(pObject)
    {
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
    }

    /// <inheritdoc/>
    public unsafe DeviceColorContextType Type
    {
        get
        {
            using var selfHandle = AcquireSelfHandle();
            using var lockScope = EnterFactoryLock();

            return (DeviceColorContextType)selfHandle.pD2D1ColorContext1->GetColorContextType();
        }
    }

    /// <inheritdoc/>
    public unsafe DeviceColorSpace ColorSpace
    {
        get
        {
            using var selfHandle = AcquireSelfHandle();
            using var lockScope = EnterFactoryLock();

            return (DeviceColorSpace)selfHandle.pD2D1ColorContext1->GetColorSpace();
        }
    }

    /// <inheritdoc/>
    public unsafe DxgiColorSpace DxgiColorSpace
    {
        get
        {
            using var selfHandle = AcquireSelfHandle();
            using var lockScope = EnterFactoryLock();

            return (DxgiColorSpace)selfHandle.pD2D1ColorContext1->GetDXGIColorSpace();
        }
    }

    public unsafe SimpleColorProfile SimpleColorProfile
    {
        get
        {
            using var selfHandle = AcquireSelfHandle();
            using var lockScope = EnterFactoryLock();

            D2D1_SIMPLE_COLOR_PROFILE simpleColorProfile;
            // A failing HRESULT from the native call is turned into an exception by ThrowOnError
            // instead of returning an unfilled struct.
            selfHandle.pD2D1ColorContext1->GetSimpleColorProfile(&simpleColorProfile).ThrowOnError();
            return Unsafe.BitCast<D2D1_SIMPLE_COLOR_PROFILE, SimpleColorProfile>(simpleColorProfile);
        }
    }

    public unsafe ReadOnlyMemory<byte> GetProfileBytes()
    {
        using var selfHandle = AcquireSelfHandle();

        // Fast path: if an earlier call stored a weak reference whose array is still alive, that
        // array is returned and the stored hash is left as it is.
        byte[]? pixelBytes = weakProfileBytes?.TryGetTarget();
        if (pixelBytes is not null)
        {
            return pixelBytes;
        }

        _ = Type;
        DeviceColorSpace deviceColorSpace = ColorSpace;
        DxgiColorSpace colorSpace = DxgiColorSpace;

        WeakReference<byte[]> newWeakProfileBytes;
        ColorProfileBigHash? newProfileBytesBigHash;

        // Example: a context whose DXGI color space is RgbFullGamma2p2None709 takes this branch
        // even when its DeviceColorSpace is not Srgb, and gets the shared sRGB array and
        // precomputed hash without reading the native profile; if no built-in sRGB bytes exist, it
        // falls through to the native read.
        if ((deviceColorSpace == DeviceColorSpace.Srgb || colorSpace == DxgiColorSpace.RgbFullGamma2p2None709)
            && D2D1ColorProfileBytes.Srgb is not null)
        {
            pixelBytes = weakSrgbProfileBytes.TryGetTarget().NotNull("weakSrgbProfileBytes.TryGetTarget()");
            newProfileBytesBigHash = D2D1ColorProfileBytes.SrgbBigHash;
            newWeakProfileBytes = weakSrgbProfileBytes;
        }
        else if ((deviceColorSpace == DeviceColorSpace.ScRgb
            || colorSpace == DxgiColorSpace.RgbFullGamma10NoneP709)
            && D2D1ColorProfileBytes.ScRgb is not null)
        {
            pixelBytes = weakScRgbProfileBytes.TryGetTarget().NotNull("weakScRgbProfileBytes.TryGetTarget()");
            newProfileBytesBigHash = D2D1ColorProfileBytes.ScRgbBigHash;
            newWeakProfileBytes = weakScRgbProfileBytes;
        }
        else
        {
            uint byteWidth;
            byte[] enumeratedPixelBytes;

            using (EnterFactoryLock())
            {
                byteWidth = selfHandle.pD2D1ColorContext1->GetProfileSize();
                // A zero size yields an empty array without calling GetProfile; otherwise the new
                // array is pinned with fixed so native code can write the profile into it.
                if (byteWidth == 0)
                {
                    enumeratedPixelBytes = [];
                }
                else
                {
                    enumeratedPixelBytes = new byte[byteWidth];

                    fixed (byte* pixelBytesPtr = enumeratedPixelBytes)
                    {
                        selfHandle.pD2D1ColorContext1->GetProfile(pixelBytesPtr, byteWidth).ThrowOnError();
                    }
                }
            }

            // Read bytes are compared with the built-in profiles so that equal contents are
            // replaced by the shared arrays and their precomputed hashes.
            if (enumeratedPixelBytes.Length == 0)
            {
                pixelBytes = [];
                newProfileBytesBigHash = ColorProfileBigHash.Empty;
                newWeakProfileBytes = new WeakReference<byte[]>([]);
            }
            else if (D2D1ColorProfileBytes.IsSrgbProfile(enumeratedPixelBytes))
            {
                pixelBytes = D2D1ColorProfileBytes.Srgb;
                newProfileBytesBigHash = D2D1ColorProfileBytes.SrgbBigHash;
                newWeakProfileBytes = weakSrgbProfileBytes;
            }
            else if (D2D1ColorProfileBytes.IsScRgbProfile(enumeratedPixelBytes))
            {
                pixelBytes = D2D1ColorProfileBytes.ScRgb;
                newProfileBytesBigHash = D2D1ColorProfileBytes.ScRgbBigHash;
                newWeakProfileBytes = weakScRgbProfileBytes;
            }
            else
            {
                // A custom profile has no known hash, so null here sends it to the hashing step
                // below.
                pixelBytes = enumeratedPixelBytes;
                newProfileBytesBigHash = null;
                newWeakProfileBytes = new WeakReference<byte[]>(pixelBytes);
            }
        }

        // Before hashing, a hash stored by an earlier call is reused, which covers a custom
        // profile whose bytes were collected and then read again.
        if (newProfileBytesBigHash is null)
        {
            lock (Sync)
            {
                newProfileBytesBigHash = profileBytesBigHash;
            }

            if (newProfileBytesBigHash is null)
            {
                try
                {
                    // Hashing failures that are not critical are absorbed and recorded as the
                    // Empty hash, so the bytes are still returned.
                    newProfileBytesBigHash = ColorProfileHelpers.CreateLogicalBigHash(pixelBytes);
                }
                catch (Exception ex)
                when (!ExceptionUtil.IsCriticalException(ex))
                {
                    newProfileBytesBigHash = ColorProfileBigHash.Empty;
                }
            }
        }

        // The hash field is written under Sync because ProfileBytesBigHash reads it under the same
        // lock; the weak reference below is assigned outside it.
        lock (Sync)
        {
            profileBytesBigHash = newProfileBytesBigHash;
        }

        weakProfileBytes = newWeakProfileBytes;
        return pixelBytes;
    }

    private ColorProfileBigHash? ProfileBytesBigHash
    {
        get
        {
            lock (Sync)
            {
                if (profileBytesBigHash is not null)
                {
                    return profileBytesBigHash;
                }
            }

            // With no hash cached yet, GetProfileBytes computes and stores one as a side effect,
            // and the field is then read again under the lock.
            GetProfileBytes();

            lock (Sync)
            {
                return profileBytesBigHash;
            }
        }
    }

    /// <summary>
    /// Explicit interface implementation that forwards to the private property, so the lazily
    /// computed hash is reachable through IDeviceColorContext.
    /// </summary>
    ColorProfileBigHash? IDeviceColorContext.ProfileBytesBigHash => ProfileBytesBigHash;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    /// <devdoc>
    /// This constructor is the designated way to get a new instance.
    ///
    /// This object takes ownership of pObject. The caller should Dispose() it, not Release() it.
    /// </devdoc>
    internal static unsafe D2D1ColorContext1 Create(ID2D1ColorContext1* pObject) => new(pObject);

    /// <devdoc>
    /// This method ensures the given object is the correct version.
    /// It will return the new instance if pUnknown is the correct type, or null if it is not.
    /// </devdoc>
    internal static unsafe D2D1ColorContext1? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<ID2D1ColorContext1> pObject = default;

        {
            HRESULT hr = pUnknown->QueryInterface(Windows.__uuidof<ID2D1ColorContext1>(), (void**)pObject.GetAddressOf());
            return hr.SUCCEEDED ? Create(pObject.Get()) : null;
        }
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1ColorContext1* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.D2D1ColorContext1Proxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1ColorContext1> pObject = default;

        {
            HRESULT hr = pUnknown->QueryInterface(Windows.__uuidof<ID2D1ColorContext1>(), (void**)pObject.GetAddressOf());
            return hr.SUCCEEDED ? CreateProxy(innerRef, pObject.Get(), proxyOptions) : null;
        }
    }

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D2D1ColorContext1 self;

        public unsafe ID2D1ColorContext1* pD2D1ColorContext1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1ColorContext1*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1ColorContext1 self)
        {
            // Disposal is checked once when the handle is created, so the accessors and
            // GetProfileBytes fail before touching the native pointer.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable until the handle is disposed, which in GetProfileBytes
            // spans the whole method, hashing included.
            GC.KeepAlive(self);
        }
    }
}
