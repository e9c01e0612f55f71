/*
 * Creates Direct2D factories and streams serialized geometry into a geometry sink, using the
 * native binding that matches the running process architecture. Each public method switches on
 * RuntimeInformation.ProcessArchitecture and calls a small per-architecture method, which calls
 * the matching Native.x64, Native.x86 or Native.arm64 D2D class. The per-architecture methods are
 * kept out of line with NoInlining, so the JIT compiles only the branch that is taken and resolves
 * only the native type for the current architecture. Any other architecture gets
 * PlatformNotSupportedException.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.SystemLayer.Native.arm64;
using PaintDotNet.SystemLayer.Native.x64;
using PaintDotNet.SystemLayer.Native.x86;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.SystemLayer
{
    internal static class Direct2D1
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IDirect2DFactory CreateFactory(FactoryType factoryType, FactoryOptions factoryOptions)
        {
            // For example, a 64-bit process on an x64 machine takes the X64 case, while a 32-bit
            // process on the same machine takes X86, because the value describes the process and
            // not the OS.
            switch (RuntimeInformation.ProcessArchitecture)
            {
                case Architecture.X64:
                    return CreateFactoryX64(factoryType, factoryOptions);

                case Architecture.X86:
                    return CreateFactoryX86(factoryType, factoryOptions);

                case Architecture.Arm64:
                    return CreateFactoryArm64(factoryType, factoryOptions);

                default:
                    throw new PlatformNotSupportedException();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IDirect2DFactory CreateFactoryX64(FactoryType factoryType, FactoryOptions factoryOptions)
        {
            return Native.x64.Direct2D1.D2D.CreateFactory(factoryType, factoryOptions);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IDirect2DFactory CreateFactoryX86(FactoryType factoryType, FactoryOptions factoryOptions)
        {
            return Native.x86.Direct2D1.D2D.CreateFactory(factoryType, factoryOptions);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IDirect2DFactory CreateFactoryArm64(FactoryType factoryType, FactoryOptions factoryOptions)
        {
            return Native.arm64.Direct2D1.D2D.CreateFactory(factoryType, factoryOptions);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static unsafe void StreamToGeometrySink(IGeometrySink sink, ReadOnlySpan<byte> data)
        {
            // The span stays pinned for the whole dispatch, so the native side reads memory that
            // does not move. The pointer is valid only inside this block, and an empty span gives
            // a null pointer with length 0.
            fixed (byte* pData = &data.GetPinnableReference())
            {
                switch (RuntimeInformation.ProcessArchitecture)
                {
                    case Architecture.X64:
                        StreamToGeometrySinkX64(sink, pData, data.Length);
                        break;

                    case Architecture.X86:
                        StreamToGeometrySinkX86(sink, pData, data.Length);
                        break;

                    case Architecture.Arm64:
                        StreamToGeometrySinkArm64(sink, pData, data.Length);
                        break;

                    default:
                        throw new PlatformNotSupportedException();
                }
            }
        }

        /// <summary>
        /// Expects a pointer that is already pinned, as StreamToGeometrySink provides. A direct
        /// caller must keep dataLength bytes valid for the whole call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static unsafe void StreamToGeometrySinkX64(IGeometrySink sink, byte* pData, int dataLength)
        {
            Native.x64.Direct2D1.D2D.StreamToGeometrySink(sink, pData, dataLength);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static unsafe void StreamToGeometrySinkX86(IGeometrySink sink, byte* pData, int dataLength)
        {
            Native.x86.Direct2D1.D2D.StreamToGeometrySink(sink, pData, dataLength);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static unsafe void StreamToGeometrySinkArm64(IGeometrySink sink, byte* pData, int dataLength)
        {
            Native.arm64.Direct2D1.D2D.StreamToGeometrySink(sink, pData, dataLength);
        }
    }
}
