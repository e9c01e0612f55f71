/*
 * Creates an IDxgiFactory1 through the native binding that matches the running process
 * architecture. The x64, x86 and arm64 calls each sit in their own NoInlining method, so only the
 * branch taken is compiled and the native types for other architectures stay unresolved. Any other
 * architecture throws PlatformNotSupportedException.
 */
using PaintDotNet.Dxgi;
using PaintDotNet.SystemLayer.Native.arm64.Dxgi;
using PaintDotNet.SystemLayer.Native.x64.Dxgi;
using PaintDotNet.SystemLayer.Native.x86.Dxgi;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.SystemLayer
{
    internal static class Dxgi
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IDxgiFactory1 CreateFactory1()
        {
            // Each call asks the native binding again; no factory is cached here.
            switch (RuntimeInformation.ProcessArchitecture)
            {
                case Architecture.X64:
                    return CreateFactory1X64();

                case Architecture.X86:
                    return CreateFactory1X86();

                case Architecture.Arm64:
                    return CreateFactory1Arm64();

                default:
                    throw new PlatformNotSupportedException();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IDxgiFactory1 CreateFactory1X64()
        {
            return Native.x64.Dxgi.Dxgi.CreateFactory1();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IDxgiFactory1 CreateFactory1X86()
        {
            return Native.x86.Dxgi.Dxgi.CreateFactory1();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IDxgiFactory1 CreateFactory1Arm64()
        {
            return Native.arm64.Dxgi.Dxgi.CreateFactory1();
        }
    }
}
