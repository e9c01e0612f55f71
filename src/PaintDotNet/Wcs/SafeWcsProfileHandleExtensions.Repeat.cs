/*
 * Extension methods that call the Windows Color System profile functions on an open profile
 * handle. They read the header, element count, element tags and element data, tag presence and
 * validity, and write the header or an element size. Each method borrows the raw HPROFILE through
 * UseHandleT for the length of the call. When the native function reports failure, it reads the
 * last system error and throws through WindowsUtil.ThrowWin32Error.
 * TryGetCountColorProfileElements, and IsColorProfileValid without throwException, return false
 * instead of throwing.
 */
using TerraFX.Interop.Windows;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.Interop;

namespace PaintDotNet.Wcs;

using Windows = TerraFX.Interop.Windows.Windows;

internal static partial class SafeWcsProfileHandleExtensions
{
    public static SafeWcsProfileHandle CreateIccProfile(
        this SafeWcsProfileHandle handle,
        WcsProfileOptions options)
    {
        // Holds the raw HPROFILE only for this scope.
        using var hProfile = handle.UseHandleT<HPROFILE>();

        var existingProfile = Windows.WcsCreateIccProfile(hProfile, (uint)options);

        if (existingProfile == HPROFILE.NULL)
        {
            // The error is read straight after the failing call, before any other call can
            // overwrite it.
            var win32Error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error("WcsCreateIccProfile", win32Error);
        }

        // The result owns the new profile handle (ownsHandle true), separately from the source
        // handle.
        var newHandle = new SafeWcsProfileHandle(existingProfile, true);
        return newHandle;
    }

    public static IReadOnlyList<IccElementTag> GetColorProfileElementTags(this SafeWcsProfileHandle handle)
    {
        var count = handle.GetCountColorProfileElements();
        var tags = new IccElementTag[count];

        // Native element indices are 1-based, so index i fills slot i - 1: with count 3, indices
        // 1, 2 and 3 fill tags[0] through tags[2]. A count of 0 returns an empty array.
        for (int i = 1; i <= count; ++i)
        {
            var tag = handle.GetColorProfileElementTag(i);
            tags[i - 1] = tag;
        }

        return tags;
    }

    public static IReadOnlyList<(IccElementTag tag, byte[] data)> GetColorProfileElements(this SafeWcsProfileHandle handle)
    {
        var count = handle.GetCountColorProfileElements();
        var elements = new (IccElementTag, byte[])[count];

        // Same 1-based walk as above; each element's bytes are then fetched by its tag and paired
        // with it.
        for (int i = 1; i <= count; ++i)
        {
            var tag = handle.GetColorProfileElementTag(i);
            var data = handle.GetColorProfileElement(tag);
            elements[i - 1] = (tag, data);
        }

        return elements;
    }

    public static unsafe IccElementTag GetColorProfileElementTag(this SafeWcsProfileHandle handle, int index)
    {
        using var hProfile = handle.UseHandleT<HPROFILE>();

        uint tag = 0;

        if (!Windows.GetColorProfileElementTag(hProfile, (uint)index, &tag))
        {
            var win32Error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error("GetColorProfileElementTag", win32Error);
        }

        return (IccElementTag)tag;
    }

    public static unsafe WcsProfileHeader GetColorProfileHeader(this SafeWcsProfileHandle handle)
    {
        using var hProfile = handle.UseHandleT<HPROFILE>();
        PROFILEHEADER header = default;
        header.phSize = (uint)sizeof(PROFILEHEADER);

        if (!Windows.GetColorProfileHeader(hProfile, &header))
        {
            var win32Error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error("GetColorProfileHeader", win32Error);
        }

        return new WcsProfileHeader(in header);
    }

    public static unsafe int GetCountColorProfileElements(this SafeWcsProfileHandle handle)
    {
        using var hProfile = handle.UseHandleT<HPROFILE>();
        uint count = 0;

        if (!Windows.GetCountColorProfileElements(hProfile, &count))
        {
            var win32Error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error("GetCountColorProfileElements", win32Error);
        }

        // checked throws OverflowException when the count exceeds int.MaxValue, rather than
        // returning a negative number.
        return checked((int)count);
    }

    public static unsafe bool TryGetCountColorProfileElements(this SafeWcsProfileHandle handle, out int count)
    {
        using var hProfile = handle.UseHandleT<HPROFILE>();
        uint u32Count = 0;

        if (!Windows.GetCountColorProfileElements(hProfile, &u32Count))
        {
            // -1 marks failure; no error code is read or thrown.
            count = -1;
            return false;
        }

        count = checked((int)u32Count);
        return true;
    }

    public static unsafe bool IsColorProfileTagPresent(this SafeWcsProfileHandle handle, IccElementTag tag)
    {
        using var hProfile = handle.UseHandleT<HPROFILE>();
        BOOL present = false;

        if (!Windows.IsColorProfileTagPresent(hProfile, (uint)tag, &present))
        {
            var win32Error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error("IsColorProfileTagPresent", win32Error);
        }

        return (bool)present;
    }

    public static unsafe bool IsColorProfileValid(this SafeWcsProfileHandle handle, bool throwException = false)
    {
        using var hProfile = handle.UseHandleT<HPROFILE>();
        BOOL isValid = false;

        // A failed call is distinct from a profile that is checked and found invalid. Both return
        // false, unless throwException is set, in which case only the failed call throws.
        if (!Windows.IsColorProfileValid(hProfile, &isValid))
        {
            if (throwException)
            {
                var win32Error = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error("IsColorProfileValid", win32Error);
            }
            else
            {
                return false;
            }
        }

        return (bool)isValid;
    }

    /// <summary>
    /// A handle counts as ICC when element counting succeeds; the count is discarded, so a profile
    /// with zero elements still qualifies.
    /// </summary>
    public static bool IsIccProfile(this SafeWcsProfileHandle handle)
    {
        return handle.TryGetCountColorProfileElements(out _);
    }

    public static void SetColorProfileElementSize(
        this SafeWcsProfileHandle handle,
        IccElementTag tag,
        int size)
    {
        using var hProfile = handle.UseHandleT<HPROFILE>();

        if (!Windows.SetColorProfileElementSize(
            hProfile,
            (uint)tag,
            checked((uint)size)))
        {
            var win32Error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error("SetColorProfileElementSize", win32Error);
        }
    }

    public static unsafe void SetColorProfileHeader(
        this SafeWcsProfileHandle handle,
        in WcsProfileHeader header)
    {
        using var hProfile = handle.UseHandleT<HPROFILE>();
        // BitCast copies the wrapper's bytes into a native PROFILEHEADER. It requires both types
        // to be the same size, which holds because WcsProfileHeader's only field is a
        // PROFILEHEADER.
        PROFILEHEADER header2 = Unsafe.BitCast<WcsProfileHeader, PROFILEHEADER>(header);

        if (!Windows.SetColorProfileHeader(
            hProfile,
            &header2))
        {
            var win32Error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error("SetColorProfileHeader", win32Error);
        }
    }
}
