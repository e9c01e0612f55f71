/*
 * Wraps one ICC profile as a reference-tracked object that other code can compare, query and
 * convert. The constructor stores the bytes, WCS handle, an added reference to the color context,
 * a frozen set of tag signatures and the optional colorant matrix. It also precomputes both byte
 * hashes and the unclamped-transform flag, defers the MagicScaler handle, and detects a CICP space
 * last. Equality and hashing rest only on the byte hashes, so distinct instances with equal bytes
 * compare equal. The description and linearized form are worked out on first request and cached.
 * The profile also serves as a resource provider whose device color context is created once and
 * never updated.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Functional;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using PaintDotNet.Wcs;
using PhotoSauce.MagicScaler.Experimental;
using System;
using System.Buffers.Binary;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace PaintDotNet.Imaging;

internal sealed partial class ColorProfile
    : RefTrackedObject,
      IColorProfile,
      IResourceProviderRef<IDeviceColorContext>
{
    /// <summary>
    /// Identifies this profile's device color context in the resource system.
    /// </summary>
    private readonly ResourceID resourceID = ResourceID.Generate();

    private readonly ReadOnlyMemory<byte> profileBytes;
    private readonly int profileBytesHash;
    private readonly ColorProfileBigHash profileBytesBigHash;
    private readonly ColorProfileFlags flags;
    private SafeWcsProfileHandle? hwcsProfile;
    private IColorContext? colorContext;
    private readonly Result<IColorProfileHandle?> magicProfileHandle;
    /// <summary>
    /// Set after the first linearization attempt, so a null result is cached as well.
    /// </summary>
    private bool haveTriedToLinearize;
    private IColorProfile? linearizedProfile;
    private string? description;
    private readonly IReadOnlySet<IccElementTag> elementTags;
    private readonly Matrix4x4Double? matrix;
    private readonly bool hasUnclampedTransform;

    private readonly CicpColorSpace? cicpColorSpace;

    private ColorProfile(
        ColorProfileFlags flags,
        ReadOnlyMemory<byte> profileBytes,
        SafeWcsProfileHandle? hwcsProfile,
        IColorContext? colorContext,
        IEnumerable<IccElementTag> elementTags,
        in Matrix4x4Double? matrix)
    {
        this.flags = flags;
        this.profileBytes = profileBytes;
        this.hwcsProfile = hwcsProfile;
        // The profile holds its own reference to the context and releases it in Dispose.
        this.colorContext = colorContext.CreateRef();
        // The frozen set backs the HasTable, HasRgbTrc and HasRgbXyz checks as well as the
        // unclamped-transform check.
        this.elementTags = elementTags.ToFrozenSet();
        this.matrix = matrix;
        this.hasUnclampedTransform = ColorProfile.ComputeHasUnclampedTransform(this.hwcsProfile, this.elementTags);
        this.profileBytesHash = this.profileBytes.Span.CreateLogicalHashCode();
        this.profileBytesBigHash = this.profileBytes.Span.CreateLogicalBigHash();
        // With ExecutionAndPublication, the first thread to read MagicProfileHandle builds the
        // handle and every other reader waits for that one result.
        this.magicProfileHandle = LazyResult.New(() =>
                                                 {
                                                     IColorProfileHandle magicProfileHandle =
                                                         ColorProfileHandle.Create(this.profileBytes.Span);
                                                     return magicProfileHandle;

                                                 },
                                                 LazyThreadSafetyMode.ExecutionAndPublication);

        // Runs after every other field is set, so the helper sees a fully initialised profile
        // apart from cicpColorSpace.
        if (CicpHelpers.TryGetCicpColorSpace(this, out CicpColorSpace cicpColorSpaceFromProfile))
        {
            this.cicpColorSpace = cicpColorSpaceFromProfile;
        }

        // With finalization suppressed, the handle, context and linearized profile are released
        // only through an explicit Dispose.
        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        // Frees the WCS handle, the context reference and the cached linearized profile.
        DisposableUtil.Free(ref this.hwcsProfile, disposing);
        DisposableUtil.Free(ref this.colorContext, disposing);
        DisposableUtil.Free(ref this.linearizedProfile, disposing);
        base.Dispose(disposing);
    }

    public override bool Equals([NotNullWhen(true)] object? obj) => ObjectRefEquatableUtil.Equals<IColorProfile>(this, obj);

    /// <inheritdoc/>
    public bool Equals(IColorProfile? other)
    {
        if (other is null)
        {
            return false;
        }

        // The same underlying object is equal without a hash comparison.
        if (this.InnermostRefEquals(other))
        {
            return true;
        }

        // Both the 32-bit hash and the big hash must match. Equal hashes are taken as equal bytes,
        // and no byte-by-byte comparison is made.
        if (this.ProfileBytesHash != other.ProfileBytesHash || this.ProfileBytesBigHash != other.ProfileBytesBigHash)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// This agrees with Equals, since equal profiles always share ProfileBytesHash.
    /// </summary>
    public override int GetHashCode() => this.ProfileBytesHash;

    public override string ToString() => this.Description;

    public ColorProfileFlags Flags => this.flags;

    public CicpColorSpace? CicpColorSpace => this.cicpColorSpace;

    public ReadOnlyMemory<byte> ProfileBytes => this.profileBytes;

    public IColorProfileHandle? MagicProfileHandle => this.magicProfileHandle.Value;

    public int ProfileBytesHash => this.profileBytesHash;

    public ColorProfileBigHash ProfileBytesBigHash => this.profileBytesBigHash;

    public string Description
    {
        get
        {
            // The decoded text is cached, and an empty string is cached when the tag is missing or
            // undecodable. Concurrent first reads may each decode it, but they store equal
            // strings.
            if (this.description is null)
            {
                if (this.hwcsProfile.TryGetColorProfileElement(IccElementTag.Description, out byte[]? profileDescription)
                    && TryDecodeProfileDescriptionTag(profileDescription, out string? description))
                {
                    this.description = description;
                }
                else
                {
                    this.description = string.Empty;
                }
            }

            return this.description;
        }
    }

    public ColorProfileColorModel ColorModel
    {
        get
        {
            // The header is read from the handle on every call, not cached.
            WcsProfileHeader header = this.hwcsProfile.GetColorProfileHeader();
            return header.DataColorSpace switch
            {
                WcsColorSpace.CMYK => ColorProfileColorModel.Cmyk,
                WcsColorSpace.RGB => ColorProfileColorModel.Rgb,
                _ => ColorProfileColorModel.Other,
            };
        }
    }

    /// <inheritdoc/>
    public Matrix4x4Double? Matrix => this.matrix;

    /// <inheritdoc/>
    public bool HasTable => this.elementTags.Contains(IccElementTag.A2B0Type)
                         || this.elementTags.Contains(IccElementTag.A2B1Type)
                         || this.elementTags.Contains(IccElementTag.A2B2Type)
                         || this.elementTags.Contains(IccElementTag.B2A0Type)
                         || this.elementTags.Contains(IccElementTag.B2A1Type)
                         || this.elementTags.Contains(IccElementTag.B2A2Type)
                         || this.elementTags.Contains(IccElementTag.B2D0Type)
                         || this.elementTags.Contains(IccElementTag.B2D1Type)
                         || this.elementTags.Contains(IccElementTag.B2D2Type)
                         || this.elementTags.Contains(IccElementTag.B2D3Type)
                         || this.elementTags.Contains(IccElementTag.D2B0Type)
                         || this.elementTags.Contains(IccElementTag.D2B1Type)
                         || this.elementTags.Contains(IccElementTag.D2B2Type)
                         || this.elementTags.Contains(IccElementTag.D2B3Type);

    public bool HasUnclampedTransform => this.hasUnclampedTransform;

    /// <summary>
    /// True only when both D2B0 and B2D0 exist and each holds nothing but matrix processing
    /// elements. It is evaluated once, in the constructor.
    /// </summary>
    private static bool ComputeHasUnclampedTransform(SafeWcsProfileHandle? hwcsProfile, IReadOnlySet<IccElementTag> elementTags)
    {
        if (!elementTags.Contains(IccElementTag.D2B0Type)
            || !elementTags.Contains(IccElementTag.B2D0Type))
        {
            return false;
        }

        return ColorProfile.IsMatrixOnlyMultiProcessElement(hwcsProfile, IccElementTag.D2B0Type)
            && ColorProfile.IsMatrixOnlyMultiProcessElement(hwcsProfile, IccElementTag.B2D0Type);
    }

    private static bool IsMatrixOnlyMultiProcessElement(SafeWcsProfileHandle? hwcsProfile, IccElementTag tag)
    {
        if (!hwcsProfile.TryGetColorProfileElement(tag, out byte[]? element))
        {
            return false;
        }

        return ColorProfile.IsMatrixOnlyMultiProcessElement(element);
    }

    /// <summary>
    /// The element must begin with the mpet signature and hold a count at offset 12, then a table
    /// of 8-byte entries (offset, size) starting at offset 16. Each offset is measured from the
    /// start of the element.
    /// </summary>
    private static bool IsMatrixOnlyMultiProcessElement(ReadOnlySpan<byte> element)
    {
        // mpet
        if (element.Length < 16 || BinaryPrimitives.ReadUInt32BigEndian(element) != 0x6D706574U)
        {
            return false;
        }

        uint processingElementCount = BinaryPrimitives.ReadUInt32BigEndian(element[12..]);
        // Long arithmetic keeps a huge count from overflowing. For example, a count of 2 ends the
        // table at 32.
        long processingElementPositionsEnd = 16L + (processingElementCount * 8L);
        if (processingElementCount == 0 || processingElementPositionsEnd > element.Length)
        {
            return false;
        }

        for (int i = 0; i < processingElementCount; ++i)
        {
            int position = 16 + (i * 8);
            long offset = BinaryPrimitives.ReadUInt32BigEndian(element[position..]);
            long processingElementSize = BinaryPrimitives.ReadUInt32BigEndian(element[(position + 4)..]);
            // The size must be at least 4 so the signature read fits, and the offset must point
            // past the position table.
            if (processingElementSize < 4
                || offset < processingElementPositionsEnd
                || offset + processingElementSize > element.Length)
            {
                return false;
            }

            const uint matf = 0x6D617466U;
            // Every processing element must be a matrix element; one of any other type rejects the
            // whole tag.
            if (BinaryPrimitives.ReadUInt32BigEndian(element[(int)offset..]) != matf)
            {
                return false;
            }
        }

        return true;
    }

    /// <inheritdoc/>
    public bool HasRgbTrc => this.elementTags.Contains(IccElementTag.RedTrc)
                          && this.elementTags.Contains(IccElementTag.GreenTrc)
                          && this.elementTags.Contains(IccElementTag.BlueTrc);

    /// <inheritdoc/>
    public bool HasRgbXyz => this.elementTags.Contains(IccElementTag.RedColorant)
                          && this.elementTags.Contains(IccElementTag.GreenColorant)
                          && this.elementTags.Contains(IccElementTag.BlueColorant);

    /// <summary>
    /// Profiles equal by hash to the shared sRGB or scRGB profiles map to the factory's named
    /// spaces; any other profile is passed as raw bytes.
    /// </summary>
    public IDeviceColorContext CreateDeviceColorContext(IDeviceColorContextFactory factory)
    {
        if (this.Equals(ColorProfiles.Srgb))
        {
            return factory.CreateColorContext(DeviceColorSpace.Srgb);
        }
        else if (this.Equals(ColorProfiles.ScRgb))
        {
            return factory.CreateColorContext(DeviceColorSpace.ScRgb);
        }
        else
        {
            return factory.CreateColorContext(this.profileBytes.Span);
        }
    }

    /// <summary>
    /// Adds a reference the caller must dispose. The NoAddRef variant returns the field directly,
    /// valid only while this profile is alive.
    /// </summary>
    public IColorContext? GetColorContext()
    {
        return this.colorContext.CreateRef();
    }

    public IColorContext? GetColorContextNoAddRef() => this.colorContext;

    /// <summary>
    /// Adds a reference to the cached result, so the caller disposes its own copy without touching
    /// the cache.
    /// </summary>
    public IColorProfile? TryLinearize()
    {
        IColorProfile? result = this.TryLinearizeNoAddRef();
        if (result is null)
        {
            return null;
        }
        else
        {
            return result.CreateRef();
        }
    }

    /// <summary>
    /// A profile already flagged linear is its own linear form.
    /// </summary>
    public IColorProfile? TryLinearizeNoAddRef()
    {
        if (this.Flags.HasFlag(ColorProfileFlags.IsLinear))
        {
            return this;
        }

        if (!this.haveTriedToLinearize)
        {
            try
            {
                this.linearizedProfile = this.TryLinearizeNoAddRefImpl();
            }
            catch (Exception ex) when (ex is InvalidProfileException && !ex.IsCriticalException())
            {
                this.linearizedProfile = null;
            }

            // The flag is set after success or an InvalidProfileException. Any other exception
            // skips this line, so the next call tries again.
            this.haveTriedToLinearize = true;
        }

        return this.linearizedProfile;
    }

    private IColorProfile? TryLinearizeNoAddRefImpl()
    {
        if (this.Flags.HasFlag(ColorProfileFlags.IsLinear))
        {
            return this;
        }

        // Two known sRGB byte sets, recognised by big hash, map straight to their paired linear
        // profiles without rewriting the curves.
        if (this.profileBytesBigHash == ColorProfileBytes.System.SrgbBigHash)
        {
            this.linearizedProfile = ColorProfile.Create(DeviceColorSpace.ScRgb);
            return this.linearizedProfile;
        }

        if (this.profileBytesBigHash == ColorProfileBytes.Saucecontrol.SrgbBigHash)
        {
            this.linearizedProfile = ColorProfile.Create(ColorProfileBytes.Saucecontrol.ScRgb);
            return this.linearizedProfile;
        }

        // Profiles with a gray tone curve are not linearized.
        if (this.elementTags.Contains(IccElementTag.GrayTrc))
        {
            return null;
        }

        // The linearizer rewrites the tone curves in a copy of the bytes; null means it could not.
        byte[]? linearizedProfileBytes = IccProfileLinearizer.TryLinearizeTrc(this.profileBytes.Span);
        if (linearizedProfileBytes is null)
        {
            return null;
        }

        IColorProfile linearizedProfile = ColorProfile.Create(linearizedProfileBytes);
        // The rebuilt profile must itself be flagged linear; otherwise it is disposed and the
        // attempt counts as failed.
        if (!linearizedProfile.Flags.HasFlag(ColorProfileFlags.IsLinear))
        {
            // sanity check
            linearizedProfile.Dispose();
            return null;
        }

        this.linearizedProfile = linearizedProfile;
        return linearizedProfile;
    }

    private static bool TryDecodeProfileDescriptionTag(ReadOnlySpan<byte> element, [NotNullWhen(true)] out string? text)
    {
        text = null;

        // The first four bytes select the tag type; any type other than desc or mluc yields false.
        if (element.Length < 4)
        {
            return false;
        }

        if (element[0] == 'd' && element[1] == 'e' && element[2] == 's' && element[3] == 'c')
        {
            return TryDecodeDescTag(element, out text);
        }

        if (element[0] == 'm' && element[1] == 'l' && element[2] == 'u' && element[3] == 'c')
        {
            return TryDecodeMlucTag(element, out text);
        }

        return false;
    }

    /// <summary>
    /// Layout: signature, 4 reserved bytes, a big-endian ASCII count at offset 8 that includes the
    /// terminating NUL, then the text from offset 12.
    /// </summary>
    private static bool TryDecodeDescTag(ReadOnlySpan<byte> element, [NotNullWhen(true)] out string? text)
    {
        text = null;

        if (element.Length < 13)
        {
            return false;
        }

        if (element[0] != 'd' || element[1] != 'e' || element[2] != 's' || element[3] != 'c')
        {
            return false;
        }

        if (!BinaryPrimitives.TryReadInt32BigEndian(element.Slice(8, 4), out int length))
        {
            return false;
        }

        if (length < 0)
        {
            return false;
        }

        // A count of 0 or 1 holds at most the NUL, so the text is empty.
        if (length <= 1)
        {
            text = string.Empty;
            return true;
        }

        // For example, a count of 5 reads 4 bytes from offset 12, so the element needs at least 16
        // bytes.
        if (length - 1 > element.Length - 12)
        {
            return false;
        }

        ReadOnlySpan<byte> profileNameBytes = element.Slice(12, length - 1);
        // Trailing NULs are dropped before the whitespace trim.
        while (profileNameBytes.Length > 0 && profileNameBytes[^1] == 0)
        {
            profileNameBytes = profileNameBytes[..^1];
        }

        string value = System.Text.Encoding.ASCII.GetString(profileNameBytes).Trim();
        text = value;
        return true;
    }

    /// <summary>
    /// Only the first record is read, whatever its language. Relative to the element it holds the
    /// record size at 12, language and country codes at 16 and 18 (skipped), the byte length at 20
    /// and the offset at 24, so 28 bytes cover the header.
    /// </summary>
    private static bool TryDecodeMlucTag(ReadOnlySpan<byte> element, [NotNullWhen(true)] out string? text)
    {
        text = null;

        if (element.Length < 28)
        {
            return false;
        }

        if (element[0] != 'm' || element[1] != 'l' || element[2] != 'u' || element[3] != 'c')
        {
            return false;
        }

        if (!BinaryPrimitives.TryReadInt32BigEndian(element.Slice(8, 4), out int recordCount) || recordCount < 1)
        {
            return false;
        }

        ReadOnlySpan<byte> recordsBytes = element[12..];
        // UTF-16 text needs an even, non-zero byte length, and the record size must be exactly 12.
        if (!BinaryPrimitives.TryReadInt32BigEndian(recordsBytes.Slice(0, 4), out int recordSize)
            || recordSize != 12
            || !BinaryPrimitives.TryReadUInt16BigEndian(recordsBytes.Slice(4, 2), out ushort _)
            || !BinaryPrimitives.TryReadUInt16BigEndian(recordsBytes.Slice(6, 2), out ushort _)
            || !BinaryPrimitives.TryReadInt32BigEndian(recordsBytes.Slice(8, 4), out int length)
            || length < 2
            || length % 2 != 0
            || !BinaryPrimitives.TryReadInt32BigEndian(recordsBytes.Slice(12, 4), out int offset)
            || offset < 0)
        {
            return false;
        }

        // The long sum keeps a large offset from overflowing. For example, offset 28 with length
        // 20 (10 characters) needs at least 48 bytes.
        if (element.Length < ((long)offset + length))
        {
            return false;
        }

        ReadOnlySpan<byte> profileNameBytes = element.Slice(offset, length);
        string value = System.Text.Encoding.BigEndianUnicode.GetString(profileNameBytes).Trim();
        text = value;
        return true;
    }

    #region ResourceProvider

    ResourceID IResourceProvider.ResourceID => this.resourceID;

    /// <summary>
    /// Version 0, together with CanUpdateResource returning false, means the device context is
    /// created once and never updated.
    /// </summary>
    long IResourceProvider.ResourceVersion => 0L;

    IObjectRef IResourceProvider.CreateResource(IServiceProvider services)
    {
        // GetRequiredService throws if the services provide no device color context factory.
        IDeviceColorContextFactory factory = services.GetRequiredService<IDeviceColorContextFactory>();
        return this.CreateDeviceColorContext(factory);
    }

    bool IResourceProvider.CanUpdateResource(IObjectRef resource, long oldVersion) => false;

    /// <summary>
    /// It throws unconditionally, since CanUpdateResource never reports that an update is possible.
    /// </summary>
    void IResourceProvider.UpdateResource(IServiceProvider services, IObjectRef resource, long oldVersion)
    {
        throw new InvalidOperationException();
    }

    #endregion ResourceProvider
}
