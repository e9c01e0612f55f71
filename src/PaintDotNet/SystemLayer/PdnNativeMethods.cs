/*
 * Binds functions exported by the x64 native companion DLL and exposes them through wrappers that
 * check the platform first. The float/Half converters require AVX2 and turn the DLL's integer
 * result into an HRESULT that throws on failure. The NVIDIA profile call requires an x64 process
 * and returns the DLL's status unchanged.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics.X86;
using System.Runtime.InteropServices;
using System.Security;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using Windows = TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.SystemLayer;

internal static partial class PdnNativeMethods
{
    /// <summary>
    /// The native DLL is searched for only in the directory that holds this assembly.
    /// </summary>
    private const DllImportSearchPath dllImportSearchPath = DllImportSearchPath.AssemblyDirectory;

    /// <summary>
    /// Captured once; EstablishNvApiApplicationProfile uses it to refuse non-x64 processes.
    /// </summary>
    private static readonly Architecture processArchitecture = RuntimeInformation.ProcessArchitecture;

    [SuppressUnmanagedCodeSecurity]
    private static partial class x64
    {
        private const string dllName = @"PaintDotNet.SystemLayer.Native.x64.dll";

        [LibraryImport(dllName, SetLastError = false, EntryPoint = nameof(ConvertFloatToHalfAvx2))]
        [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
        [DefaultDllImportSearchPaths(dllImportSearchPath)]
        internal static unsafe partial int ConvertFloatToHalfAvx2(Half* pDst, float* pSrc, nint count);

        [LibraryImport(dllName, SetLastError = false, EntryPoint = nameof(ConvertHalfToFloatAvx2))]
        [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
        [DefaultDllImportSearchPaths(dllImportSearchPath)]
        internal static unsafe partial int ConvertHalfToFloatAvx2(float* pDst, Half* pSrc, nint count);

        /// <summary>
        /// The three strings are marshalled as NUL-terminated UTF-16 (LPWStr) for the duration of
        /// the call.
        /// </summary>
        [LibraryImport(dllName, SetLastError = false, EntryPoint = nameof(EstablishNvApiApplicationProfile))]
        [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
        [DefaultDllImportSearchPaths(dllImportSearchPath)]
        internal static unsafe partial NvAPI_Status EstablishNvApiApplicationProfile(
            [MarshalAs(UnmanagedType.LPWStr)] string profileName,
            [MarshalAs(UnmanagedType.LPWStr)] string appName,
            [MarshalAs(UnmanagedType.LPWStr)] string userFriendlyName);
    }

    /// <summary>
    /// Throws PlatformNotSupportedException without touching native code when the CPU lacks AVX2;
    /// otherwise a failing HRESULT from the DLL is thrown by ThrowOnError. Both buffers must hold
    /// at least count elements.
    /// </summary>
    internal static unsafe void ConvertFloatToHalfAvx2(Half* pDst, float* pSrc, nint count)
    {
        if (!Avx2.IsSupported)
        {
            throw new PlatformNotSupportedException();
        }

        HRESULT hr = (HRESULT)x64.ConvertFloatToHalfAvx2(pDst, pSrc, count);
        hr.ThrowOnError();
    }

    /// <summary>
    /// Same checks as ConvertFloatToHalfAvx2, converting in the opposite direction.
    /// </summary>
    internal static unsafe void ConvertHalfToFloatAvx2(float* pDst, Half* pSrc, nint count)
    {
        if (!Avx2.IsSupported)
        {
            throw new PlatformNotSupportedException();
        }

        HRESULT hr = (HRESULT)x64.ConvertHalfToFloatAvx2(pDst, pSrc, count);
        hr.ThrowOnError();
    }

    internal static NvAPI_Status EstablishNvApiApplicationProfile(string profileName, string appName, string userFriendlyName)
    {
        // Non-x64 processes throw rather than try to load the x64 DLL.
        if (PdnNativeMethods.processArchitecture != Architecture.X64)
        {
            throw new PlatformNotSupportedException();
        }
        else
        {
            return PdnNativeMethods.x64.EstablishNvApiApplicationProfile(profileName, appName, userFriendlyName);
        }
    }
}
