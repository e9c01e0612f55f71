/*
 * Wraps a native WIC color context as an IColorContext that can be initialized from a file, raw
 * profile bytes or an EXIF color space, and then compared and hashed by content. Native calls run
 * inside a SelfHandle scope that rejects a disposed wrapper and keeps it reachable for the length
 * of the call. GetProfileBytes fetches the profile, swaps in D2D1's shared sRGB or scRGB arrays
 * when the bytes match them, and caches the bytes weakly and a logical big hash strongly.
 * GetHashCode and Equals build on these caches, and each initialize method clears them so values
 * from the previous profile are dropped.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop.Windows;
using static PaintDotNet.Imaging.ColorProfileHelpers;

namespace PaintDotNet.Imaging;

[ComObjectRefImpl<IWICColorContext>]
internal class WICColorContext
    : ComObjectRef,
      IColorContext,
      IEquatable<IColorContext>
{
    public unsafe WICColorContext(IWICColorContext* pObject)
        : base((IUnknown*)pObject)
    {
    }

    /// <summary>
    /// These are process-wide weak references to D2D1's sRGB and scRGB arrays. GetProfileBytes
    /// stores these same references into weakProfileBytes, so contexts holding either profile share
    /// one array instead of each keeping a copy.
    /// </summary>
    private static readonly WeakReference<byte[]> weakSrgbProfileBytes = new(D2D1ColorProfileBytes.Srgb);
    private static readonly WeakReference<byte[]> weakScRgbProfileBytes = new(D2D1ColorProfileBytes.ScRgb);

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
    }

    public unsafe void InitializeFromFilename(string filename)
    {
        using (var selfHandle = this.AcquireSelfHandle())
        {
            fixed (char* pFilename = filename)
            {
                selfHandle.pWICColorContext->InitializeFromFilename(pFilename).ThrowOnError();
            }

            // This line is reached only if the native call did not throw, so a failed
            // initialization leaves the earlier cached profile data in place.
            ClearCachedProfile();
        }
    }

    public unsafe void InitializeFromMemory(ReadOnlySpan<byte> profileBytes)
    {
        using (var selfHandle = this.AcquireSelfHandle())
        {
            // For an empty span, GetPinnableReference yields a null reference, so the native call
            // receives a null pointer with a length of zero.
            fixed (byte* pProfileBytes = &profileBytes.GetPinnableReference())
            {
                selfHandle.pWICColorContext->InitializeFromMemory(pProfileBytes, checked((uint)profileBytes.Length)).ThrowOnError();
            }

            ClearCachedProfile();
        }
    }

    public unsafe void InitializeFromExifColorSpace(ExifColorSpace exifColorSpace)
    {
        using (var selfHandle = this.AcquireSelfHandle())
        {
            // The enum is narrowed to ushort for the native call, and the ExifColorSpace getter
            // reads it back with the same width.
            selfHandle.pWICColorContext->InitializeFromExifColorSpace((ushort)exifColorSpace).ThrowOnError();
            ClearCachedProfile();
        }
    }

    /// <summary>
    /// Resets all three caches derived from the native profile, under Sync, so the next
    /// GetHashCode, GetProfileBytes or ProfileBytesBigHash call rebuilds them.
    /// </summary>
    private void ClearCachedProfile()
    {
        lock (this.Sync)
        {
            this.profileBytesHash = null;
            this.profileBytesBigHash = null;
            this.weakProfileBytes = null;
        }
    }

    public override bool Equals(object? obj) => ObjectRefEquatableUtil.Equals<IColorContext>(this, obj);

    /// <summary>
    /// Checks run from cheapest to costliest: innermost native identity, then Type, then either the
    /// EXIF value or, for profiles, the hash code followed by the big hash. A type other than
    /// ExifColorSpace or Profile ends in InternalErrorException, here or inside GetHashCode.
    /// </summary>
    public bool Equals(IColorContext? other)
    {
        if (other is null)
        {
            return false;
        }

        if (this.InnermostRefEquals(other))
        {
            return true;
        }

        var thisType = this.Type;
        if (thisType != other.Type)
        {
            return false;
        }

        // EXIF contexts compare by color space value alone and never load profile bytes.
        if (thisType == ColorContextType.ExifColorSpace)
        {
            return this.ExifColorSpace == other.ExifColorSpace;
        }

        // GetHashCode() quickly rules out most mismatched color profiles
        int thisHashCode = this.GetHashCode();
        int otherHashCode = other.GetHashCode();
        if (thisHashCode != otherHashCode)
        {
            return false;
        }

        if (thisType == ColorContextType.Profile)
        {
            // Compare the big hashes, if they're both non-null
            var thisBigHash = this.ProfileBytesBigHash;
            var otherBigHash = other.ProfileBytesBigHash;
            // When only one side has a big hash, the profiles are treated as different.
            if (thisBigHash.HasValue != otherBigHash.HasValue)
            {
                return false;
            }
            else if (!thisBigHash.HasValue)
            {
                return true; // no definitive match; but the hash code matches so... fingers crossed
            }
            else
            {
                return thisBigHash.GetValueOrDefault() == otherBigHash.GetValueOrDefault();
            }
        }
        else
        {
            throw new InternalErrorException(ExceptionUtil.InvalidEnumArgumentException(thisType, nameof(thisType)));
        }
    }

    /// <summary>
    /// The result is cached in profileBytesHash but computed outside the lock. Two threads may
    /// therefore both compute it and each store its own result, the later write remaining. The
    /// cache is reset only by ClearCachedProfile.
    /// </summary>
    public override int GetHashCode()
    {
        lock (this.Sync)
        {
            if (this.profileBytesHash is not null)
            {
                return this.profileBytesHash.Value;
            }
        }

        HashCode hashCode = new();

        var type = this.Type;

        // The context type is added first, then either the EXIF value or the profile bytes.
        hashCode.Add((int)type);

        switch (type)
        {
            case ColorContextType.ExifColorSpace:
                ExifColorSpace exifColorSpace = this.ExifColorSpace;
                hashCode.Add(exifColorSpace);
                break;

            case ColorContextType.Profile:
                var profileBytes = GetProfileBytes().Span;

                // When CheckLength accepts the length, only the part chosen by
                // AddLogicalBytesToHash is hashed, and otherwise every byte is. Because of that,
                // profiles differing only outside that part can share a hash code, which is why
                // Equals goes on to compare big hashes.
                if (CheckLength(profileBytes.Length))
                {
                    // add the interesting portion of the profile data
                    AddLogicalBytesToHash(ref hashCode, GetProfileBytes().Span);
                }
                else
                {
                    hashCode.AddBytes(profileBytes);
                }

                break;

            default:
                throw new InternalErrorException(ExceptionUtil.InvalidEnumArgumentException(type, "thisType"));
        }

        var newHashValue = hashCode.ToHashCode();

        lock (this.Sync)
        {
            this.profileBytesHash = newHashValue;
        }

        return newHashValue;
    }

    public unsafe ColorContextType Type
    {
        get
        {
            using var selfHandle = this.AcquireSelfHandle();
            // The native enum is cast straight to ColorContextType, so the two enums must share
            // numeric values.
            WICColorContextType result;
            selfHandle.pWICColorContext->GetType(&result).ThrowOnError();
            return (ColorContextType)result;
        }
    }

    public unsafe ExifColorSpace ExifColorSpace
    {
        get
        {
            using var selfHandle = this.AcquireSelfHandle();
            WICColorContextType type;
            selfHandle.pWICColorContext->GetType(&type).ThrowOnError();

            // Profile contexts throw InvalidOperationException here, so Equals, GetHashCode and
            // GetProfileBytes all read this property only after checking Type.
            if (type != WICColorContextType.WICColorContextExifColorSpace)
            {
                throw new InvalidOperationException("This property may only be accessed if the Type property is equal to ColorContextType.ExifColorSpace");
            }

            uint exifColorSpace;
            selfHandle.pWICColorContext->GetExifColorSpace(&exifColorSpace).ThrowOnError();
            // The checked narrowing throws OverflowException if the native value exceeds 65535,
            // instead of wrapping it.
            return (ExifColorSpace)checked((ushort)exifColorSpace);
        }
    }

    /// <summary>
    /// Each pass returns, either with the weakly cached array or with freshly chosen bytes after
    /// the caches are updated. The result can be one of D2D1's shared arrays, so it is handed out
    /// only as read-only memory.
    /// </summary>
    public unsafe ReadOnlyMemory<byte> GetProfileBytes()
    {
        using var selfHandle = this.AcquireSelfHandle();
        byte[]? buffer;
        while (true)
        {
            lock (this.Sync)
            {
                // A hit is possible only while the weak target is alive; once it is collected, the
                // bytes are fetched from the native object again.
                if (this.weakProfileBytes?.TryGetTarget() is { } cachedProfileBytes)
                {
                    return cachedProfileBytes;
                }
            }

            var colorContextType = this.Type;
            ExifColorSpace exifColorSpace = colorContextType == ColorContextType.ExifColorSpace
                                          ? this.ExifColorSpace
                                          : ExifColorSpace.Uncalibrated;

            // Only Srgb is acted on below, so AdobeRgb and every other EXIF value fall through to
            // the native GetProfileBytes path.
            ExifColorSpace wellKnownExifColorSpace = exifColorSpace switch
            {
                ExifColorSpace.Srgb => ExifColorSpace.Srgb,
                ExifColorSpace.AdobeRgb => ExifColorSpace.AdobeRgb,
                _ => ExifColorSpace.Uncalibrated,
            };

            ColorProfileBigHash? profileHash;
            WeakReference<byte[]> newWeakProfileBytes;

            if (colorContextType == ColorContextType.ExifColorSpace
                && wellKnownExifColorSpace == ExifColorSpace.Srgb)
            {
                // NOTE: We can't use the built-in WIC sRGB color profile because we don't
                //       know the color context for a "logical" hash. So we may as well
                //       just use D2D1's profile for consistency.
                buffer = weakSrgbProfileBytes.TryGetTarget().NotNull($"{nameof(weakSrgbProfileBytes)}.TryGetTarget()");
                profileHash = D2D1ColorProfileBytes.SrgbBigHash;
                newWeakProfileBytes = weakSrgbProfileBytes;
            }
            else
            {
                // get required array length
                uint cbRequired = 0;
                // With a null buffer the native call only reports the required size, and the
                // second call below fills an array of exactly that size.
                selfHandle.pWICColorContext->GetProfileBytes(0, null, &cbRequired).ThrowOnError();

                if (cbRequired == 0)
                {
                    // should not be possible -- but let's be safe
                    buffer = Array.Empty<byte>();
                    profileHash = ColorProfileBigHash.Empty;
                    newWeakProfileBytes = new([]);
                }
                else
                {
                    // invoke again to get the bytes
                    byte[] decodeBuffer = new byte[(int)cbRequired];
                    fixed (byte* pDecodeBuffer = decodeBuffer)
                    {
                        uint cbActual = 0;
                        selfHandle.pWICColorContext->GetProfileBytes(cbRequired, pDecodeBuffer, &cbActual).ThrowOnError();

                        // Any byte count other than the size reported by the first call throws
                        // InternalErrorException, so a partly filled array is never returned.
                        if (cbActual != decodeBuffer.Length)
                        {
                            throw new InternalErrorException($"cbActual ({cbActual}) != buffer.Length ({decodeBuffer.Length})");
                        }

                        // Bytes matching a known profile are replaced by D2D1's shared array and
                        // its precomputed big hash. The decoded copy can then be collected, and
                        // the logical hash computation is skipped.
                        if (D2D1ColorProfileBytes.IsSrgbProfile(decodeBuffer))
                        {
                            // re-use our existing immutable sRGB profile
                            buffer = D2D1ColorProfileBytes.Srgb;
                            profileHash = D2D1ColorProfileBytes.SrgbBigHash;
                            newWeakProfileBytes = weakSrgbProfileBytes;
                        }
                        else if (D2D1ColorProfileBytes.IsScRgbProfile(decodeBuffer))
                        {
                            buffer = D2D1ColorProfileBytes.ScRgb;
                            profileHash = D2D1ColorProfileBytes.ScRgbBigHash;
                            newWeakProfileBytes = weakScRgbProfileBytes;
                        }
                        else
                        {
                            // use the newly decoded bytes directly
                            buffer = decodeBuffer;
                            profileHash = null;
                            newWeakProfileBytes = new(buffer);
                        }
                    }
                }
            }

            // A big hash stored by an earlier pass outlives the weakly held bytes, so it is reused
            // here instead of being recomputed.
            if (profileHash is null)
            {
                lock (this.Sync)
                {
                    profileHash = this.profileBytesBigHash;
                }
            }

            // pre-compute the hash we use for quick checking if 2 profiles are known to be different
            if (profileHash is null)
            {
                // A non-critical exception while building the logical hash falls back to
                // ColorProfileBigHash.Empty, so the profile still gets a hash value.
                try
                {
                    profileHash = ColorProfileHelpers.CreateLogicalBigHash(buffer);
                }
                catch (Exception ex) when (!ExceptionUtil.IsCriticalException(ex))
                {
                    profileHash = ColorProfileBigHash.Empty;
                }
            }

            lock (this.Sync)
            {
                this.profileBytesBigHash = profileHash;
            }

            // Caches the array weakly, so later calls return it without native calls until the GC
            // reclaims it.
            this.weakProfileBytes = newWeakProfileBytes;
            return buffer;
        }
    }

    /// <summary>
    /// Returns the cached big hash if there is one. Otherwise it runs GetProfileBytes only for its
    /// side effect of filling profileBytesBigHash, then reads that field.
    /// </summary>
    private ColorProfileBigHash? ProfileBytesBigHash
    {
        get
        {
            lock (this.Sync)
            {
                if (this.profileBytesBigHash is not null)
                {
                    return this.profileBytesBigHash;
                }
            }

            _ = this.GetProfileBytes();

            lock (this.Sync)
            {
                return this.profileBytesBigHash;
            }
        }
    }

    ColorProfileBigHash? IColorContext.ProfileBytesBigHash => this.ProfileBytesBigHash;

    /// <summary>
    /// Holds the cached GetHashCode result for either context type.
    /// </summary>
    private int? profileBytesHash;
    /// <summary>
    /// Held weakly so a large profile array can be reclaimed when unused; GetProfileBytes then
    /// fetches it from the native object again.
    /// </summary>
    private WeakReference<byte[]>? weakProfileBytes;
    /// <summary>
    /// Held strongly, unlike the bytes, so Equals can compare profiles even after the bytes have
    /// been collected.
    /// </summary>
    private ColorProfileBigHash? profileBytesBigHash;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    /// <summary>
    /// A stack-only scope for native calls. Construction throws if the wrapper is disposed, and
    /// pWICColorContext returns the raw pointer without AddRef, so that pointer must not be used
    /// after the using block ends.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICColorContext self;
        public unsafe IWICColorContext* pWICColorContext
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICColorContext*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICColorContext self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable until the scope ends, so it cannot be collected while
            // the raw pointer is in use.
            GC.KeepAlive(this.self);
        }
    }

    internal static unsafe WICColorContext Create(IWICColorContext* pObject) => new(pObject);

    /// <summary>
    /// Returns null when the object lacks IWICColorContext, with no further check. The queried
    /// reference is released when the using scope ends.
    /// </summary>
    internal static unsafe WICColorContext TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IWICColorContext> pColorContext = default;

        if (!pUnknown->QueryInterface(TerraFX.Interop.Windows.Windows.__uuidof<IWICColorContext>(), (void**)pColorContext.GetAddressOf()).SUCCEEDED)
        {
            return null;
        }

        return Create(pColorContext.Get());
    }

    /// <summary>
    /// Builds the proxy unconditionally; only TryCreateProxy can return null, and only when
    /// QueryInterface fails.
    /// </summary>
    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IWICColorContext* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new WICColorContextProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IWICColorContext> pColorContext = default;

        if (!pUnknown->QueryInterface(TerraFX.Interop.Windows.Windows.__uuidof<IWICColorContext>(), (void**)pColorContext.GetAddressOf()).SUCCEEDED)
        {
            return null;
        }

        return CreateProxy(innerRef, pColorContext.Get(), proxyOptions);
    }
}
