/*
 * Converts runs of 32-bit floats to 16-bit halves and back through raw pointers, choosing a route
 * from the CPU features reported at each call. With AVX-512F or AVX2 on x64, or AdvSimd on ARM,
 * the work goes to a native library found in the assembly's own folder, and a failing HRESULT
 * becomes an exception. Otherwise the managed TensorPrimitives routines convert the data in chunks
 * of 1,048,576 elements. Callers own both buffers, and each must hold at least length elements,
 * since neither pointer nor length is checked here.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Numerics.Tensors;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Native;

// PdnNativeWrapper is a wrapper for our native DLL, used for FP16 conversion.
internal static class PdnNativeWrapper
{
    /// <summary>
    /// True exactly when the two conversion methods take a native path rather than the managed
    /// loop, because it tests the same three flags.
    /// </summary>
    internal static bool CanUseFP16Intrinsics =>
        System.Runtime.Intrinsics.X86.Avx512F.IsSupported ||
        System.Runtime.Intrinsics.X86.Avx2.IsSupported ||
        System.Runtime.Intrinsics.Arm.AdvSimd.IsSupported;

    /// <summary>
    /// Typed layer over the raw imports: each method casts the int result to HRESULT so callers can
    /// use ThrowOnError.
    /// </summary>
    private static class NativeMethods
    {
        /// <summary>
        /// Limits DLL lookup to the directory holding this assembly, so the native libraries must
        /// ship beside it.
        /// </summary>
        private const DllImportSearchPath dllImportSearchPath = DllImportSearchPath.AssemblyDirectory;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe HRESULT ConvertFloatToHalfAvx512F(Half* pDst, float* pSrc, nint count)
            => (HRESULT)X64.ConvertFloatToHalfAvx512F(pDst, pSrc, count);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe HRESULT ConvertFloatToHalfAvx2(Half* pDst, float* pSrc, nint count)
            => (HRESULT)X64.ConvertFloatToHalfAvx2(pDst, pSrc, count);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe HRESULT ConvertHalfToFloatAvx512F(float* pDst, Half* pSrc, nint count)
            => (HRESULT)X64.ConvertHalfToFloatAvx512F(pDst, pSrc, count);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe HRESULT ConvertHalfToFloatAvx2(float* pDst, Half* pSrc, nint count)
            => (HRESULT)X64.ConvertHalfToFloatAvx2(pDst, pSrc, count);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe HRESULT ConvertFloatToHalfArm(Half* pDst, float* pSrc, nint count)
            => (HRESULT)Arm64.ConvertFloatToHalfArm(pDst, pSrc, count);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe HRESULT ConvertHalfToFloatArm(float* pDst, Half* pSrc, nint count)
            => (HRESULT)Arm64.ConvertHalfToFloatArm(pDst, pSrc, count);

        [SuppressUnmanagedCodeSecurity]
        private static class Arm64
        {
            #region ConvertFloatToHalfArm
            /// <summary>
            /// The ARM64 binary is loaded only when one of its entry points is first called, which
            /// happens only on the AdvSimd path.
            /// </summary>
            private const string DllName = "PaintDotNet.Native.arm64.dll";

            [DllImport(DllName, EntryPoint = "ConvertFloatToHalfArm", ExactSpelling = true, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static extern unsafe int ConvertFloatToHalfArm(Half* pDst, float* pSrc, nint count);
            #endregion

            #region ConvertHalfToFloatArm
            [DllImport(DllName, EntryPoint = "ConvertHalfToFloatArm", ExactSpelling = true, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static extern unsafe int ConvertHalfToFloatArm(float* pDst, Half* pSrc, nint count);
            #endregion
        }

        [SuppressUnmanagedCodeSecurity]
        private static class X64
        {
            #region ConvertFloatToHalf

            /// <summary>
            /// The x64 binary exports both AVX-512F and AVX2 variants; the managed caller decides
            /// which one runs.
            /// </summary>
            private const string DllName = "PaintDotNet.Native.x64.dll";

            [DllImport(DllName, EntryPoint = "ConvertFloatToHalfAvx512F", ExactSpelling = true, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static extern unsafe int ConvertFloatToHalfAvx512F(Half* pDst, float* pSrc, nint count);

            [DllImport(DllName, EntryPoint = "ConvertFloatToHalfAvx2", ExactSpelling = true, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static extern unsafe int ConvertFloatToHalfAvx2(Half* pDst, float* pSrc, nint count);
            #endregion

            #region ConvertHalfToFloat
            [DllImport(DllName, EntryPoint = "ConvertHalfToFloatAvx512F", ExactSpelling = true, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static extern unsafe int ConvertHalfToFloatAvx512F(float* pDst, Half* pSrc, nint count);

            [DllImport(DllName, EntryPoint = "ConvertHalfToFloatAvx2", ExactSpelling = true, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static extern unsafe int ConvertHalfToFloatAvx2(float* pDst, Half* pSrc, nint count);
            #endregion
        }
    }

    /// <summary>
    /// Reads length floats from pInput and writes length halves to pOutput. The first flag that is
    /// true wins, so AVX-512F is used over AVX2 when both are reported.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static unsafe void ConvertFloatToHalf(
        Half* pOutput,
        float* pInput,
        nint length)
    {
        if (System.Runtime.Intrinsics.X86.Avx512F.IsSupported)
        {
            // ThrowOnError raises an exception for a failing HRESULT; on success the results are
            // already in pOutput.
            NativeMethods.ConvertFloatToHalfAvx512F(pOutput, pInput, length).ThrowOnError();
        }
        else if (System.Runtime.Intrinsics.X86.Avx2.IsSupported)
        {
            NativeMethods.ConvertFloatToHalfAvx2(pOutput, pInput, length).ThrowOnError();
        }
        else if (System.Runtime.Intrinsics.Arm.AdvSimd.IsSupported)
        {
            NativeMethods.ConvertFloatToHalfArm(pOutput, pInput, length).ThrowOnError();
        }
        else
        {
            // Process in chunks so that each span length fits in an int.
            const int chunkSize = 1024 * 1024;
            // A length of zero or less skips the loop and writes nothing.
            while (length > 0)
            {
                // For length 2,500,000 the chunks are 1,048,576, 1,048,576 and 402,848; Math.Min
                // caps the value at chunkSize, so the cast to int cannot overflow.
                int chunkLength = (int)Math.Min(length, chunkSize);

                TensorPrimitives.ConvertToHalf(
                    ReadOnlySpan.Create(pInput, chunkLength),
                    Span.Create(pOutput, chunkLength));

                // Pointers advance by element count, so Half* moves 2 bytes and float* moves 4
                // bytes per element.
                pOutput += chunkLength;
                pInput += chunkLength;
                length -= chunkLength;
            }
        }
    }

    /// <summary>
    /// The same as ConvertFloatToHalf with the element types swapped: it reads length halves and
    /// writes length floats, using the same feature order.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static unsafe void ConvertHalfToFloat(
        float* pOutput,
        Half* pInput,
        nint length)
    {
        if (System.Runtime.Intrinsics.X86.Avx512F.IsSupported)
        {
            NativeMethods.ConvertHalfToFloatAvx512F(pOutput, pInput, length).ThrowOnError();
        }
        else if (System.Runtime.Intrinsics.X86.Avx2.IsSupported)
        {
            NativeMethods.ConvertHalfToFloatAvx2(pOutput, pInput, length).ThrowOnError();
        }
        else if (System.Runtime.Intrinsics.Arm.AdvSimd.IsSupported)
        {
            NativeMethods.ConvertHalfToFloatArm(pOutput, pInput, length).ThrowOnError();
        }
        else
        {
            // Process in chunks so that each span length fits in an int.
            const int chunkSize = 1024 * 1024;
            // As in the float-to-half loop, a non-positive length leaves pOutput untouched, and
            // each pass widens at most 1,048,576 halves.
            while (length > 0)
            {
                int chunkLength = (int)Math.Min(length, chunkSize);

                TensorPrimitives.ConvertToSingle(
                    ReadOnlySpan.Create(pInput, chunkLength),
                    Span.Create(pOutput, chunkLength));

                pOutput += chunkLength;
                pInput += chunkLength;
                length -= chunkLength;
            }
        }
    }
}
