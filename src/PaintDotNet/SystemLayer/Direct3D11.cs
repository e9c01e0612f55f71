/*
 * Reports whether the Direct3D 11 component can be used and creates Direct3D 11 devices, sending
 * each request to the native binding built for the running process architecture. The public
 * members switch on RuntimeInformation.ProcessArchitecture and call private per-architecture
 * members marked NoInlining. Those members pass every argument unchanged to the x64, x86 or arm64
 * D3D11 class through the namespace aliases above. Keeping those calls out of line means only the
 * branch taken is compiled, so native types for other architectures are not resolved. Any other
 * architecture throws PlatformNotSupportedException rather than returning false or an error
 * result.
 */
using PaintDotNet.Direct3D;
using PaintDotNet.Direct3D11;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using arm64 = PaintDotNet.SystemLayer.Native.arm64.Direct3D11;
using x64 = PaintDotNet.SystemLayer.Native.x64.Direct3D11;
using x86 = PaintDotNet.SystemLayer.Native.x86.Direct3D11;

namespace PaintDotNet.SystemLayer
{
    internal static class Direct3D11
    {
        /// <summary>
        /// Nothing here caches the result: every read switches on the architecture again and reads
        /// the native property.
        /// </summary>
        public static bool IsComponentAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                switch (RuntimeInformation.ProcessArchitecture)
                {
                    case Architecture.X64:
                        return IsComponentAvailableX64;

                    case Architecture.X86:
                        return IsComponentAvailableX86;

                    case Architecture.Arm64:
                        return IsComponentAvailableArm64;

                    default:
                        throw new PlatformNotSupportedException();
                }
            }
        }

        /// <summary>
        /// NoInlining is placed on the getter because MethodImpl can only be applied to methods and
        /// accessors, not to the property itself.
        /// </summary>
        private static bool IsComponentAvailableX64
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => x64.D3D11.IsComponentAvailable;
        }

        private static bool IsComponentAvailableX86
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => x86.D3D11.IsComponentAvailable;
        }

        private static bool IsComponentAvailableArm64
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => arm64.D3D11.IsComponentAvailable;
        }

        /// <summary>
        /// Reports failure through the returned InteropErrorInfo instead of throwing; only an
        /// unsupported architecture throws. featureLevels is passed through as given, and the
        /// chosen level comes back in featureLevel. What device3D and featureLevel hold after a
        /// failure is decided by the native binding.
        /// </summary>
        public static InteropErrorInfo TryCreateDevice3D(
            IDxgiAdapter adapter,
            DriverType driverType,
            CreateDeviceFlag flags,
            IReadOnlyList<FeatureLevel> featureLevels,
            out IDevice3D device3D,
            out FeatureLevel featureLevel)
        {
            switch (RuntimeInformation.ProcessArchitecture)
            {
                case Architecture.X64:
                    return TryCreateDevice3DX64(
                        adapter,
                        driverType,
                        flags,
                        featureLevels,
                        out device3D,
                        out featureLevel);

                case Architecture.X86:
                    return TryCreateDevice3DX86(
                        adapter,
                        driverType,
                        flags,
                        featureLevels,
                        out device3D,
                        out featureLevel);

                case Architecture.Arm64:
                    return TryCreateDevice3DArm64(
                        adapter,
                        driverType,
                        flags,
                        featureLevels,
                        out device3D,
                        out featureLevel);

                default:
                    throw new PlatformNotSupportedException();
            }
        }

        /// <summary>
        /// All three per-architecture methods share the public method's signature, so each switch
        /// case simply forwards the same six arguments. Adding a parameter means changing all four
        /// signatures and the three native calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static InteropErrorInfo TryCreateDevice3DX64(
            IDxgiAdapter adapter,
            DriverType driverType,
            CreateDeviceFlag flags,
            IReadOnlyList<FeatureLevel> featureLevels,
            out IDevice3D device3D,
            out FeatureLevel featureLevel)
        {
            return x64.D3D11.TryCreateDevice3D(adapter, driverType, flags, featureLevels, out device3D, out featureLevel);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static InteropErrorInfo TryCreateDevice3DX86(
            IDxgiAdapter adapter,
            DriverType driverType,
            CreateDeviceFlag flags,
            IReadOnlyList<FeatureLevel> featureLevels,
            out IDevice3D device3D,
            out FeatureLevel featureLevel)
        {
            return x86.D3D11.TryCreateDevice3D(adapter, driverType, flags, featureLevels, out device3D, out featureLevel);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static InteropErrorInfo TryCreateDevice3DArm64(
            IDxgiAdapter adapter,
            DriverType driverType,
            CreateDeviceFlag flags,
            IReadOnlyList<FeatureLevel> featureLevels,
            out IDevice3D device3D,
            out FeatureLevel featureLevel)
        {
            return arm64.D3D11.TryCreateDevice3D(adapter, driverType, flags, featureLevels, out device3D, out featureLevel);
        }
    }
}
