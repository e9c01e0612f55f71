/*
 * Extension methods that read and edit a color profile through the Windows Color System functions.
 * Each method borrows the raw HPROFILE from the SafeWcsProfileHandle for the length of a using
 * scope and calls one Win32 function. When that function returns FALSE, the method reads the last
 * system error and throws it as a Win32 error. The enumeration helpers build on two primitives:
 * the element count and the tag at a 1-based index. TryGetCountColorProfileElements and
 * IsIccProfile, and IsColorProfileValid by default, return false instead of throwing when the
 * native call fails.
 */
using PaintDotNet.Interop;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Wcs;

using Windows = TerraFX.Interop.Windows.Windows;

internal static partial class SafeWcsProfileHandleExtensions
{
    public static SafeWcsProfileHandle CreateIccProfile(this SafeWcsProfileHandle handle, WcsProfileOptions options)
    {
        using var hProfile = handle.UseHandleT<HPROFILE>();
        // The options enum is passed as its raw bits.
        var hIccProfile = Windows.WcsCreateIccProfile(hProfile, unchecked((uint)options));

        // A NULL handle means creation failed; the error is read before any other call can
        // overwrite it.
        if (hIccProfile == HPROFILE.NULL)
        {
            int error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error(nameof(Windows.WcsCreateIccProfile), error);
        }

        // The true argument marks the created profile as owned by the returned handle, separate
        // from the source handle.
        return new SafeWcsProfileHandle(hIccProfile, true);
    }

    public static IReadOnlyList<IccElementTag> GetColorProfileElementTags(this SafeWcsProfileHandle handle)
    {
        var count = handle.GetCountColorProfileElements();
        var elementTags = new IccElementTag[count];

        // Element indices are 1-based: with a count of 3, indices 1, 2 and 3 fill slots 0, 1 and
        // 2, and a count of 0 returns an empty array.
        for (int i = 1; i <= count; ++i)
        {
            var elementTag = handle.GetColorProfileElementTag(i);
            elementTags[i - 1] = elementTag;
        }

        return elementTags;
    }

    public static IReadOnlyList<(IccElementTag elementTag, byte[] elementData)> GetColorProfileElements(this SafeWcsProfileHandle handle)
    {
        var count = handle.GetCountColorProfileElements();
        var elements = new (IccElementTag elementTag, byte[] elementData)[count];

        for (int i = 1; i <= count; ++i)
        {
            var elementTag = handle.GetColorProfileElementTag(i);
            // The data is looked up by tag, not by index, so each element costs one tag query and
            // one data read.
            var elementData = handle.GetColorProfileElement(elementTag);
            elements[i - 1] = (elementTag, elementData);
        }

        return elements;
    }

    public static unsafe IccElementTag GetColorProfileElementTag(this SafeWcsProfileHandle handle, int index)
    {
        using var hProfile = handle.UseHandleT<HPROFILE>();
        uint tag = 0;

        if (!Windows.GetColorProfileElementTag(hProfile, unchecked((uint)index), &tag))
        {
            int error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error(nameof(Windows.GetColorProfileElementTag), error);
        }

        return (IccElementTag)tag;
    }

    public static unsafe WcsProfileHeader GetColorProfileHeader(this SafeWcsProfileHandle handle)
    {
        using var hProfile = handle.UseHandleT<HPROFILE>();

        PROFILEHEADER header = default;
        header.phSize = unchecked((uint)sizeof(PROFILEHEADER));

        if (!Windows.GetColorProfileHeader(hProfile, &header))
        {
            int error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error(nameof(Windows.GetColorProfileHeader), error);
        }

        // The wrapper stores its own copy of the header.
        return new WcsProfileHeader(in header);
    }

    public static unsafe int GetCountColorProfileElements(this SafeWcsProfileHandle handle)
    {
        using var hProfile = handle.UseHandleT<HPROFILE>();
        uint count = 0;

        if (!Windows.GetCountColorProfileElements(hProfile, &count))
        {
            int error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error(nameof(Windows.GetCountColorProfileElements), error);
        }

        // A count above int.MaxValue throws OverflowException rather than wrapping to a negative
        // number.
        return checked((int)count);
    }

    public static unsafe bool TryGetCountColorProfileElements(this SafeWcsProfileHandle handle, out int count)
    {
        using var hProfile = handle.UseHandleT<HPROFILE>();
        uint c = 0;

        if (!Windows.GetCountColorProfileElements(hProfile, &c))
        {
            // No error is read or thrown; -1 marks the failed query.
            count = -1;
            return false;
        }
        else
        {
            count = checked((int)c);
            return true;
        }
    }

    public static unsafe bool IsColorProfileTagPresent(this SafeWcsProfileHandle handle, IccElementTag tag)
    {
        using var hProfile = handle.UseHandleT<HPROFILE>();
        BOOL isPresent = false;

        if (!Windows.IsColorProfileTagPresent(hProfile, (uint)tag, &isPresent))
        {
            int error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error(nameof(Windows.IsColorProfileTagPresent), error);
        }

        return isPresent;
    }

    public static unsafe bool IsColorProfileValid(this SafeWcsProfileHandle handle, bool throwException = false)
    {
        using var hProfile = handle.UseHandleT<HPROFILE>();
        BOOL isValid = false;

        // With throwException false, a failed call returns false, the same result as a profile
        // reported invalid.
        if (!Windows.IsColorProfileValid(hProfile, &isValid))
        {
            if (throwException)
            {
                int error = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error(nameof(Windows.IsColorProfileValid), error);
            }
            else
            {
                return false;
            }
        }

        // Reached only when the call succeeded, so this is the validity the function reported.
        return isValid;
    }

    public static bool IsIccProfile(this SafeWcsProfileHandle handle)
    {
        // A profile counts as ICC when its element count can be read; the count itself is
        // discarded.
        return handle.TryGetCountColorProfileElements(out _);
    }

    public static void SetColorProfileElementSize(this SafeWcsProfileHandle handle, IccElementTag tag, int size)
    {
        using var hProfile = handle.UseHandleT<HPROFILE>();

        // A negative size throws OverflowException from the checked cast before the native call.
        if (!Windows.SetColorProfileElementSize(hProfile, (uint)tag, checked((uint)size)))
        {
            int error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error(nameof(Windows.SetColorProfileElementSize), error);
        }
    }

    public static unsafe void SetColorProfileHeader(this SafeWcsProfileHandle handle, in WcsProfileHeader header)
    {
        using var hProfile = handle.UseHandleT<HPROFILE>();
        // BitCast needs equal sizes, which holds because the wrapper has a single PROFILEHEADER
        // field; the local copy gives the function a mutable address, since the in parameter is
        // read-only.
        var headerCopy = Unsafe.BitCast<WcsProfileHeader, PROFILEHEADER>(header);

        if (!Windows.SetColorProfileHeader(hProfile, &headerCopy))
        {
            int error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error(nameof(Windows.SetColorProfileHeader), error);
        }
    }
}
