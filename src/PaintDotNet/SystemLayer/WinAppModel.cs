/*
 * Reads the Windows app model package identity of the current process. Each query first calls the
 * API with a zero length and a null buffer. APPMODEL_ERROR_NO_PACKAGE means the process has no
 * package. ERROR_INSUFFICIENT_BUFFER means a package exists and reports the needed size, and any
 * other code throws. The family name and package ID queries then call again with a buffer of that
 * size and copy the result into managed objects.
 */
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer
{
    internal static class WinAppModel
    {
        private const int ERROR_SUCCESS = 0;
        private const int ERROR_INSUFFICIENT_BUFFER = 122;
        private const int APPMODEL_ERROR_NO_PACKAGE = 15700;

        public static bool HasCurrentPackage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => HasCurrentPackageImpl();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static unsafe bool HasCurrentPackageImpl()
        {
            // With a zero length and a null buffer, a packaged process gets
            // ERROR_INSUFFICIENT_BUFFER. Any code other than APPMODEL_ERROR_NO_PACKAGE, other
            // failures included, therefore counts as having a package.
            uint pnLength = 0;
            int provError = TerraFX.Interop.Windows.Windows.GetCurrentPackageFullName(&pnLength, null);
            return provError != APPMODEL_ERROR_NO_PACKAGE;
        }

        public static string? CurrentPackageFamilyName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetCurrentPackageFamilyName();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static unsafe string? GetCurrentPackageFamilyName()
        {
            uint len = 0;

            var error = TerraFX.Interop.Windows.Windows.GetCurrentPackageFamilyName(&len, null);
            if (error == APPMODEL_ERROR_NO_PACKAGE)
            {
                return null;
            }
            else if (error != ERROR_INSUFFICIENT_BUFFER)
            {
                WindowsUtil.ThrowWin32Error("GetCurrentPackageFamilyName did not succeed", error);
            }

            // len counts the terminating null, so the string is one character shorter; for
            // example, a reported len of 20 gives a 19-character string. checked makes a len above
            // int.MaxValue throw instead of wrapping.
            return string.Create(
                checked((int)len - 1),
                len,
                static (actualSpan, len) =>
                {
                    // The new string's own memory is pinned and filled directly by the second
                    // call, which is passed the length from the first call.
                    fixed (char* p = actualSpan)
                    {
                        uint currentLen = len;

                        int error = TerraFX.Interop.Windows.Windows.GetCurrentPackageFamilyName(&currentLen, p);
                        if (error != ERROR_SUCCESS)
                        {
                            WindowsUtil.ThrowWin32Error("GetCurrentPackageFamilyName did not succeed", error);
                        }
                    };
                });
        }

        public static WinAppModelPackageID? CurrentPackageID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetCurrentPackageID();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static unsafe WinAppModelPackageID? GetCurrentPackageID()
        {
            uint len = 0;

            var error = TerraFX.Interop.Windows.Windows.GetCurrentPackageId(&len, null);
            if (error == APPMODEL_ERROR_NO_PACKAGE)
            {
                return null;
            }
            else if (error != ERROR_INSUFFICIENT_BUFFER)
            {
                WindowsUtil.ThrowWin32Error("GetCurrentPackageId did not succeed", error);
            }

            // len is the byte size reported by the first call; the buffer is released when the
            // method returns, after the strings below have been copied out of it.
            using var buffer = NativeAlloc.New<byte>(len, true);
            var currentLen = len;
            error = TerraFX.Interop.Windows.Windows.GetCurrentPackageId(&currentLen, buffer.Get());
            // The buffer is read as a PACKAGE_ID whose string fields are pointers. Each is copied
            // into a managed string while the buffer is still alive, and a null publisher,
            // resource ID or publisher ID becomes null.
            var packageID = (PACKAGE_ID*)buffer.Get();

            return new WinAppModelPackageID(
                new Version(packageID->version.Major, packageID->version.Minor, packageID->version.Build, packageID->version.Revision),
                new string(packageID->name),
                packageID->publisher != null ? new string(packageID->publisher) : null,
                packageID->resourceId != null ? new string(packageID->resourceId) : null,
                packageID->publisherId != null ? new string(packageID->publisherId) : null);
        }
    }
}
