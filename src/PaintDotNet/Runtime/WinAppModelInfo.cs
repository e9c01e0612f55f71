/*
 * Reads the Windows app model package identity of the current process. Each query first calls the
 * Win32 function with a zero length and no buffer: the no-package error means the process is not
 * packaged, and the insufficient-buffer result reports the size needed for a second call that
 * fills a buffer. HasCurrentPackage only makes this first call, while the family name and package
 * ID are built anew on every read, with nothing cached.
 */
using PaintDotNet.Interop;
using System;
using System.Buffers;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Runtime;

using Windows = TerraFX.Interop.Windows.Windows;

internal static class WinAppModelInfo
{
    public static bool HasCurrentPackage
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return HasCurrentPackageImpl();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static unsafe bool HasCurrentPackageImpl()
    {
        uint bufLen = 0;
        // Any result other than no package, including the expected insufficient-buffer result,
        // counts as running in a package.
        int result = Windows.GetCurrentPackageFullName(&bufLen, null);
        return result != Windows.APPMODEL_ERROR_NO_PACKAGE;
    }

    public static string? CurrentPackageFamilyName
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return GetCurrentPackageFamilyName();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static unsafe string? GetCurrentPackageFamilyName()
    {
        uint bufLen = 0;
        int result = Windows.GetCurrentPackageFamilyName(&bufLen, null);

        if (result == Windows.APPMODEL_ERROR_NO_PACKAGE)
        {
            return null;
        }

        // With a zero length and no buffer, insufficient-buffer is the expected answer, so any
        // other code is thrown as a Win32 error.
        if (result != Windows.ERROR_INSUFFICIENT_BUFFER)
        {
            WindowsUtil.ThrowWin32Error(
                "GetCurrentPackageFamilyName did not succeed",
                result);
        }

        // The reported length counts the terminating null, so a 10-character family name gives
        // bufLen 11 and a string of length 10.
        string packageFamilyName = string.Create(
            checked((int)bufLen - 1),
            bufLen,
            static (span, bufLen) =>
            {
                // The API takes the length by pointer and may update it, so the call works on a
                // local copy.
                uint bufLen2 = bufLen;

                fixed (char* pName = span)
                {
                    uint* ptr2 = &bufLen2;

                    int result2 = Windows.GetCurrentPackageFamilyName(ptr2, pName);

                    if (result2 != Windows.ERROR_SUCCESS)
                    {
                        WindowsUtil.ThrowWin32Error("GetCurrentPackageFamilyName did not succeed", result2);
                    }
                }
            });

        return packageFamilyName;
    }

    public static WinAppModelPackageID? CurrentPackageID
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return GetCurrentPackageID();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static unsafe WinAppModelPackageID? GetCurrentPackageID()
    {
        uint bufLen = 0;
        int result = Windows.GetCurrentPackageId(&bufLen, null);

        if (result == Windows.APPMODEL_ERROR_NO_PACKAGE)
        {
            return null;
        }

        if (result != Windows.ERROR_INSUFFICIENT_BUFFER)
        {
            WindowsUtil.ThrowWin32Error("GetCurrentPackageId did not succeed", result);
        }

        using NativeAlloc<byte> buffer = NativeAlloc.New<byte>(bufLen, true);
        uint bufLen2 = bufLen;

        result = Windows.GetCurrentPackageId(&bufLen2, buffer.Get());

        // The buffer begins with a PACKAGE_ID whose string fields point into native memory; each
        // is copied into a managed string below, before the buffer is freed when the method
        // returns.
        PACKAGE_ID* pkgIdPtr = (PACKAGE_ID*)buffer.Get();

        WinAppModelPackageID packageID = new WinAppModelPackageID(
            new Version(
                pkgIdPtr->version.Major,
                pkgIdPtr->version.Minor,
                pkgIdPtr->version.Build,
                pkgIdPtr->version.Revision),
            new string(pkgIdPtr->name),
            pkgIdPtr->publisher == null ? null : new string(pkgIdPtr->publisher),
            pkgIdPtr->resourceId == null ? null : new string(pkgIdPtr->resourceId),
            pkgIdPtr->publisherId == null ? null : new string(pkgIdPtr->publisherId));

        return packageID;
    }
}
