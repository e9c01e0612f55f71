/*
 * Exposes one NVIDIA driver call, which sets up an application profile, through an x64-only native
 * DLL. The call is wrapped in a trace event; on other architectures IsAvailable is false and the
 * call throws PlatformNotSupportedException.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Buffers;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Security;

namespace PaintDotNet.Native
{
    internal static partial class NvApiWrapper
    {
        public static bool IsAvailable => NvApiNativeMethods.IsAvailable;
        /// <summary>
        /// Returns the native status unchanged; callers should check IsAvailable first, since the
        /// call throws on any architecture other than x64.
        /// </summary>
        public static NvAPI_Status EstablishApplicationProfile(string profileName, string appName, string userFriendlyName)
        {
            using var evt = Systrace.BeginEvent("NvApiWrapper::EstablishApplicationProfile");
            return NvApiNativeMethods.EstablishNvApiApplicationProfile(profileName, appName, userFriendlyName);
        }

        private static partial class NvApiNativeMethods
        {
            private const DllImportSearchPath dllImportSearchPath = DllImportSearchPath.AssemblyDirectory;

            public static bool IsAvailable
            {
                get
                {
                    // Availability depends only on the process architecture, not on whether an
                    // NVIDIA driver or the DLL is present.
                    return RuntimeInformation.ProcessArchitecture == Architecture.X64;
                }
            }

            internal static NvAPI_Status EstablishNvApiApplicationProfile(string profileName, string appName, string userFriendlyName)
            {
                if (!IsAvailable)
                {
                    throw new PlatformNotSupportedException();
                }
                else
                {
                    return X64.EstablishNvApiApplicationProfile(profileName, appName, userFriendlyName);
                }
            }

            [SuppressUnmanagedCodeSecurity]
            private static partial class X64
            {
                private const string DllName = "PaintDotNet.Native.x64.dll";

                /// <summary>
                /// The three strings are marshalled as null-terminated UTF-16, and the status comes
                /// back as the return value, with no last-error capture.
                /// </summary>
                [LibraryImport(DllName, SetLastError = false)]
                [DefaultDllImportSearchPaths(dllImportSearchPath)]
                [UnmanagedCallConv(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
                internal static partial NvAPI_Status EstablishNvApiApplicationProfile([MarshalAs(UnmanagedType.LPWStr)] string profileName, [MarshalAs(UnmanagedType.LPWStr)] string appName, [MarshalAs(UnmanagedType.LPWStr)] string userFriendlyName);
            }
        }
    }
}
