/*
 * Detects whether the process runs under Wine by looking up Wine-specific exports in ntdll.dll,
 * and reads the Wine and host version strings through them. One NativeMethods instance is created
 * when the Wine class is first used. It resolves both exports once, and each query returns null
 * when its export is missing. TryGetVersion also turns the version string into a Version and gives
 * null if it does not parse.
 */
using PaintDotNet.Interop;
using System;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Native
{
    internal static class Wine
    {
        /// <summary>
        /// Built by the static initializer, so a failure to load ntdll.dll surfaces as a
        /// TypeInitializationException on first use of Wine.
        /// </summary>
        private static readonly NativeMethods nativeMethods = new();

        /// <summary>
        /// Depends only on the wine_get_version export. wine_get_host_version is resolved
        /// separately and may be absent even when this is true.
        /// </summary>
        public static bool IsAvailable => nativeMethods.IsAvailable;

        public static string? TryGetVersionString() => nativeMethods.TryGetVersion();

        public static Version? TryGetVersion()
        {
            string? versionString = TryGetVersionString();

            if (versionString is null)
            {
                return null;
            }

            // Version.TryParse needs two to four numeric components, so a version string with
            // non-numeric parts yields null here while TryGetVersionString still returns it.
            if (!Version.TryParse(versionString, out Version? version))
            {
                return null;
            }

            return version;
        }

        public static (string? sysname, string? release) TryGetHostVersionStrings() => nativeMethods.TryGetHostVersion();

        private sealed class NativeMethods
            : Disposable
        {
            private HMODULE hModule;
            private win_get_version_Delegate? win_get_version_fn;
            private wine_get_host_version_Delegate? wine_get_host_version_fn;

            public NativeMethods()
            {
                // The search is limited to the System32 directory.
                hModule = (HMODULE)NativeLibrary.Load("ntdll.dll", typeof(NativeMethods).Assembly, DllImportSearchPath.System32);

                if (hModule == HMODULE.NULL)
                {
                    int e = Marshal.GetLastSystemError();
                    WindowsUtil.ThrowWin32Error("Failed to load ntdll.dll", e);
                }

                // A missing export leaves its delegate null instead of throwing, which is how a
                // plain Windows system is told apart.
                win_get_version_fn = TryGetDelegate<win_get_version_Delegate>("wine_get_version"u8);
                wine_get_host_version_fn = TryGetDelegate<wine_get_host_version_Delegate>("wine_get_host_version"u8);
            }

            protected override void Dispose(bool disposing)
            {
                // After disposal both delegates are null and hModule is NULL, so every query
                // returns null from then on.
                if (hModule != HMODULE.NULL)
                {
                    win_get_version_fn = null;
                    wine_get_host_version_fn = null;

                    _ = TerraFX.Interop.Windows.Windows.FreeLibrary(hModule);
                    hModule = HMODULE.NULL;
                }

                base.Dispose(disposing);
            }

            public bool IsAvailable => win_get_version_fn is not null;

            public string? TryGetVersion()
            {
                if (hModule == HMODULE.NULL)
                {
                    return null;
                }

                if (win_get_version_fn is not { } wine_get_version_fn)
                {
                    return null;
                }

                IntPtr nativeString = wine_get_version_fn();

                if (nativeString == IntPtr.Zero)
                {
                    return null;
                }

                // Reads the returned pointer as a null-terminated ANSI string. The native memory
                // is not freed here.
                return Marshal.PtrToStringAnsi(nativeString);
            }

            public (string? sysname, string? release) TryGetHostVersion()
            {
                if (hModule == HMODULE.NULL)
                {
                    return (null, null);
                }

                if (wine_get_host_version_fn is not { } local_wine_get_host_version_fn)
                {
                    return (null, null);
                }

                local_wine_get_host_version_fn(out var sysnameNative, out var releaseNative);

                string? sysname = Marshal.PtrToStringAnsi(sysnameNative);
                string? release = Marshal.PtrToStringAnsi(releaseNative);

                return (sysname, release);
            }

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            private delegate IntPtr win_get_version_Delegate();

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            private delegate void wine_get_host_version_Delegate(out IntPtr sysname, out IntPtr release);

            private T? TryGetDelegate<T>(ReadOnlySpan<byte> procNameUTF8)
                where T : Delegate
            {
                unsafe
                {
                    void* procPtr = GetProcAddress(hModule, procNameUTF8);

                    if (procPtr == null)
                    {
                        return null;
                    }

                    T del = Marshal.GetDelegateForFunctionPointer<T>((IntPtr)procPtr);

                    return del;
                }
            }

            private static unsafe void* GetProcAddress(HMODULE hModule, ReadOnlySpan<byte> procNameASCII)
            {
                // u8 string literals carry a hidden null terminator past the span's end, which
                // GetProcAddress needs in order to read the name as a C string.
                fixed (byte* pName = &procNameASCII.GetPinnableReference())
                {
                    void* procAddress = TerraFX.Interop.Windows.Windows.GetProcAddress(hModule, (sbyte*)pName);
                    return procAddress;
                }
            }

            private static unsafe HMODULE LoadLibraryW(string libFileName)
            {
                fixed (char* pLibFileName = libFileName)
                {
                    return TerraFX.Interop.Windows.Windows.LoadLibraryW(pLibFileName);
                }
            }
        }
    }
}
